// Stand-in for UnityEngine's coroutine types: Coroutine, YieldInstruction, WaitForSeconds (scaled),
// WaitForSecondsRealtime, WaitForEndOfFrame (a yielded IEnumerator runs nested). Engine resumes them in
// Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Realtime, EndOfFrame, Nested, Done }

        internal readonly MonoBehaviour m_Owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal Wait m_Wait;
        internal float m_Until;
        internal int m_Frame, m_Phase;
        List<Coroutine> m_Waiters;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal bool done => m_Wait == Wait.Done;

        internal void Stop()
        {
            if (done) return;
            m_Wait = Wait.Done;
            m_Stack.Clear();
            m_Owner.m_Coroutines.Remove(this);
            Engine.s_Coroutines.Remove(this);
        }

        // Runs the routine until it yields something that waits, or ends.
        internal void Advance()
        {
            while (!done)
            {
                var top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Finish(); return; }
                    continue;
                }
                object y = top.Current;
                m_Frame = Time.frameCount;
                m_Phase = Engine.s_Phase;
                switch (y)
                {
                    case WaitForSeconds w: m_Wait = Wait.Seconds; m_Until = Time.time + w.m_Seconds; return;
                    case WaitForSecondsRealtime r: m_Wait = Wait.Realtime; m_Until = Time.realtimeSinceStartup + r.waitTime; return;
                    case WaitForEndOfFrame _: m_Wait = Wait.EndOfFrame; return;
                    case Coroutine c:
                        if (c.done) continue;
                        m_Wait = Wait.Nested;
                        (c.m_Waiters ??= new List<Coroutine>()).Add(this);
                        return;
                    case IEnumerator e: m_Stack.Push(e); continue;
                    // Any other value, null included, resumes on a later frame here; Unity gives
                    // some yield types, such as WaitForFixedUpdate or an AsyncOperation, waits of
                    // their own.
                    default: m_Wait = Wait.Frame; return;
                }
            }
        }

        void Finish()
        {
            Stop();
            if (m_Waiters == null) return;
            foreach (var w in m_Waiters)
                if (w.m_Wait == Wait.Nested) { w.m_Wait = Wait.Frame; w.Advance(); }
        }

        // True when this coroutine may go on in the given phase of the frame.
        internal bool Ready(bool endOfFrame)
        {
            if (m_Phase >= Engine.s_Phase) return false;
            switch (m_Wait)
            {
                case Wait.Frame: return !endOfFrame && Time.frameCount > m_Frame;
                case Wait.Seconds: return !endOfFrame && Time.frameCount > m_Frame && Time.time >= m_Until;
                case Wait.Realtime: return !endOfFrame && Time.frameCount > m_Frame && Time.realtimeSinceStartup >= m_Until;
                case Wait.EndOfFrame: return endOfFrame;
                default: return false;
            }
        }
    }
}
