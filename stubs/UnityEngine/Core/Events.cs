// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent(<T0>) with runtime listeners
// (AddListener/RemoveListener; RemoveAllListeners on UnityEvent) and persistent listeners (set by views:
// a target component and a public method name, optionally one constant argument). Invoke calls persistent
// ones first; an exception in a listener is logged (as Unity's event system does) and ends that Invoke.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);


    [Serializable]
    public abstract class UnityEventBase
    {
        internal sealed class Persistent { public Object target; public string method; public object arg; public bool hasArg; }
        internal List<Persistent> m_Persistent = new List<Persistent>();


        /// <summary>Stand-in only (view loader): adds a persistent listener.</summary>
        public void AddPersistentListener(Object target, string method, object arg, bool hasArg)
            => m_Persistent.Add(new Persistent { target = target, method = method, arg = arg, hasArg = hasArg });

        protected abstract void ClearRuntime();

        protected void InvokePersistent(object[] dynamicArgs)
        {
            foreach (var p in m_Persistent.ToArray())
            {
                if (!p.target) continue;
                MethodInfo m = null;
                foreach (var mi in p.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (mi.Name != p.method) continue;
                    var mps = mi.GetParameters();
                    bool eventData = mps.Length == 1 && dynamicArgs.Length == 0 && mps[0].ParameterType.IsAssignableFrom(typeof(EventSystems.PointerEventData));
                    if (p.hasArg ? mps.Length == 1 : (mps.Length == 0 || mps.Length == dynamicArgs.Length || eventData)) { m = mi; if (mps.Length == (p.hasArg ? 1 : dynamicArgs.Length)) break; }
                }
                if (m == null) { Debug.LogError("UnityEvent: no method " + p.method + " on " + p.target.GetType().Name); continue; }
                var ps = m.GetParameters();
                // A method taking event data (an EventTrigger's listener) gets a click at the pointer.
                object[] args = ps.Length == 0 ? null
                    : p.hasArg ? new[] { ConvertArg(p.arg, ps[0].ParameterType) }
                    : ps.Length > dynamicArgs.Length ? new object[] { new EventSystems.PointerEventData(EventSystems.EventSystem.current) }
                    : dynamicArgs;
                Engine.Call(p.target, m, args);
            }
        }

        static object ConvertArg(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            if (t.IsEnum) return v is string s ? Enum.Parse(t, s) : Enum.ToObject(t, v);
            return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal UnityEventBase CloneWith(Dictionary<Object, Object> map)
        {
            var c = (UnityEventBase)MemberwiseClone();
            c.m_Persistent = new List<Persistent>();
            foreach (var p in m_Persistent)
                c.m_Persistent.Add(new Persistent { target = p.target != null && map != null && map.TryGetValue(p.target, out var t) ? t : p.target, method = p.method, arg = p.arg, hasArg = p.hasArg });
            c.ClearRuntime();
            return c;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void RemoveListener(UnityAction call) => m_Calls.Remove(call);
        public void RemoveAllListeners() => m_Calls.Clear();
        protected override void ClearRuntime() => m_Calls = new List<UnityAction>();
        public void Invoke()
        {
            InvokePersistent(Array.Empty<object>());
            try { foreach (var c in m_Calls.ToArray()) c(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>
    /// Unity defines RemoveAllListeners on UnityEventBase, so UnityEvent&lt;T0&gt; has it there.
    /// This stub gives UnityEvent&lt;T0&gt; no RemoveAllListeners.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_Calls.Remove(call);
        protected override void ClearRuntime() => m_Calls = new List<UnityAction<T0>>();
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            try { foreach (var c in m_Calls.ToArray()) c(arg0); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
