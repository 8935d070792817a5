// Stand-in for the 2D slicer plug-in (Slicer2D, Vector2f, Pair2f, Slice2D): nothing is cut on
// screen, so the point and line a slice is given (Vector2f, Pair2f) keep nothing. A slice gives
// back new piece GameObjects beside the sliced object, copies of it with all its components (and
// a MeshFilter), two for a line cut and four for an explosion; the sliced object itself is left
// to its owner.
using System.Collections.Generic;
using UnityEngine;

public struct Vector2f
{
    public Vector2f(float x, float y)
    {
    }

    public Vector2f(Vector2 v) : this(v.x, v.y)
    {
    }
}

public struct Pair2f
{
    public Pair2f(Vector2f a, Vector2f b)
    {
    }
}

public class Slice2D
{
    public List<GameObject> gameObjects = new List<GameObject>();
}

public class Slicer2D : MonoBehaviour
{
    public Slice2D LinearSlice(Pair2f slice)
    {
        return MakePieces(2);
    }

    public Slice2D ExplodingSlice(Vector2f point)
    {
        return MakePieces(4);
    }

    Slice2D MakePieces(int count)
    {
        var result = new Slice2D();
        for (int i = 0; i < count; i++)
        {
            var piece = Instantiate(gameObject, transform.parent);
            piece.name = name + " (piece " + i + ")";
            piece.transform.position = transform.position;
            piece.transform.rotation = transform.rotation;
            piece.GetOrAddComponent<MeshFilter>();
            result.gameObjects.Add(piece);
        }
        return result;
    }
}
