// Stand-in for UnityEngine.UI's Graphic and MaskableGraphic (colour, material) and the vertex
// types VertexHelper/UIVertex that mesh effects read. Nothing is drawn, so no mesh is ever built.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [Serializable]
    public struct UIVertex
    {
        public Vector3 position;
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();

        public int currentVertCount => m_Verts.Count;
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = m_Verts[i];
    }

    [DisallowMultipleComponent]
    public abstract class Graphic : UIBehaviour
    {
        Material m_Material;

        public virtual Color color { get; set; } = Color.white;
        /// <summary>The material set, else this graphic's own default UI material (Unity's default material).</summary>
        public virtual Material material { get => m_Material ??= new Material((Shader)null) { name = "Default UI Material" }; set => m_Material = value; }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }
}
