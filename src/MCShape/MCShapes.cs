/*
 * Provides static helpers for building meshes and walking closed outlines. AppendMeshling joins
 * two Meshling buffers into one and shifts the second one's indices. The Circular* methods treat a
 * list as a ring: an inclusive range whose start is greater than its end wraps past the last
 * element back to index 0. The conversion methods move positions between Vector3, MCVertex and
 * ShapePoint forms; the ShapePoint forms keep only x and y.
 */
using System;
using System.Collections.Generic;

namespace MCShape
{
    using UnityEngine;
    using System.Linq;
    using iSlash;


    public class MCHelper : MonoBehaviour
    {
        /// <summary>
        /// Scratch list reused by ShapePointsFromMCVertexList; it is cleared at the start of each
        /// call and copied out with ToArray, so callers never hold it directly.
        /// </summary>
        private static List<ShapePoint> _tmpShapePoints = new List<ShapePoint>(100);

        /// <summary>
        /// Places m2's vertices and normals after m1's, then adds m1's vertex count to every index
        /// taken from m2 so it still points at the same vertex. For example, with 4 vertices in m1,
        /// an m2 triangle {0,1,2} becomes {4,5,6}. Vertices and normals of both inputs must be
        /// non-null, and normals must line up with their vertices because both are copied at the
        /// same offsets.
        /// </summary>
        public static Meshling AppendMeshling(Meshling m1, Meshling m2)
        {
            int[] subMeshTriangles = null;
            Meshling m;
            
            var vertices1 = m1.vertices;
            var vertices2 = m2.vertices;
            var triangles1 = m1.triangles;
            var triangles2 = m2.triangles;

            // A null triangle array counts as empty, so the lengths and copies below also work for
            // inputs that carry only points.
            if (triangles1 == null)
            {
                triangles1 = new int[0];
            }
            if (triangles2 == null)
            {
                triangles2 = new int[0];
            }

            var normals1 = m1.normals;
            var normals2 = m2.normals;

            var v1Len = vertices1.Length;
            var v2Len = vertices2.Length;
            var t1Len = triangles1.Length;
            var t2Len = triangles2.Length;
            var verticesX = new Vector3[v1Len + v2Len];

            vertices1.CopyTo(verticesX, 0);
            vertices2.CopyTo(verticesX, v1Len);

            var normalsX = new Vector3[v1Len + v2Len];

            normals1.CopyTo(normalsX, 0);
            normals2.CopyTo(normalsX, v1Len);

            var trianglesX = new int[t1Len + t2Len];

            triangles1.CopyTo(trianglesX, 0);
            triangles2.CopyTo(trianglesX, t1Len);
            // Only the indices copied from m2, at positions t1Len onward, are shifted.
            for (int i = t1Len; i < t1Len + t2Len; i++)
            {
                trianglesX[i] += v1Len;
            }

            var subMesh1 = m1.subMeshTriangles;
            var subMesh2 = m2.subMeshTriangles;

            var subMeshTriangles1Len = subMesh1 != null ? subMesh1.Length : 0;
			var subMeshTriangles2Len = subMesh2 != null ? subMesh2.Length : 0;

			// When neither input has sub-mesh indices, subMeshTriangles stays null instead of
			// becoming an empty array.
			if (subMeshTriangles1Len > 0 || subMeshTriangles2Len > 0)
			{
				subMeshTriangles = new int[subMeshTriangles1Len + subMeshTriangles2Len];
			}

			if (subMeshTriangles1Len > 0)
			{
				subMesh1.CopyTo(subMeshTriangles, 0);
			}
			if (subMeshTriangles2Len > 0)
			{
				subMesh2.CopyTo(subMeshTriangles, subMeshTriangles1Len);
			}

			// The loop runs zero times when m2 has no sub-mesh indices, so a null subMeshTriangles
			// is never indexed here.
			for (int i = subMeshTriangles1Len; i < subMeshTriangles1Len + subMeshTriangles2Len; i++)
			{
                subMeshTriangles[i] += v1Len;
			}

            m.triangles = trianglesX;
            m.vertices = verticesX;
            m.normals = normalsX;
			m.subMeshTriangles = subMeshTriangles;

            return m;
        }

        /// <summary>
        /// When start is greater than end the range wraps. With start 8 and end 2, indices 8 and up
        /// and 0 to 2 are inside, so 1 gives true and 5 gives false.
        /// </summary>
        public static bool CircularContainedInRange(int index, int start, int end)
        {
            if (start <= end) return start <= index && index <= end;
            return index >= start || index <= end;
        }

        /// <summary>
        /// A wrapping range is returned as the tail from start, then the head up to end. With Count
        /// 10, start 8 and end 1 the result holds items 8, 9, 0, 1.
        /// </summary>
        public static List<T> CircularCopyRange<T>(List<T> target, int start, int end)
        {
            if (start <= end) return target.GetRange(start, end - start + 1);
            var result = target.GetRange(start, target.Count - start);
            var tempList2 = target.GetRange(0, end + 1);
            result.AddRange(tempList2);
            return result;
        }

