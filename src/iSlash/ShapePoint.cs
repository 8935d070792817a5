/*
 * A serializable 2D outline point with type, index and cut fields, plus rotation, distance and
 * arithmetic helpers. Each operator and Rotate changes only x and y, and carries type, index and
 * cut over unchanged.
 */
using UnityEngine;
using System;

namespace iSlash
{
	[Serializable]
    public struct ShapePoint
    {
        public float x;
        public float y;

        public ShapePointType type;

        public int index;
        public int cut;

        /// <summary>
        /// When omitted, index defaults to -1 and cut to 0.
        /// </summary>
        public ShapePoint(float x, float y, ShapePointType type, int index = -1, int cut = 0)
        {
            this.x = x;
            this.y = y;

            this.type = type;
            this.index = index;
            this.cut = cut;
        }

        /// <summary>
        /// Builds a new value on each read, with index -1 rather than 0.
        /// </summary>
        public static ShapePoint zero { get { return new ShapePoint(0, 0, ShapePointType.Normal, -1, 0); } }

        /// <summary>
        /// Rotates about the origin by angle degrees. With the negation, a positive angle turns the
        /// point counter-clockwise. Example: (1, 0) at 90 gives about (0, 1).
        /// </summary>
        public static ShapePoint Rotate(ShapePoint point, float angle)
        {
            //if this is not multiplied by -1, its meaning is to return clockwise rotated point, else counter clockwise rotated point. 
            angle = -angle * Mathf.Deg2Rad;
            float cosValue = Mathf.Cos(angle);
            float sinValue = Mathf.Sin(angle);

            return new ShapePoint(
                point.x * cosValue + point.y * sinValue,
                -point.x * sinValue + point.y * cosValue,
                point.type, point.index, point.cut);
        }

        public static float Distance(ShapePoint point1, ShapePoint point2)
        {
            return Mathf.Sqrt(DistanceSquared(point1, point2));
        }

        public static float DistanceSquared(ShapePoint point1, ShapePoint point2)
        {
            float x = point2.x - point1.x;
            float y = point2.y - point1.y;
            return (x * x + y * y);
        }
        /// <summary>
        /// Overload that measures to a plain Vector2 without building a ShapePoint.
        /// </summary>
        public static float DistanceSquared(ShapePoint point1, Vector2 point2)
        {
            float x = point2.x - point1.x;
            float y = point2.y - point1.y;
            return (x * x + y * y);
        }

        public override string ToString()
        {
            return "x: " + x + " y: " + y + " - index: " + index + " - cut: " + cut + " - type: " + type;
        }

        public Vector2 ToVector2()
        {
            return new Vector2(x, y);
        }

        public static ShapePoint operator +(ShapePoint a, Vector2 b)
        {
            return new ShapePoint(a.x + b.x, a.y + b.y, a.type, a.index, a.cut);
        }

        /// <summary>
        /// Dividing by 0 follows float rules and gives infinity or NaN instead of throwing.
        /// </summary>
        public static ShapePoint operator /(ShapePoint a, float d)
        {
            return new ShapePoint(a.x / d, a.y / d, a.type, a.index, a.cut);
        }

        public static ShapePoint operator *(float d, ShapePoint a)
        {
            return new ShapePoint(a.x * d, a.y * d, a.type, a.index, a.cut);
        }

        public static ShapePoint operator *(ShapePoint a, float d)
        {
            return new ShapePoint(a.x * d, a.y * d, a.type, a.index, a.cut);
        }

        public static ShapePoint operator -(ShapePoint a, Vector2 b)
        {
            return new ShapePoint(a.x - b.x, a.y - b.y, a.type, a.index, a.cut);
        }

        public static ShapePoint operator -(ShapePoint a)
        {
            return new ShapePoint(-a.x, -a.y, a.type, a.index, a.cut);
        }
    }
}
