/*
 * Gathers vertices, normals, UVs and triangle indices in lists, then turns them into a Unity Mesh.
 * Callers fill the lists through the returned live references, add triangles by vertex position,
 * call CreateMesh, and call Clear before reusing the builder.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshBuilder  {

    private List<int> m_Indices = new List<int>();

    private List<Vector3> m_Normals = new List<Vector3>();

    private List<Vector2> m_UVs = new List<Vector2>();

    private List<Vector3> m_Vertices = new List<Vector3>();
    
    public MeshBuilder()
    {
    }
    
    /// <summary>
    /// The indices refer to positions in Vertices and are not checked here.
    /// </summary>
    public void AddTriangle(int index0, int index1, int index2)
    {
        m_Indices.Add(index0);
        m_Indices.Add(index1);
        m_Indices.Add(index2);
    }
    
    public void Clear()
    {
        m_Vertices.Clear();
        m_Normals.Clear();
        m_UVs.Clear();
        m_Indices.Clear();
    }
    
    /// <summary>
    /// Combine this MeshBuilder result into one mesh
    /// </summary>
    /// <returns>combined mesh</returns>
    public Mesh CreateMesh()
    {
        Mesh result = new Mesh
        {
            vertices = m_Vertices.ToArray(),
            triangles = m_Indices.ToArray()
        };
        // Normals and UVs are applied only when their count equals the vertex count; otherwise the
        // mesh gets none.
        if (m_Normals.Count == m_Vertices.Count)
        {
            result.normals = m_Normals.ToArray();
        }
        if (m_UVs.Count == m_Vertices.Count)
        {
            result.uv = m_UVs.ToArray();
        }
        // Bounds are recomputed so they match the vertices assigned above.
        result.RecalculateBounds();
        return result;
    }
    
    public List<Vector3> Normals
    {
        get
        {
            return m_Normals;
        }
    }
    
    public List<Vector2> UVs
    {
        get
        {
            return m_UVs;
        }
    }
    
    public List<Vector3> Vertices
    {
        get
        {
            return m_Vertices;
        }
    }
}
