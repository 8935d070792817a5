// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions: the chained settings
// (SetEase, SetLoops, SetUpdate, OnComplete...) and the controls (Play, Pause, Restart, Rewind, Kill).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>loops -1 repeats for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>true: runs on unscaled time, so it goes on while Time.timeScale is 0.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Resumes; a completed tween stays complete (Restart or Rewind it first).</summary>
        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active && t.sequenceParent == null)
                t.isPlaying = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.isPlaying = false;
            return t;
        }

        /// <summary>Back to the start values and playing again from the beginning (delay included).</summary>
        public static void Restart(this Tween t)
        {
            if (!t.active || t.sequenceParent != null)
                return;
            t.ResetPlay();
            t.RenderStart();
            t.isPlaying = true;
        }

        /// <summary>Back to the start values, paused.</summary>
        public static void Rewind(this Tween t)
        {
            if (!t.active || t.sequenceParent != null)
                return;
            t.ResetPlay();
            t.RenderStart();
            t.isPlaying = false;
        }

        /// <summary>Removes the tween for good; with complete true it first jumps to its end.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (!t.active)
                return;
            if (complete && !t.isComplete && t.loops >= 0)
                t.Goto(t.FullDuration);
            t.active = false;
            t.isPlaying = false;
            DOTween.Remove(t);
        }
    }
}
