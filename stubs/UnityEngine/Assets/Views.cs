// Stand-in for Unity's prefab assets: builds a template GameObject from a plain-text view file (format in
// Assets/VIEWS.md): objects by path, components by type name, field/property values, references (@PATH),
// persistent UnityEvent listeners, then blank placeholders for the game's unset Object fields.
// Templates never run; Object.Instantiate makes live copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    internal static class Views
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        sealed class Ctx
        {
            public string file;
            public int line;
            public GameObject root;
            public readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
            public readonly List<Component> created = new List<Component>();
            public void Error(string msg) => Debug.LogError("view " + file + ":" + line + ": " + msg);
        }

        internal static GameObject Build(string name, string[] lines, string path)
        {
            Engine.s_TemplateDepth++;
            try
            {
                var ctx = new Ctx { file = path, root = new GameObject(name) };
                ctx.objects["."] = ctx.root;
                var sets = new List<(int line, object target, string key, string value)>();
                var inactive = new List<GameObject>();
                for (int i = 0; lines != null && i < lines.Length; i++)
                {
                    string text = lines[i].Trim();
                    if (text.Length == 0 || text[0] == '#') continue;
                    ctx.line = i + 1;
                    var tokens = Tokens(text);
                    string head = tokens[0];
                    int colon = head.IndexOf(':');
                    var go = Obj(ctx, colon < 0 ? head : head.Substring(0, colon));
                    object current = colon < 0 ? null : Comp(ctx, go, head.Substring(colon + 1), false);
                    for (int t = 1; t < tokens.Count; t++)
                    {
                        string tok = tokens[t];
                        int eq = tok.IndexOf('=');
                        if (eq > 0) sets.Add((ctx.line, current ?? go, tok.Substring(0, eq), tok.Substring(eq + 1)));
                        else if (tok == "inactive") inactive.Add(go);
                        else current = Comp(ctx, go, tok, true) ?? current;
                    }
                }
                foreach (var s in sets) { ctx.line = s.line; Set(ctx, s.target, s.key, s.value); }
                ctx.line = 0;
                // Each component added while building gets values for its public or
                // [SerializeField] Object fields that are still null after the sets: a blank
                // asset, or a new child object. In Unity such an unassigned reference stays null.
                foreach (var c in ctx.created) Placeholders(ctx, c);
                foreach (var go in inactive) go.SetActive(false);
                return ctx.root;
            }
            finally { Engine.s_TemplateDepth--; }
        }

        /// <summary>An .asset file: the first word names a ScriptableObject type, key=value words set its fields.</summary>
        internal static Object BuildAsset(string name, string[] lines, string path)
        {
            var ctx = new Ctx { file = path };
            Object asset = null;
            for (int i = 0; i < lines.Length; i++)
            {
                string text = lines[i].Trim();
                if (text.Length == 0 || text[0] == '#') continue;
                ctx.line = i + 1;
                foreach (var tok in Tokens(text))
                {
                    int eq = tok.IndexOf('=');
                    if (asset == null)
                    {
                        var type = FindType(tok);
                        if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type)) { ctx.Error("unknown asset type " + tok); return AssetDatabase.Placeholder(null, name); }
                        asset = ScriptableObject.CreateInstance(type);
                        asset.name = name;
                    }
                    else if (eq > 0) Set(ctx, asset, tok.Substring(0, eq), tok.Substring(eq + 1));
                }
            }
            return asset ?? AssetDatabase.Placeholder(null, name);
        }

        // Splits on blanks outside quotes, (), [].
        static List<string> Tokens(string s)
        {
            return Split(s, false);
        }

        // Splits a list body on commas outside quotes, (), [].
        static List<string> Items(string s)
        {
            return Split(s, true);
        }

        static List<string> Split(string s, bool commas)
        {
            var list = new List<string>();
            var sb = new StringBuilder();
            int depth = 0;
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (quoted) { sb.Append(c); if (c == '\\' && i + 1 < s.Length) sb.Append(s[++i]); else if (c == '"') quoted = false; continue; }
                if (c == '"') quoted = true;
                else if (c == '(' || c == '[') depth++;
                else if (c == ')' || c == ']') depth--;
                else if (depth == 0 && (commas ? c == ',' : char.IsWhiteSpace(c)))
                {
                    if (commas) list.Add(sb.ToString().Trim());
                    else if (sb.Length > 0) list.Add(sb.ToString());
                    sb.Clear();
                    continue;
                }
                sb.Append(c);
            }
            if (commas ? sb.Length > 0 || list.Count > 0 : sb.Length > 0) list.Add(commas ? sb.ToString().Trim() : sb.ToString());
            return list;
        }

        static GameObject Obj(Ctx ctx, string path)
        {
            path = path.Trim('/');
            if (path == "" || path == ".") return ctx.root;
            if (ctx.objects.TryGetValue(path, out var go)) return go;
            int slash = path.LastIndexOf('/');
            var parent = slash < 0 ? ctx.root : Obj(ctx, path.Substring(0, slash));
            go = new GameObject(path.Substring(slash + 1));
            go.transform.SetParent(parent.transform, false);
            return ctx.objects[path] = go;
        }

        // The first component of the named type on go, added when missing. With add (a bare word) a script
        // is added even when one is there (several DOTweenAnimations...), unless it allows only one; an
        // engine component (renderer, camera...) is one per object.
        static Component Comp(Ctx ctx, GameObject go, string typeName, bool add = false)
        {
            var type = FindType(typeName);
            if (type == null || !typeof(Component).IsAssignableFrom(type)) { ctx.Error("unknown component type " + typeName); return null; }
            var c = go.GetComponent(type);
            if (c != null && !(add && typeof(MonoBehaviour).IsAssignableFrom(type) && !type.IsDefined(typeof(DisallowMultipleComponent), true))) return c;
            if (type.IsAbstract) { ctx.Error("abstract component type " + typeName); return null; }
            c = go.AddComponent(type);
            ctx.created.Add(c);
            return c;
        }

        /// <summary>A type by simple name, then by full name, over the loaded assemblies (the game's first).</summary>
        internal static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out var t)) return t;
            var entry = Assembly.GetEntryAssembly();
            if (entry != null)
                foreach (var r in entry.GetReferencedAssemblies()) { try { Assembly.Load(r); } catch { } }
            Type byFull = null, byStub = null;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, x => x != null); }
                foreach (var x in types)
                {
                    if (x.FullName == name) byFull ??= x;
                    if (x.Name != name || x.IsGenericTypeDefinition) continue;
                    if (a == typeof(Object).Assembly) byStub ??= x;
                    else if (typeof(Object).IsAssignableFrom(x)) { t ??= x; }
                }
            }
            t ??= byStub ?? byFull;
            if (t != null) s_Types[name] = t;
            return t;
        }

        static void Set(Ctx ctx, object target, string key, string raw)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var f = type.GetField(key, All);
                if (f != null)
                {
                    object cur = f.GetValue(target);
                    object v = Value(ctx, target, key, raw, f.FieldType, cur);
                    if (v != null || !f.FieldType.IsValueType) f.SetValue(target, v);
                    return;
                }
                var p = type.GetProperty(key, All);
                if (p != null && p.GetIndexParameters().Length == 0)
                {
                    object cur = p.CanRead ? p.GetValue(target) : null;
                    object v = Value(ctx, target, key, raw, p.PropertyType, cur);
                    if (ReferenceEquals(v, cur) && cur is UnityEventBase) return;
                    var setter = p.GetSetMethod(true);
                    if (setter != null) { if (v != null || !p.PropertyType.IsValueType) setter.Invoke(target, new[] { v }); }
                    else ctx.Error("read-only " + key + " on " + target.GetType().Name);
                    return;
                }
            }
            if (target is GameObject go) { Set(ctx, go.transform, key, raw); return; }
            ctx.Error("no field or property " + key + " on " + target.GetType().Name);
        }

        static object Value(Ctx ctx, object target, string key, string raw, Type type, object current)
        {
            var owner = target as Component;
            var go = owner != null ? owner.gameObject : target as GameObject;
            try
            {
                if (typeof(UnityEventBase).IsAssignableFrom(type))
                {
                    var ev = (UnityEventBase)current ?? (UnityEventBase)Activator.CreateInstance(type, true);
                    foreach (var item in raw.StartsWith("[") ? Items(raw.Substring(1, raw.Length - 2)) : new List<string> { raw })
                        Listener(ctx, ev, item);
                    return ev;
                }
                var elem = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
                if (elem != null && (raw.StartsWith("[") || raw.StartsWith("#")))
                {
                    var values = new List<object>();
                    if (raw.StartsWith("#"))
                        for (int i = 0, n = int.Parse(raw.Substring(1)); i < n; i++) values.Add(Placeholder(go, elem, key + i));
                    else if (raw.Length > 2)
                        foreach (var item in Items(raw.Substring(1, raw.Length - 2))) values.Add(Value(ctx, target, key, item, elem, null));
                    if (type.IsArray)
                    {
                        var arr = Array.CreateInstance(elem, values.Count);
                        for (int i = 0; i < values.Count; i++) arr.SetValue(values[i], i);
                        return arr;
                    }
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (var v in values) list.Add(v);
                    return list;
                }
                if (raw.StartsWith("@")) return Reference(ctx, raw.Substring(1), type);
                if (raw.StartsWith("\"")) raw = Unquote(raw);
                if (type == typeof(string)) return raw;
                if (type == typeof(bool)) return bool.Parse(raw);
                if (type.IsEnum)
                {
                    long bits = 0;
                    // An enum value is read as names, with several joined by '|' and OR-ed
                    // together (A|B gives the two flags combined), whereas Unity's serialized
                    // files hold the number.
                    foreach (var part in raw.Split('|')) bits |= Convert.ToInt64(Enum.Parse(type, part.Trim()));
                    return Enum.ToObject(type, bits);
                }
                if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
                if (raw.StartsWith("(") && type.IsClass && type != typeof(string))
                {
                    // A [Serializable] class from its constructor's arguments, e.g. (Icon_Shield,Icon_Shield).
                    var args = Items(raw.Substring(1, raw.Length - 2));
                    var ctor = Array.Find(type.GetConstructors(), c => c.GetParameters().Length == args.Count);
                    var parameters = ctor.GetParameters();
                    var values = new object[args.Count];
                    for (int i = 0; i < args.Count; i++) values[i] = Value(ctx, target, key, args[i], parameters[i].ParameterType, null);
                    return ctor.Invoke(values);
                }
                if (raw.StartsWith("("))
                {
                    var n = Items(raw.Substring(1, raw.Length - 2)).ConvertAll(x => float.Parse(x, CultureInfo.InvariantCulture));
                    float At(int i, float d) => i < n.Count ? n[i] : d;
                    if (type == typeof(Vector2)) return new Vector2(At(0, 0), At(1, 0));
                    if (type == typeof(Vector3)) return new Vector3(At(0, 0), At(1, 0), At(2, 0));
                    if (type == typeof(Vector4)) return new Vector4(At(0, 0), At(1, 0), At(2, 0), At(3, 0));
                    if (type == typeof(Color)) return new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
                    if (type == typeof(Color32)) return (Color32)new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
                    // Three numbers are read as Euler angles in degrees, so (0,90,0) turns a
                    // quarter round the y axis. Unity's own serialized files hold a rotation as x,
                    // y, z and w instead.
                    if (type == typeof(Quaternion)) return Quaternion.Euler(At(0, 0), At(1, 0), At(2, 0));
                    if (type == typeof(Rect)) return new Rect(At(0, 0), At(1, 0), At(2, 0), At(3, 0));
                }
                // A bare word for an asset-type field gives a new blank object of that type named
                // after the word, not the asset that Unity would load under that name.
                if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
                    return AssetDatabase.Placeholder(type, raw);
                ctx.Error("cannot read " + raw + " as " + type.Name + " for " + key);
            }
            catch (Exception e) { ctx.Error("bad value " + raw + " for " + key + ": " + e.Message); }
            return null;
        }

        static string Unquote(string s)
        {
            var sb = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++) { if (s[i] == '\\' && i + 2 < s.Length) i++; sb.Append(s[i]); }
            return sb.ToString();
        }

        // "PATH" or "PATH:Type" -> the GameObject, or the component the field's type asks for.
        static object Reference(Ctx ctx, string spec, Type type)
        {
            int colon = spec.IndexOf(':');
            var go = Obj(ctx, colon < 0 ? spec : spec.Substring(0, colon));
            if (colon >= 0) return Comp(ctx, go, spec.Substring(colon + 1));
            if (type.IsAssignableFrom(typeof(GameObject))) return go;
            if (typeof(Transform).IsAssignableFrom(type)) return type == typeof(RectTransform) ? go.AddComponent<RectTransform>() : go.transform;
            var c = go.GetComponent(type);
            if (c != null) return c;
            if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) { c = go.AddComponent(type); ctx.created.Add(c); return c; }
            ctx.Error("no " + type.Name + " on " + spec);
            return null;
        }

        // "@PATH:Type.Method" or "@PATH:Type.Method(arg)"; Type may be GameObject (e.g. SetActive(false)).
        static void Listener(Ctx ctx, UnityEventBase ev, string spec)
        {
            spec = spec.Trim();
            if (!spec.StartsWith("@")) { ctx.Error("listener must start with @: " + spec); return; }
            string arg = null;
            int paren = spec.IndexOf('(');
            if (paren > 0) { arg = spec.Substring(paren + 1, spec.LastIndexOf(')') - paren - 1).Trim(); spec = spec.Substring(0, paren); }
            int dot = spec.LastIndexOf('.');
            int colon = spec.IndexOf(':');
            if (colon < 0 || dot < colon) { ctx.Error("listener needs @PATH:Type.Method: " + spec); return; }
            var go = Obj(ctx, spec.Substring(1, colon - 1));
            string typeName = spec.Substring(colon + 1, dot - colon - 1);
            Object target = typeName == "GameObject" ? go : Comp(ctx, go, typeName);
            if (target == null) return;
            object value = null;
            if (arg != null)
            {
                if (arg.StartsWith("\"")) value = Unquote(arg);
                else if (bool.TryParse(arg, out var b)) value = b;
                else if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) value = i;
                else if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) value = f;
                else value = arg;
            }
            ev.AddPersistentListener(target, spec.Substring(dot + 1), value, arg != null);
        }

        // Blank placeholders for the null serialized Object fields of the game's own components.
        static void Placeholders(Ctx ctx, Component c)
        {
            if (!c) return;
            for (var type = c.GetType(); type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
                foreach (var f in type.GetFields(All))
                {
                    if (f.IsStatic || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType())) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0])) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(c, Placeholder(c.gameObject, ft, f.Name));
                }
        }

        static object Placeholder(GameObject owner, Type type, string name)
        {
            if (type.IsInterface || type.IsAbstract) return null;
            // For a GameObject or component field, a new child named after the field goes under
            // the owner and the reference points at it, so the field is never null as it would be
            // in Unity.
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var child = new GameObject(name);
                child.transform.SetParent(owner.transform, false);
                if (type == typeof(GameObject)) return child;
                if (type == typeof(Transform)) return child.transform;
                return child.GetComponent(type) ?? child.AddComponent(type);
            }
            return typeof(Object).IsAssignableFrom(type) ? AssetDatabase.Placeholder(type, name) : null;
        }
    }
}
