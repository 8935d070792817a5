// Stand-in for Unity's object cloning (Object.Instantiate): copies a whole hierarchy with its components,
// copies serialized fields (public or [SerializeField]; every field for the stand-ins' own types), re-points
// references inside the hierarchy to the clones, then wakes the live copy (Awake/OnEnable, parents first).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly s_Stubs = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldStays)
        {
            if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            bool template = Engine.s_TemplateDepth > 0;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(src, template, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            root.name = src.name + "(Clone)";
            var t = root.m_Transform;
            if (parent == null) { t.localPosition = src.transform.position; t.localRotation = src.transform.rotation; }
            else if (worldStays)
            {
                t.localPosition = src.transform.position;
                t.localRotation = src.transform.rotation;
                t.SetParent(parent, true);
            }
            else t.SetParent(parent, false);
            // Wake the live copy: objects and components were made quietly above.
            if (!template)
            {
                foreach (var pair in map)
                    if (pair.Value is MonoBehaviour mb) Engine.s_Behaviours.Add(mb);
                if (root.activeInHierarchy) Engine.Activate(root);
            }
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject src, bool template, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, template) { tag = src.tag, layer = src.layer };
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            foreach (var c in src.m_Components)
            {
                Component copy;
                if (c is Transform)
                {
                    var t = (Transform)Activator.CreateInstance(c.GetType(), true);
                    go.m_Transform = t;
                    copy = t;
                }
                else copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            CopyTransform(src.m_Transform, go.m_Transform);
            foreach (var child in src.m_Transform.m_Children)
            {
                var cg = CopyTree(child.m_GameObject, template, map);
                cg.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(cg.m_Transform);
            }
            return go;
        }

        static void CopyTransform(Transform s, Transform d)
        {
            foreach (var f in FieldsOf(s.GetType(), true))
                if (f.DeclaringType != typeof(Transform) || f.Name.StartsWith("m_Local")) f.SetValue(d, f.GetValue(s));
        }

        static void CopyFields(Component s, Component d, Dictionary<Object, Object> map)
        {
            if (s is Behaviour b) ((Behaviour)d).enabledQuiet = b.enabled;
            foreach (var f in FieldsOf(s.GetType(), false)) f.SetValue(d, Copy(f.GetValue(s), map, 0));
        }

        // Fields that Unity would serialize, from the type up to (not including) the engine's base classes.
        static FieldInfo[] FieldsOf(Type type, bool all)
        {
            if (!all && s_Fields.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (all || Serialized(f)) list.Add(f);
                }
            var arr = list.ToArray();
            if (!all) s_Fields[type] = arr;
            return arr;
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            // Every field declared in the stub assembly is copied, private and unmarked ones
            // included, leaving out only delegates and [NonSerialized] fields; Unity copies only
            // what it serializes.
            if (f.DeclaringType.Assembly == s_Stubs) return true;
            return !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && UnitySerializable(f.FieldType, true);
        }

        // Types Unity stores for a field: values, strings, Objects, events, [Serializable] classes, and
        // arrays/List<> of those; anything else (dictionaries, plain classes) keeps the clone's own value.
        static bool UnitySerializable(Type t, bool allowCollection)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && UnitySerializable(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && UnitySerializable(t.GetGenericArguments()[0], false);
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                // A null field of a [Serializable] class type stays null in the clone, whereas
                // Unity's copy gives such a field a new default instance.
                case null: return null;
                case string _: return v;
                case Object o: return map != null && map.TryGetValue(o, out var m) ? m : o;
                case UnityEngine.Events.UnityEventBase e: return e.CloneWith(map);
                case Array a:
                {
                    var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                    return r;
                }
            }
            var type = v.GetType();
            // Past depth 7 a reference-type value is passed on as the same instance rather than
            // copied, so original and clone share it; Unity copies nested [Serializable] data down
            // to its serialization depth limit of 10.
            if (type.IsValueType || depth > 7) return v;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var x in (IList)v) list.Add(Copy(x, map, depth + 1));
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(v is IEnumerable) && !(v is Delegate))
            {
                object r;
                try { r = Activator.CreateInstance(type, true); } catch { r = RuntimeHelpers.GetUninitializedObject(type); }
                foreach (var f in FieldsOf(type, false)) f.SetValue(r, Copy(f.GetValue(v), map, depth + 1));
                return r;
            }
            return v;
        }
    }
}
