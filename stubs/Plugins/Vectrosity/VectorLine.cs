// Stand-in for Vectrosity's VectorLine: nothing is drawn. The line owns a GameObject (with a
// RectTransform) and fills its point list up to the list's capacity; Draw3D gives that GameObject a
// renderer carrying the line's material.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous }

    public class VectorLine
    {
        public Material material;
        public int layer;
        public float textureScale;
        public RectTransform rectTransform;

        public VectorLine(string name, List<Vector3> points, float width, LineType lineType)
        {
            while (points.Count < points.Capacity)
                points.Add(Vector3.zero);
            var go = new GameObject(name);
            rectTransform = go.AddComponent<RectTransform>();
        }

        public void Draw3D()
        {
            GameObject go = rectTransform.gameObject;
            go.layer = layer;
            var renderer = go.GetComponent<MeshRenderer>();
            if (renderer == null)
            {
                renderer = go.AddComponent<MeshRenderer>();
                renderer.sharedMaterial = material;
            }
        }
    }
}
