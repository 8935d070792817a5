// Stand-in for the Shatter Toolkit's Triangulator (the implementer the game's ITriangulator
// describes; it cannot name that interface from here, as the game's assembly references this one).
// Fills one closed outline, given as index pairs, with triangles by ear clipping, so concave simple
// polygons work. Triangles wind so that (b - a) x (c - a) points along the plane normal.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Triangulator
{
    readonly IList<Vector3> points;
    readonly IList<int> edges;
    readonly Vector3 planeNormal;

    public Triangulator(IList<Vector3> points, IList<int> edges, Vector3 planeNormal)
    {
        this.points = points;
        this.edges = edges;
        this.planeNormal = planeNormal;
    }

    /// <summary>newEdges: the outline's index pairs; newTriangles: 3 point indices a triangle;
    /// newTriangleEdges: empty (not worked out).</summary>
    public void Fill(out int[] newEdges, out int[] newTriangles, out int[] newTriangleEdges)
    {
        newEdges = new int[edges.Count];
        edges.CopyTo(newEdges, 0);
        newTriangleEdges = new int[0];

        List<int> ring = Outline();
        // Plane coordinates (u, v) with u x v = normal, so counter-clockwise there is the wanted winding.
        double nx = planeNormal.x, ny = planeNormal.y, nz = planeNormal.z;
        double ax = Math.Abs(nx) < 0.9 ? 1 : 0, ay = 1 - ax;
        double ux = ny * 0 - nz * ay, uy = nz * ax - nx * 0, uz = nx * ay - ny * ax;
        double vx = ny * uz - nz * uy, vy = nz * ux - nx * uz, vz = nx * uy - ny * ux;
        var px = new Dictionary<int, double>();
        var py = new Dictionary<int, double>();
        double area = 0;
        foreach (int i in ring)
        {
            Vector3 p = points[i];
            px[i] = p.x * ux + p.y * uy + p.z * uz;
            py[i] = p.x * vx + p.y * vy + p.z * vz;
        }
        for (int k = 0; k < ring.Count; k++)
        {
            int a = ring[k], b = ring[(k + 1) % ring.Count];
            area += px[a] * py[b] - px[b] * py[a];
        }
        if (area < 0)
            ring.Reverse();

        var triangles = new List<int>();
        while (ring.Count > 3)
        {
            int ear = -1, convex = -1;
            for (int k = 0; k < ring.Count && ear < 0; k++)
            {
                int a = ring[(k + ring.Count - 1) % ring.Count], b = ring[k], c = ring[(k + 1) % ring.Count];
                if (Cross(px, py, a, b, c) <= 0)
                    continue;
                if (convex < 0)
                    convex = k;
                bool empty = true;
                foreach (int p in ring)
                {
                    if (p != a && p != b && p != c && Inside(px, py, a, b, c, p))
                    {
                        empty = false;
                        break;
                    }
                }
                if (empty)
                    ear = k;
            }
            // None found (straight or doubled points in the way): cut off a convex corner anyway.
            if (ear < 0)
                ear = Math.Max(convex, 0);
            triangles.Add(ring[(ear + ring.Count - 1) % ring.Count]);
            triangles.Add(ring[ear]);
            triangles.Add(ring[(ear + 1) % ring.Count]);
            ring.RemoveAt(ear);
        }
        if (ring.Count == 3)
            triangles.AddRange(ring);
        newTriangles = triangles.ToArray();
    }

    // Follows the pairs from the first one round the outline.
    List<int> Outline()
    {
        var next = new Dictionary<int, int>();
        for (int k = 0; k + 1 < edges.Count; k += 2)
            next[edges[k]] = edges[k + 1];
        var ring = new List<int>();
        if (edges.Count < 2)
            return ring;
        int i = edges[0];
        while (ring.Count < next.Count && !ring.Contains(i))
        {
            ring.Add(i);
            if (!next.TryGetValue(i, out i))
                break;
        }
        return ring;
    }

    static double Cross(Dictionary<int, double> x, Dictionary<int, double> y, int a, int b, int c)
    {
        return (x[b] - x[a]) * (y[c] - y[a]) - (y[b] - y[a]) * (x[c] - x[a]);
    }

    static bool Inside(Dictionary<int, double> x, Dictionary<int, double> y, int a, int b, int c, int p)
    {
        return Cross(x, y, a, b, p) >= 0 && Cross(x, y, b, c, p) >= 0 && Cross(x, y, c, a, p) >= 0;
    }
}
