// Stand-in for DOTween's static entry point (DG.Tweening.DOTween): creates tweens and sequences and
// advances every running tween once a frame from a hidden updater behaviour (scaled time, or
// unscaled for tweens set to SetUpdate(true)).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public enum LoopType { Restart, Yoyo }

    public static class DOTween
    {
        /// <summary>Ease given to every new tweener (not to sequences).</summary>
        public static Ease defaultEaseType = Ease.OutQuad;

        static readonly List<Tween> s_Tweens = new List<Tween>();
        static DOTweenComponent s_Updater;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, (a, b, t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t));
        }

        internal static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t));
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            Add(s);
            return s;
        }

        // The start value is read when the tween first starts (after its delay), as DOTween does.
        static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T start = default(T);
            var t = new Tweener
            {
                duration = duration,
                ease = defaultEaseType,
                startup = () => start = getter(),
                apply = p => setter(lerp(start, endValue, p))
            };
            Add(t);
            return t;
        }

        static void Add(Tween t)
        {
            if (s_Updater == null)
            {
                // None yet, or destroyed with the scene (Engine.Reset): earlier tweens are gone too.
                s_Tweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Updater = go.AddComponent<DOTweenComponent>();
            }
            s_Tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            s_Tweens.Remove(t);
        }

        // One frame: tweens created or killed by callbacks during the step take effect next frame.
        internal static void Step(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.active)
                    continue;
                if (t.IsTargetDestroyed())
                {
                    t.Kill();
                    continue;
                }
                try
                {
                    t.Update(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.Kill();
                }
            }
        }
    }

    /// <summary>The hidden updater on a DontDestroyOnLoad GameObject, made on the first tween.</summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Step(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }
}
