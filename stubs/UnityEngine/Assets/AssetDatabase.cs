// Stand-in for UnityEditor.AssetDatabase (editor loading): resolves "Assets/..." paths against Root. Text
// files -> TextAsset; .prefab -> a template GameObject built from its view file (Views.cs), cached per path;
// an .asset file that exists -> the ScriptableObject its text names (first word: type, then key=value);
// anything else -> a blank placeholder of the requested type (or the type its extension holds) named after the file.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    public static class AssetDatabase
    {
        /// <summary>The folder that holds Assets/. Default: beside the program.</summary>
        public static string Root { get; set; } = AppContext.BaseDirectory;

        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

        public static T LoadAssetAtPath<T>(string path) where T : Object => LoadAssetAtPath(path, typeof(T)) as T;

        public static Object LoadAssetAtPath(string path, Type type)
        {
            string file = Path.Combine(Root, path);
            string name = Path.GetFileNameWithoutExtension(path);
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".txt": case ".xml": case ".bytes": case ".json": case ".csv":
                    return File.Exists(file) ? new TextAsset(File.ReadAllBytes(file), name) : null;
                case ".prefab":
                    if (!s_Prefabs.TryGetValue(path, out var go) || !go)
                        s_Prefabs[path] = go = Views.Build(name, File.Exists(file) ? File.ReadAllLines(file) : null, path);
                    if (type == null || type.IsInstanceOfType(go)) return go;
                    return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
                case ".asset":
                    if (File.Exists(file)) return Views.BuildAsset(name, File.ReadAllLines(file), path);
                    break;
            }
            if ((type == null || type == typeof(Object)) && s_ByExtension.TryGetValue(Path.GetExtension(path).ToLowerInvariant(), out var byExt)) type = byExt;
            return Placeholder(type, name);
        }

        // What Unity would load from an art file when no narrower type is asked for.
        static readonly Dictionary<string, Type> s_ByExtension = new Dictionary<string, Type>
        {
            [".mat"] = typeof(Material), [".png"] = typeof(Texture2D), [".jpg"] = typeof(Texture2D), [".tga"] = typeof(Texture2D),
            [".shader"] = typeof(Shader), [".wav"] = typeof(AudioClip), [".mp3"] = typeof(AudioClip), [".ogg"] = typeof(AudioClip),
            [".ttf"] = typeof(Font), [".otf"] = typeof(Font), [".mesh"] = typeof(Mesh),
        };

        /// <summary>A blank asset of the given type (Object when none or not creatable) named name.</summary>
        internal static Object Placeholder(Type type, string name)
        {
            if (type == null || type.IsAbstract || type.IsInterface || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
                type = typeof(Object);
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }
}
