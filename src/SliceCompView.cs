/*
 * Breaks a GameObject that carries a Slicer2D into physics pieces, either along a line between two
 * points or by an exploding slice around its own position. Both paths first strip the dart view,
 * auto-rotation and trail from the source and then from each piece. Each piece then gets a dynamic
 * Rigidbody2D, a push to the right and a DestroyAfterTime of three seconds.
 */
using UnityEngine;

public class SliceCompView {

    private GameObject parent;

    public void Slice(Vector2 firstPoint, Vector2 secondPoint, GameObject parent)
    {
        var slicer = parent.GetComponent<Slicer2D>();

        // Objects without a Slicer2D are left untouched.
        if (slicer == null)
        {
            return;
        }

        // Object.Destroy only takes effect at the end of the frame, and the pieces are stripped of
        // the same components again below.
        Object.Destroy(slicer.GetComponent<DartView>());
        Object.Destroy(slicer.GetComponent<NodeAutoRotate>());
        Object.Destroy(slicer.GetComponentInChildren<PigeonCoopToolkit.Effects.Trails.SmoothTrail>());

        var parentCenter = new Vector2f(parent.transform.position.x, parent.transform.position.y);
        var slice = slicer.LinearSlice(new Pair2f(new Vector2f(firstPoint), new Vector2f(secondPoint)));
        var gos = slice.gameObjects;
        foreach (var g in gos)
        {
            // Removing DartView from the pieces keeps them from acting as the dart's view.
            Object.Destroy(g.GetComponent<DartView>());
            Object.Destroy(g.GetComponent<NodeAutoRotate>());
            Object.Destroy(g.GetComponentInChildren<PigeonCoopToolkit.Effects.Trails.SmoothTrail>());
        }

        foreach (GameObject g in gos)
        {
            var rb = g.GetComponent<Rigidbody2D>();
            if (rb == null)
            {
                 rb = g.AddComponent<Rigidbody2D>();
            }
            if (rb)
            {
                // Non-kinematic with gravity 1, so the pieces fall under physics.
                rb.isKinematic = false;
                rb.gravityScale = 1f;
                // The force is applied at the centre of the piece's mesh bounds in world space,
                // which requires a MeshFilter on every piece.
                var center = g.transform.TransformPoint(g.GetComponent<MeshFilter>().mesh.bounds.center);
                var forcePosition = new Vector2(center.x, center.y);
                // Line cuts push each piece 5 units to the right, while the exploding slice below
                // pushes 115.
                rb.AddForceAtPosition(new Vector2(5f, 0f), forcePosition);
            }
            // Every piece removes itself 3 s after the cut.
            g.AddComponent<DestroyAfterTime>().lifetime = 3f;
        }
    }

    public void Slice(GameObject parent)
    {

        var slicer = parent.GetComponent<Slicer2D>();

        if (slicer == null)
        {
            return;
        }

        Object.Destroy(slicer.GetComponent<DartView>());
        Object.Destroy(slicer.GetComponent<NodeAutoRotate>());
        Object.Destroy(slicer.GetComponentInChildren<PigeonCoopToolkit.Effects.Trails.SmoothTrail>());

        var parentCenter = new Vector2f(parent.transform.position.x, parent.transform.position.y);
        // The explosion is centred on the object's world x and y.
        var slice = slicer.ExplodingSlice(parentCenter);
        var gos = slice.gameObjects;

        foreach (GameObject g in gos)
        {
            Object.Destroy(g.GetComponent<DartView>());
            Object.Destroy(g.GetComponent<NodeAutoRotate>());
            Object.Destroy(g.GetComponentInChildren<PigeonCoopToolkit.Effects.Trails.SmoothTrail>());
            var rb = g.GetComponent<Rigidbody2D>();
            if (rb == null)
            {
                rb = g.AddComponent<Rigidbody2D>();
            }
            if (rb)
            {
                rb.isKinematic = false;
                rb.gravityScale = 1f;
                var center = g.transform.TransformPoint(g.GetComponent<MeshFilter>().mesh.bounds.center);
                var forcePosition = new Vector2(center.x, center.y);
                // A push much larger than the line cut's, applied at each piece's centre.
                rb.AddForceAtPosition(new Vector2(115f, 0f), forcePosition);
            }
            g.AddComponent<DestroyAfterTime>().lifetime = 3f;
        }
    }
}