        /// <summary>
        /// Counts the same elements that CircularCopyRange returns. With Count 10, start 8 and end
        /// 1 this gives (10-8)+1+1 = 4; start equal to end gives 1.
        /// </summary>
        public static int CircularIndexLength<T>(List<T> target, int start, int end)
        {
            if (end >= start)
                return end - start + 1;

            return (target.Count - start) + end + 1;
        }

        /// <summary>
        /// Overshoot wraps by modulo: with Count 5, index 3 and move 4, 7 % 5 gives 2. Negative
        /// results get Count added until they are non-negative: index 1 and move -7 go -6, -1, 4.
        /// The list must be non-empty.
        /// </summary>
        public static int CircularIndexMove<T>(List<T> target, int index, int move)
        {
            var temp = index + move;
            if (temp >= target.Count)
            {
                return temp % target.Count;
            }
            if (temp < 0)
            {
                for (; temp < 0; temp += target.Count)
                {
                }
            }

            return temp;
        }

        /// <summary>
        /// Negative start or end makes the call do nothing. In the wrapping case the tail is
        /// removed first, because removing the head first would shift start.
        /// </summary>
        public static void CircularRemoveRange<T>(List<T> target, int start, int end)
        {
            if (start < 0 || end < 0)
                return;

            if (start <= end)
            {
                target.RemoveRange(start, (end - start + 1));
            }
            else
            {
                target.RemoveRange(start, target.Count - start);
                target.RemoveRange(0, end + 1);
            }
        }

        /// <summary>
        /// Removes the range as CircularRemoveRange does, then puts add1 and add2 where it was. In
        /// the wrapping case the survivors start at old index end+1, so start-(end+1) equals the
        /// new Count and both items are appended. Example: Count 10, start 8, end 1 leaves 6 items,
        /// and the inserts go at 6 and 7.
        /// </summary>
        public static void CircularRemoveRangeAndAdd<T>(List<T> target, int start, int end, T add1, T add2)
        {
            if (start < 0 || end < 0)
                return;

            if (start <= end)
            {
                target.RemoveRange(start, (end - start + 1));
                target.Insert(start, add1);
                target.Insert(start + 1, add2);
            }
            else
            {
                target.RemoveRange(start, target.Count - start);
                target.RemoveRange(0, end + 1);
                target.Insert(start - (end + 1), add1);
                target.Insert((start - (end + 1)) + 1, add2);
            }
        }

        /// <summary>
        /// Wraps each position in a new MCVertex. The index of each new vertex keeps its default
        /// until Indexify is called.
        /// </summary>
        public static List<MCVertex> ConvertToMCVertexList(List<Vector3> vertices)
        {
            var list = new List<MCVertex>(vertices.Count);
            for (int i = 0; i < vertices.Count; i++)
            {
                list.Add(new MCVertex(vertices[i]));
            }
            return list;
        }

        public static List<MCVertex> ConvertToMCVertexList(Vector3[] vertices)
        {
            var list = new List<MCVertex>(vertices.Length);
            for (int i = 0; i < vertices.Length; i++)
            {
                list.Add(new MCVertex(vertices[i]));
            }
            return list;
        }

        /// <summary>
        /// Copies the positions out in list order.
        /// </summary>
        public static Vector3[] ConvertToVectorArray(List<MCVertex> vertices)
        {
            var list = new Vector3[vertices.Count];
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = vertices[i].pos;
            }
            return list;
        }

        public static List<Vector3> ConvertToVectorList(List<MCVertex> vertices)
        {
            var list = new List<Vector3>(vertices.Count);
            for (int i = 0; i < vertices.Count; i++)
            {
                list.Add(vertices[i].pos);
            }
            return list;
        }

        /// <summary>
        /// Makes each vertex's index equal its current list position. Call it again after any
        /// reordering or removal.
        /// </summary>
        public static void Indexify(List<MCVertex> vertices)
        {
            for (int i = 0; i < vertices.Count; i++)
            {
                vertices[i].index = i;
            }
        }

        /// <summary>
        /// Fans two triangles, 0-1-2 and 0-2-3, from vertex 0 and gives all four corners one flat
        /// normal from cross(v2-v0, v1-v0). Swapping the cross operands would flip the normal. The
        /// normal needs only the first three vertices; the fourth is used only by the indices.
        /// </summary>
        public static void MakeQuad(out int[] triangles, out Vector3[] normals, Vector3[] vertices)
        {
            triangles = new[] { 0, 1, 2, 0, 2, 3 };
            var vNormal = Vector3.Cross(vertices[2] - vertices[0], vertices[1] - vertices[0]).normalized;
            normals = new Vector3[4];
            for (int i = 0; i < 4; i++)
            {
                normals[i] = vNormal;
            }
        }

