// Stand-in for UnityEngine's renderers (Renderer, MeshRenderer, SpriteRenderer, LineRenderer), MeshFilter,
// TextMesh and Font: they keep what is set. Renderer.material makes the renderer's own copy of the
// shared material on first use, as Unity does; MeshFilter.mesh makes a fresh Mesh when none is set.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_Shared = new Material[0];
        bool m_Instanced;

        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;

        public Material sharedMaterial { get => m_Shared.Length > 0 ? m_Shared[0] : null; set { m_Shared = new[] { value }; m_Instanced = false; } }
        public Material[] sharedMaterials { get => (Material[])m_Shared.Clone(); set { m_Shared = (Material[])value.Clone(); m_Instanced = false; } }
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { m_Shared = new[] { value }; m_Instanced = true; }
        }

        void Instance()
        {
            if (m_Instanced) return;
            m_Instanced = true;
            for (int i = 0; i < m_Shared.Length; i++)
                if (m_Shared[i] != null) m_Shared[i] = new Material(m_Shared[i]) { name = m_Shared[i].name + " (Instance)" };
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
        public Mesh mesh
        {
            get { if (m_Mesh == null) m_Mesh = new Mesh(); return m_Mesh; }
            set => m_Mesh = value;
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        /// <summary>
        /// Returns the stored mesh itself, unlike Unity, whose first read of mesh duplicates an
        /// assigned shared mesh so that edits leave the shared one untouched.
        /// </summary>
        public int positionCount { get => m_Positions.Length; set => Array.Resize(ref m_Positions, value); }
        public void SetPositions(Vector3[] positions) { for (int i = 0; i < positions.Length && i < m_Positions.Length; i++) m_Positions[i] = positions[i]; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class Font : Object
    {
        public Font() { }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>
    /// Only Off and On exist here; Unity's enum also has TwoSided and ShadowsOnly.
    /// </summary>
    public enum ShadowCastingMode { Off, On }
}
