// Stand-in for UnityEngine.Material, Shader, Texture, Texture2D, Sprite and Mesh: data holders that keep
// what is set (shader values by name, mesh arrays); nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object { }

    public class Material : Object
    {
        Dictionary<string, object> m_Props = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            m_Props = new Dictionary<string, object>(source.m_Props);
        }
        internal Material() { }

        internal override Object CloneAsset() => new Material(this);

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get => Get("_Color", Color.white); set => m_Props["_Color"] = value; }
        public Vector2 mainTextureOffset { get => Get("_MainTex_ST.offset", Vector2.zero); set => SetTextureOffset("_MainTex", value); }

        /// <summary>
        /// A value stored under another type reads as the default, so SetVector("_Color", v) leaves
        /// color white here; in Unity a vector and a color set under the same name are the same
        /// property.
        /// </summary>
        T Get<T>(string key, T def) => m_Props.TryGetValue(key, out var v) && v is T t ? t : def;
        public void SetFloat(string name, float v) => m_Props[name] = v;
        public void SetVector(string name, Vector4 v) => m_Props[name] = v;
        public void SetTextureOffset(string name, Vector2 v) => m_Props[name + "_ST.offset"] = v;
    }

    public class Texture : Object { }
    public class Texture2D : Texture { internal Texture2D() { } }

    public sealed class Sprite : Object { internal Sprite() { } }

    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
        Vector2[] m_UV = new Vector2[0];
        Color[] m_Colors = new Color[0];
        List<int[]> m_Sub = new List<int[]> { new int[0] };

        public Mesh() { }

        internal override Object CloneAsset()
        {
            var m = new Mesh { m_Vertices = m_Vertices, m_Normals = m_Normals, m_UV = m_UV, m_Colors = m_Colors, bounds = bounds };
            m.m_Sub = m_Sub.ConvertAll(a => a);
            return m;
        }

        // The getters hand out copies, as Unity's do; the setters keep copies.
        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); }
        public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = (Vector3[])(value ?? new Vector3[0]).Clone(); }
        public Vector2[] uv { get => (Vector2[])m_UV.Clone(); set => m_UV = (Vector2[])(value ?? new Vector2[0]).Clone(); }
        public Color[] colors { get => (Color[])m_Colors.Clone(); set => m_Colors = (Color[])(value ?? new Color[0]).Clone(); }
        public int[] triangles
        {
            get { var l = new List<int>(); foreach (var s in m_Sub) l.AddRange(s); return l.ToArray(); }
            set { if (CheckIndices(value)) m_Sub = new List<int[]> { (int[])value.Clone() }; }
        }
        public int subMeshCount
        {
            get => m_Sub.Count;
            set { while (m_Sub.Count < value) m_Sub.Add(new int[0]); if (m_Sub.Count > value) m_Sub.RemoveRange(value, m_Sub.Count - value); }
        }
        public Bounds bounds { get; set; }

        // Unity refuses (with an error) triangles that point past the vertices; bounds follow the vertices.
        bool CheckIndices(int[] t)
        {
            foreach (var i in t)
                if (i < 0 || i >= m_Vertices.Length) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices."); return false; }
            RecalculateBounds();
            return true;
        }
        /// <summary>
        /// A submesh index at or past subMeshCount grows the mesh here; Unity logs an error and
        /// does not store the triangles.
        /// </summary>
        public void SetTriangles(int[] triangles, int submesh) { if (!CheckIndices(triangles)) return; subMeshCount = Math.Max(subMeshCount, submesh + 1); m_Sub[submesh] = (int[])triangles.Clone(); }
        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (var v in m_Vertices) b.Encapsulate(v);
            bounds = b;
        }
    }
}
