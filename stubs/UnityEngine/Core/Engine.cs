// Stand-in only (no Unity counterpart): the frame loop that does Unity's part. Step() runs one frame of 1/60 s
// in Unity's order; the lifecycle calls (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable,
// OnDestroy), coroutines, Invoke and Destroy are carried out here.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour target, string method, float time, float repeat)> s_Invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float time)> s_Delayed = new List<(Object, float)>();
        static readonly List<Object> s_Pending = new List<Object>();
        static readonly List<Action> s_Later = new List<Action>();
        internal static int s_TemplateDepth;
        internal static int s_Phase;

#pragma warning disable CS0649 // filled by reflection in LifeOf
        sealed class Life { public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy; }
#pragma warning restore CS0649
        static readonly Dictionary<Type, Life> s_Life = new Dictionary<Type, Life>();

        static Life LifeOf(Type type)
        {
            if (s_Life.TryGetValue(type, out var l)) return l;
            l = new Life();
            foreach (var f in typeof(Life).GetFields())
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    var m = t.GetMethod(f.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (m != null) { f.SetValue(l, m); break; }
                }
            return s_Life[type] = l;
        }

        /// <summary>Calls m on target; an exception is logged (as Unity does) and the frame goes on.</summary>
        internal static object Call(object target, MethodInfo m, object[] args = null)
        {
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        static void Run(MonoBehaviour mb, MethodInfo m)
        {
            if (m == null) return;
            if (Call(mb, m) is System.Collections.IEnumerator e && mb && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
        }

        internal static void Register(MonoBehaviour mb)
        {
            s_Behaviours.Add(mb);
            if (mb.m_GameObject.activeInHierarchy) Awaken(mb);
        }

        static void Awaken(MonoBehaviour mb)
        {
            if (!mb.m_Awoken) { mb.m_Awoken = true; Call(mb, LifeOf(mb.GetType()).Awake); }
            if (mb.enabled && !mb.m_EnableCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) { mb.m_EnableCalled = true; Call(mb, LifeOf(mb.GetType()).OnEnable); }
        }

        internal static void Enable(MonoBehaviour mb) => Awaken(mb);
        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_EnableCalled) return;
            mb.m_EnableCalled = false;
            Call(mb, LifeOf(mb.GetType()).OnDisable);
        }

        /// <summary>go has just become active in the hierarchy: Awake/OnEnable, parents first.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed && go.activeInHierarchy) Awaken(mb);
                else if (c is ParticleSystem ps) ps.OnActivated();
            }
            foreach (var child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf && go.activeInHierarchy) Activate(child.m_GameObject);
        }

        /// <summary>go has just become inactive in the hierarchy: OnDisable, coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); Disable(mb); }
            foreach (var child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) Deactivate(child.m_GameObject);
        }

        /// <summary>Runs action at the start of the next frame (stand-in services answering later).</summary>
        public static void Later(Action action) => s_Later.Add(action);

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat) => s_Invokes.Add((mb, method, Time.time + time, repeat));

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            if (t > 0f) s_Delayed.Add((obj, Time.time + t)); else if (!s_Pending.Contains(obj)) s_Pending.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.live && go.activeInHierarchy) Deactivate(go);
                CallDestroy(go);
                go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                go.m_Transform.m_Parent = null;
                MarkDestroyed(go);
            }
            else if (obj is Transform t) DestroyNow(t.m_GameObject);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    Disable(mb);
                    if (mb.m_Awoken) Call(mb, LifeOf(mb.GetType()).OnDestroy);
                }
                c.m_GameObject?.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
        }

        static void CallDestroy(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) { mb.StopAllCoroutines(); Call(mb, LifeOf(mb.GetType()).OnDestroy); }
            foreach (var child in go.m_Transform.m_Children.ToArray()) CallDestroy(child.m_GameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (var c in go.m_Components) c.m_Destroyed = true;
            foreach (var child in go.m_Transform.m_Children) MarkDestroyed(child.m_GameObject);
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_GameObject != null && !mb.m_GameObject.m_Destroyed) yield return mb;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            s_Phase++;
            foreach (var c in s_Coroutines.ToArray())
                if (!c.done && c.Ready(endOfFrame)) { c.m_Wait = Coroutine.Wait.Frame; c.Advance(); }
        }

        /// <summary>Runs one frame of 1/60 s of game time.</summary>
        public static void Step()
        {
            // Game time moves a fixed 1/60 s for each Step however long the frame really took,
            // whereas Unity's deltaTime follows the real frame time.
            Time.Advance(FrameTime);
            s_Phase++;
            var later = s_Later.ToArray();
            s_Later.Clear();
            foreach (var a in later) { try { a(); } catch (Exception e) { Debug.LogException(e); } }
            // Start of every enabled behaviour that has not started (also those made by another Start).
            for (bool any = true; any;)
            {
                any = false;
                foreach (var mb in Live())
                    if (!mb.m_Started && mb.m_Awoken && mb.isActiveAndEnabled) { mb.m_Started = true; any = true; Run(mb, LifeOf(mb.GetType()).Start); }
            }
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                foreach (var mb in Live())
                    if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, LifeOf(mb.GetType()).FixedUpdate);
            }
            s_Phase++;
            foreach (var mb in Live())
                if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, LifeOf(mb.GetType()).Update);
            foreach (var inv in s_Invokes.ToArray())
            {
                if (inv.time > Time.time || !s_Invokes.Remove(inv)) continue;
                if (!inv.target || !inv.target.gameObject.activeInHierarchy) continue;
                if (inv.repeat >= 0f) s_Invokes.Add((inv.target, inv.method, inv.time + Math.Max(inv.repeat, FrameTime), inv.repeat));
                MethodInfo m = null;
                for (var t = inv.target.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(inv.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                // When neither the type nor its bases has a parameterless method of that name, m
                // stays null and Call silently does nothing, whereas Unity logs that the method
                // could not be called.
                Call(inv.target, m);
            }
            ResumeCoroutines(false);
            s_Phase++;
            foreach (var mb in Live())
                if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, LifeOf(mb.GetType()).LateUpdate);
            ResumeCoroutines(true);
            for (int i = s_Delayed.Count - 1; i >= 0; i--)
                if (s_Delayed[i].time <= Time.time) { ScheduleDestroy(s_Delayed[i].obj, 0f); s_Delayed.RemoveAt(i); }
            while (s_Pending.Count > 0)
            {
                var o = s_Pending[0];
                s_Pending.RemoveAt(0);
                DestroyNow(o);
            }
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed || mb.m_GameObject == null || mb.m_GameObject.m_Destroyed);
            s_Objects.RemoveAll(go => go.m_Destroyed);
        }

        /// <summary>Runs Step() ceil(seconds * 60) times.</summary>
        public static void RunSeconds(float seconds)
        {
            int n = (int)Math.Ceiling(seconds * 60f - 1e-4f);
            for (int i = 0; i < n; i++) Step();
        }

        /// <summary>Destroys every live object at once, resets Time and reseeds Random (in-process tests).</summary>
        public static void Reset()
        {
            foreach (var go in s_Objects.ToArray()) if (go.m_Transform.m_Parent == null) DestroyNow(go);
            foreach (var go in s_Objects.ToArray()) DestroyNow(go);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Delayed.Clear();
            s_Pending.Clear();
            s_Later.Clear();
            Time.ResetClock();
            // The generator is reseeded with a fixed value so that runs after a reset repeat;
            // Unity seeds it differently on each start.
            Random.InitState(12345);
        }
    }
}