        /// <summary>
        /// Uses the same winding and normal rule as MakeQuad, for a single triangle.
        /// </summary>
        public static void MakeTriangle(out int[] triangles, out Vector3[] normals, Vector3[] vertices)
        {
            triangles = new[] { 0, 1, 2 };
            var vNormal = Vector3.Cross(vertices[2] - vertices[0], vertices[1] - vertices[0]).normalized;
            normals = new Vector3[3];
            for (int i = 0; i < 3; i++)
            {
                normals[i] = vNormal;
            }
        }

        /// <summary>
        /// Wraps from the last element to element 0; an empty array throws.
        /// </summary>
        public static T Next<T>(T[] array, int i)
        {
            var next = i + 1;
            if (next >= array.Length)
            {
                next = 0;
            }
            return array[next];
        }

        public static int NextIndex<T>(T[] array, int i)
        {
            var next = i + 1;
            if (next >= array.Length)
            {
                next = 0;
            }
            return next;
        }

        /// <summary>
        /// Wraps from element 0 to the last element.
        /// </summary>
        public static T Prev<T>(T[] array, int i)
        {
            var prev = i - 1;
            if (prev < 0)
            {
                prev = array.Length - 1;
            }
            return array[prev];
        }

        public static int PrevIndex<T>(T[] array, int i)
        {
            var prev = i - 1;
            if (prev < 0)
            {
                prev = array.Length - 1;
            }
            return prev;
        }

        /// <summary>
        /// Builds a new reversed array and leaves the input unchanged.
        /// </summary>
        public static T[] Reverse<T>(T[] array)
        {
            var length = array.Length;
            var result = new T[length];
            for (int i = 0; i < length; i++)
            {
                result[i] = array[length - i - 1];
            }
            return result;
        }

        /// <summary>
        /// Each vertex is compared with its predecessor, and the first is compared with the last.
        /// With removeDuplicates on, a vertex equal to its predecessor under Unity's approximate
        /// Vector3 == is skipped. Kept points still record their original position i, so those
        /// indices can have gaps. If all positions are equal, the result is empty.
        /// </summary>
        public static ShapePoint[] ShapePointsFromMCVertexList(List<MCVertex> vertices, bool removeDuplicates)
        {
            _tmpShapePoints.Clear();
            for (int i = 0; i < vertices.Count; i++)
            {
                var v0 = vertices[i];
                var p0 = v0.pos;
                var p1 = i == 0 ? vertices[vertices.Count - 1].pos : vertices[i - 1].pos; // circular
                if (p0 == p1 && removeDuplicates)
                {
                    continue;
                }
                _tmpShapePoints.Add(new ShapePoint(p0.x, p0.y, ShapePointType.Normal, i, 0));
            }
            return _tmpShapePoints.ToArray();
        }

        /// <summary>
        /// Follows the same rules as ShapePointsFromMCVertexList but builds a fresh list on each
        /// call.
        /// </summary>
        public static ShapePoint[] ShapePointsFromVectorPoints(Vector3[] points, bool removeDuplicates)
        {
            var list = new List<ShapePoint>();
            for (int i = 0; i < points.Length; i++)
            {
                var p0 = points[i];
                var p1 = i == 0 ? points[points.Length - 1] : points[i - 1]; // circular
                if (p0 == p1 && removeDuplicates)
                {
                    continue;
                }
                list.Add(new ShapePoint(p0.x, p0.y, ShapePointType.Normal, i, 0));
            }
            return list.ToArray();
        }

        /// <summary>
        /// Lifts each 2D point back to 3D at the same z.
        /// </summary>
        public static Vector3[] VectorPointsFromShapePoints(ShapePoint[] points, float z = 0.0f)
        {
            var list = new Vector3[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                var p = points[i];
                list[i] = new Vector3(p.x, p.y, z);
            }
            return list;
        }
    }

    /// <summary>
    /// Meshling is a struct, but its fields are array references, so copies of one Meshling share
    /// the same arrays.
    /// </summary>
    public struct Meshling
    {
        public Vector3[] vertices;
        public int[] triangles;
        public Vector3[] normals;
        public int[] subMeshTriangles;

        public Meshling(Vector3[] someVertices, int[] someTriangles, Vector3[] someNormals, int[] someSubMeshTriangles = null)
        {
            vertices = someVertices;
            triangles = someTriangles;
            normals = someNormals;
            subMeshTriangles = someSubMeshTriangles;
        }
    }

    /// <summary>
    /// The position is fixed at construction; index can be changed and is set by Indexify.
    /// </summary>
    public class MCVertex
    {
        private Vector3 _pos;
        public int index;

        public MCVertex(Vector3 p)
        {
            this._pos = p;
        }

        public Vector3 pos
        {
            get
            {
                return this._pos;
            }
        }
    }
}
