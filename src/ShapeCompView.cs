/*
 * Sets up a shape's GameObject for display. It keeps the points along with a separate copy of the
 * originals, assigns the materials and mesh settings, and has the shape's MeshCreator build the
 * mesh. When a main MeshCreator is given it is passed to Create instead of the points. Otherwise
 * the mesh is built from the points and given a random texture offset between the creator's
 * minimum and maximum.
 */
using UnityEngine;
using iSlash;

public class ShapeCompView {

    public MeshCreator MeshCreator;
    public MeshFilter MeshFilter;
    public MeshRenderer MeshRenderer;
    public GameObject Shape;
    public Material[] ShapeMaterials;
    public ShapePoint[] ShapePoints;
    public ShapePoint[] OriginPoints;

    public void Init(GameObject parent, GameObject shape, ShapePoint[] points, Material[] materials, MeshCreatorSettings meshSettings, MeshCreator mainMeshCreator = null)
    {
        Shape = shape;
        ShapeMaterials = materials;
        ShapePoints = points;
        // Clone gives OriginPoints its own array, so replacing entries in ShapePoints later leaves
        // the originals in place.
        OriginPoints = (ShapePoint[])points.Clone();

        MeshFilter = Shape.GetComponent<MeshFilter>();
        MeshRenderer = Shape.GetComponent<MeshRenderer>();
        MeshRenderer.sharedMaterials = ShapeMaterials;

        this.MeshCreator = Shape.GetComponent<MeshCreator>();
        this.MeshCreator.settings = meshSettings;

        if (mainMeshCreator != null)
        {
            this.MeshCreator.Create(mainMeshCreator);
        }
        else
        {
            int pointCount = points.Length;
            var triangleBuildPoints = new Vector3[pointCount];
            for (var j = 0; j < pointCount; j++)
            {
                // Points are flattened onto z = 0 for triangulation.
                triangleBuildPoints[j] = new Vector3(points[j].x, points[j].y, 0f);
            }
            this.MeshCreator.Create(triangleBuildPoints);

            var originPos = this.MeshCreator.minTextureOffset;
            var extraOffset = this.MeshCreator.maxTextureOffset - originPos;
            // A uniform pick between the two offsets. With min (0,0), max (1,2) and a random 0.5,
            // the result is (0.5,1).
            var initPosition = originPos + extraOffset * Random.Range(0f, 1f);

            this.MeshCreator.InitMainShapeExtraTextureOffset(initPosition);
        }
    }
   
}
