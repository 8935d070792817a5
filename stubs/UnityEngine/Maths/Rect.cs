// Stand-in for UnityEngine.Rect and Bounds: plain geometry values; and Plane, which keeps nothing (nothing
// reads one).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        float m_X, m_Y, m_W, m_H;

        public Rect(float x, float y, float width, float height) { m_X = x; m_Y = y; m_W = width; m_H = height; }

        public float x { get => m_X; set => m_X = value; }
        public float y { get => m_Y; set => m_Y = value; }
        public float width { get => m_W; set => m_W = value; }
        public float height { get => m_H; set => m_H = value; }
        public float xMin { get => m_X; set { float r = xMax; m_X = value; m_W = r - value; } }
        public float yMin { get => m_Y; set { float t = yMax; m_Y = value; m_H = t - value; } }
        public float xMax { get => m_X + m_W; set => m_W = value - m_X; }
        public float yMax { get => m_Y + m_H; set => m_H = value - m_Y; }
        public static Rect zero => new Rect(0f, 0f, 0f, 0f);

        public bool Contains(Vector2 p) => p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;

        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_X, m_Y, m_W, m_H);
    }

    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
        public Vector3 min { get => center - extents; set => SetMinMax(value, max); }
        public Vector3 max { get => center + extents; set => SetMinMax(min, value); }

        public void SetMinMax(Vector3 mn, Vector3 mx) { extents = (mx - mn) * 0.5f; center = mn + extents; }
        public void Encapsulate(Vector3 p) => SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p));
        public override string ToString() => "Center: " + center + ", Extents: " + extents;
    }

    public struct Plane
    {
        /// <summary>
        /// The three points are ignored and no normal or distance is kept; Unity's constructor
        /// builds the plane through a, b and c.
        /// </summary>
        public Plane(Vector3 a, Vector3 b, Vector3 c) { }
    }
}
