// Stand-in for DOTween's Tween, Tweener and Sequence: timing (delay, duration, loops), eases and
// callbacks. A tween runs from its creation until it completes; autoKill (default) then kills it.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public TweenCallback onStart;
        public TweenCallback onUpdate;
        public TweenCallback onComplete;

        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool started;
        internal float elapsed;
        internal Sequence sequenceParent;

        /// <summary>Delay plus all loops; infinite with loops -1.</summary>
        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : delay + duration * Math.Max(loops, 1); }
        }

        internal virtual bool IsTargetDestroyed()
        {
            return target is UnityEngine.Object o && o == null;
        }

        internal void Update(float dt)
        {
            if (!isPlaying)
                return;
            Goto(elapsed + dt);
            if (isComplete)
            {
                isPlaying = false;
                if (autoKill)
                    this.Kill();
            }
        }

        /// <summary>Moves to time t (from the start, delay included), firing start/update/complete.</summary>
        internal void Goto(float t)
        {
            elapsed = t;
            if (t < delay)
            {
                RenderStart();
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
                onStart?.Invoke();
            }
            float run = t - delay;
            int count = Math.Max(loops, 1);
            bool done = loops >= 0 && run >= duration * count;
            int loop = 0;
            float local = 0f;
            if (done)
            {
                loop = count - 1;
                local = duration;
            }
            else if (duration > 0f)
            {
                loop = (int)(run / duration);
                local = run - loop * duration;
            }
            Render(local, loop);
            onUpdate?.Invoke();
            if (done && !isComplete)
            {
                isComplete = true;
                onComplete?.Invoke();
            }
        }

        /// <summary>Back to the start, not yet complete (values are not touched).</summary>
        internal virtual void ResetPlay()
        {
            elapsed = 0f;
            isComplete = false;
        }

        internal virtual void Startup() { }

        /// <summary>Puts the values back where they were when the tween started (no callbacks).</summary>
        internal abstract void RenderStart();

        /// <summary>Shows the state at time local (0..duration) of loop number loop.</summary>
        internal abstract void Render(float local, int loop);

        /// <summary>Progress 0..1 inside one loop, backwards on the odd loops of a yoyo.</summary>
        internal float Progress(float local, int loop)
        {
            float p = duration > 0f ? local / duration : 1f;
            return loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - p : p;
        }
    }

    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;

        internal override void Startup()
        {
            startup();
        }

        internal override void RenderStart()
        {
            if (started)
                apply(0f);
        }

        internal override void Render(float local, int loop)
        {
            apply(EaseFunctions.Evaluate(ease, Progress(local, loop)));
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();
        readonly List<float> starts = new List<float>();
        float lastStart;
        int renderedLoop;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(lastStart, t);
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        /// <summary>
        /// Any tween is taken in here, even one that is killed or already nested in another
        /// sequence. DOTween checks this in Append, Join and Insert: it refuses such a tween with a
        /// logged error and returns the sequence unchanged.
        /// </summary>
        Sequence Insert(float at, Tween t)
        {
            DOTween.Remove(t);
            t.sequenceParent = this;
            t.isPlaying = false;
            children.Add(t);
            starts.Add(at);
            lastStart = at;
            duration = Math.Max(duration, at + t.FullDuration);
            return this;
        }

        internal override bool IsTargetDestroyed()
        {
            return children.Exists(c => c.IsTargetDestroyed());
        }

        internal override void RenderStart()
        {
            for (int i = children.Count - 1; i >= 0; i--)
                children[i].RenderStart();
        }

        internal override void ResetPlay()
        {
            base.ResetPlay();
            renderedLoop = 0;
            foreach (Tween c in children)
                c.ResetPlay();
        }

        // Children are driven in the order they were added, so a later one wins on a shared value.
        internal override void Render(float local, int loop)
        {
            if (loop != renderedLoop)
            {
                renderedLoop = loop;
                if (loopType == LoopType.Restart)
                {
                    foreach (Tween c in children)
                        c.ResetPlay();
                }
            }
            float time = EaseFunctions.Evaluate(ease, Progress(local, loop)) * duration;
            for (int i = 0; i < children.Count; i++)
            {
                Tween c = children[i];
                float ct = time - starts[i];
                if (ct < 0f && !c.started)
                    continue;
                if (c.isComplete && ct >= c.FullDuration)
                    continue;
                c.Goto(ct);
            }
        }
    }
}
