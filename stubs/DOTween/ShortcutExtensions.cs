// Stand-in for DOTween's shortcut extensions (DOScale, DOLocalMove, DOColor, DOFade) on the Unity
// objects the game tweens. Each tween's target is the object, so it dies with it.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut sets its tween's target to the object it animates. In this stub, Step kills a
    /// tween once that object is destroyed.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Target(DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration), target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Target(DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration), target);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return Target(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Target(DOTween.To(() => target.color.a, x => { Color c = target.color; c.a = x; target.color = c; }, endValue, duration), target);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return Target(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        }

        static Tweener Target(Tweener t, Object target)
        {
            t.target = target;
            return t;
        }
    }
}
