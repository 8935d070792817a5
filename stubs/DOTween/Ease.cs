// Stand-in for DOTween's Ease enum and its easing curves (the usual Penner curves, written from
// their formulas). Every curve gives exactly 0 at 0 and 1 at 1, so a tween ends on its end value.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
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
            // Each family comes as In, Out, InOut; Out and InOut are built from In.
            int family = ((int)ease - (int)Ease.InSine) / 3;
            int kind = ((int)ease - (int)Ease.InSine) % 3;
            Func<double, double> curveIn = In(family);
            double x = t;
            double y;
            if (kind == 0)
                y = curveIn(x);
            else if (kind == 1)
                y = 1 - curveIn(1 - x);
            else
                y = x < 0.5 ? curveIn(2 * x) / 2 : 1 - curveIn(2 - 2 * x) / 2;
            return (float)y;
        }

        static Func<double, double> In(int family)
        {
            const double back = 1.70158;
            switch (family)
            {
                case 0: return x => 1 - Math.Cos(x * Math.PI / 2);
                case 1: return x => x * x;
                case 2: return x => x * x * x;
                case 3: return x => x * x * x * x;
                case 4: return x => x * x * x * x * x;
                case 5: return x => Math.Pow(2, 10 * x - 10);
                case 6: return x => 1 - Math.Sqrt(1 - x * x);
                case 7: return x => -Math.Pow(2, 10 * x - 10) * Math.Sin((10 * x - 10.75) * (2 * Math.PI / 3));
                case 8: return x => (back + 1) * x * x * x - back * x * x;
                default: return x => 1 - BounceOut(1 - x);
            }
        }

        static double BounceOut(double x)
        {
            const double n = 7.5625, d = 2.75;
            if (x < 1 / d)
                return n * x * x;
            if (x < 2 / d)
                return n * (x -= 1.5 / d) * x + 0.75;
            if (x < 2.5 / d)
                return n * (x -= 2.25 / d) * x + 0.9375;
            return n * (x -= 2.625 / d) * x + 0.984375;
        }
    }
}
