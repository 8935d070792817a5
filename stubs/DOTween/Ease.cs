// Stand-in for DOTween's Ease enum and its easing curves, with the eases the game and the stand-ins
// use (InSine, and OutQuad, DOTween's default), written from their formulas. Every curve gives
// exactly 0 at 0 and 1 at 1, so a tween ends on its end value.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, InSine, OutQuad
    }

    internal static class EaseFunctions
    {
        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f)
                return 0f;
            if (t >= 1f)
                return 1f;
            if (ease == Ease.Unset)
                ease = DOTween.defaultEaseType == Ease.Unset ? Ease.OutQuad : DOTween.defaultEaseType;
            if (ease == Ease.Linear)
                return t;
            double x = t;
            double y;
            if (ease == Ease.InSine)
                y = 1 - Math.Cos(x * Math.PI / 2);
            else
                y = 1 - (1 - x) * (1 - x);
            return (float)y;
        }
    }
}
