/*
 * Maps a point inside a rect to normalized coordinates rotated about the rect's centre, for
 * effects driven by an angle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    /// <summary>
    /// 2x3 matrix.
    /// </summary>
    internal struct Matrix2x3
    {
        public float m00, m01, m02;
        public float m10, m11, m12;

        /// <summary>
        /// For any angle the rect's centre maps to (0.5,0.5); with cos 1 and sin 0 the corner
        /// (xMin,yMin) maps to (0,0).
        /// </summary>
        public Matrix2x3(Rect rect, float cos, float sin)
        {
            var x = -rect.xMin / rect.width - 0.5f;
            var y = -rect.yMin / rect.height - 0.5f;
            m00 = cos / rect.width;
            m01 = -sin / rect.height;
            m02 = x * cos - y * sin + 0.5f;
            m10 = sin / rect.width;
            m11 = cos / rect.height;
            m12 = x * sin + y * cos + 0.5f;
        }

        public static Vector2 operator *(Matrix2x3 m, Vector2 v)
        {
            return new Vector2(m.m00 * v.x + m.m01 * v.y + m.m02, m.m10 * v.x + m.m11 * v.y + m.m12);
        }
    }
}
