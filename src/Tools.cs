/*
 * Point-in-triangle test by edge-side signs. The first overload derives the normal from the corner
 * order and passes it to the second, which also takes a normal supplied by the caller.
 */
using UnityEngine;

public static class Tools
{ 
    public static bool IsPointInsideTriangle(ref Vector3 point, ref Vector3 triangle0, ref Vector3 triangle1, ref Vector3 triangle2)
    {
        // compute triangle normal
        var triangleNormal = Vector3.Cross(triangle1 - triangle0, triangle2 - triangle0);
        
        return IsPointInsideTriangle(ref point, ref triangle0, ref triangle1, ref triangle2, ref triangleNormal);
    }
 
    /// <summary>
    /// The point is inside when the cross product of each corner pair, seen from the point, faces
    /// the same way as the normal. A zero dot counts as inside, so points on the edges and corners
    /// are accepted. Triangles with zero area return false.
    /// </summary>
    public static bool IsPointInsideTriangle(ref Vector3 point, ref Vector3 triangle0, ref Vector3 triangle1, ref Vector3 triangle2, ref Vector3 triangleNormal)
    {
        // check if triangle is degenerate (i.e. it's an edge)
        if (Vector3.Cross(triangle1 - triangle0, triangle2 - triangle0) == Vector3.zero)
            return false;
        
        // vectors from p to each vertex
        var edge0 = triangle0 - point;
        var edge1 = triangle1 - point;
        var edge2 = triangle2 - point;
        
        // get cross product of vectors
        // p1p2 x p1p0
        var cross01 = Vector3.Cross(edge0, edge1);
        // p2p3 x p2p0
        var cross12 = Vector3.Cross(edge1, edge2);
        // p3p1 x p3p0
        var cross20 = Vector3.Cross(edge2, edge0);
        
        // calculate dot products between cross products and triangle normal
        var dot01 = Vector3.Dot(cross01, triangleNormal);
        var dot12 = Vector3.Dot(cross12, triangleNormal);
        var dot20 = Vector3.Dot(cross20, triangleNormal);
        
        // if dot products are all positive point p is inside the triangle
        return dot01 >= 0.0f && dot12 >= 0.0f && dot20 >= 0.0f;
    }
}
