// Stand-in for UnityEngine.GameObject: active state, components (with Unity's rules on inactive objects),
// name lookups and SendMessage. Objects made while AssetDatabase builds a view are templates (never live).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal readonly bool m_Template;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            base.name = name;
            m_Template = Engine.s_TemplateDepth > 0;
            m_Transform = new Transform();
            Attach(m_Transform);
            if (!m_Template) Engine.s_Objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        // Made by Instantiate: no Transform yet, registered like the others.
        internal GameObject(string name, bool template)
        {
            base.name = name;
            m_Template = template;
            if (!m_Template) Engine.s_Objects.Add(this);
        }

        internal void Attach(Component c) { c.m_GameObject = this; m_Components.Add(c); }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here. Unity logs an error for a layer outside 0 to 31 and leaves the
        /// layer unchanged.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string t) => tag == t;

        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }
        internal bool live => !m_Template && !m_Destroyed;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (m_Template || m_Destroyed || was == now) return;
            if (now) Engine.Activate(this); else Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1 })
                    if (req != null && req != type && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
            if (type == typeof(Transform)) return m_Transform;
            if (type == typeof(RectTransform)) return m_Transform as RectTransform ?? m_Transform.ToRect();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && !m_Template) Engine.Register(mb);
            else if (c is ParticleSystem ps && !m_Template && activeInHierarchy) ps.OnActivated();
            // A root screen-space canvas sits at the screen's centre (its world space is screen pixels).
            if (c is Canvas && !m_Template && m_Transform.m_Parent == null) m_Transform.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            var c = GetComponent(type);
            if (c != null) return c;
            foreach (var child in m_Transform.m_Children)
            {
                var r = child.m_GameObject.GetComponentInChildren(type, includeInactive);
                if (r != null) return r;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); GetComponentsInChildren(includeInactive, l); return l.ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); Collect(includeInactive, results); }
        void Collect<T>(bool includeInactive, List<T> results)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in m_Components) if (c is T t) results.Add(t);
            foreach (var child in m_Transform.m_Children) child.m_GameObject.Collect(includeInactive, results);
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                var c = t.m_GameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>An active live object by name, or by path "A/B" from a root.</summary>
        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (var go in Engine.s_Objects.ToArray())
            {
                if (!go || !go.activeInHierarchy) continue;
                if (slash < 0) { if (go.name == first) return go; continue; }
                if (go.m_Transform.m_Parent != null || go.name != first) continue;
                var t = go.m_Transform.Find(path.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // Any tag string is accepted here, and a tag that is not defined just gives null.
            // Unity throws a UnityException instead.
            foreach (var go in Engine.s_Objects.ToArray()) if (go && go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (var c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = null;
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == methodName && mi.GetParameters().Length <= 1) { m = mi; break; }
                    if (m == null) continue;
                    found = true;
                    Engine.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                    break;
                }
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }
    }
}
