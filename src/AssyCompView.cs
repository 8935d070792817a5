/*
 * Caches a mesh's bounds size and center and turns them into a pivot fraction per axis, falling
 * back to 0.5 on any axis of zero size.
 */
using UnityEngine;

public class AssyCompView {
    public Vector3 Center;
    public Vector3 Pivot;
    public Vector3 Size;
    public void Init(MeshFilter meshFilter)
    {
        Size = meshFilter.mesh.bounds.size;
        Center = meshFilter.mesh.bounds.center;
        // For example, size.x 2 and center.x 0.5 give (1 - 0.5) / 2 = 0.25.
        Pivot = new Vector3(Size.x > 0f ? (Size.x * 0.5f - Center.x) / Size.x : 0.5f, Size.y > 0f ? (Size.y * 0.5f - Center.y) / Size.y : 0.5f, Size.z > 0f ? (Size.z * 0.5f - Center.z) / Size.z : 0.5f);
    }
}
