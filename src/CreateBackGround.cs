/*
 * Makes sure the orthographic camera shows at least 11 world units across. It then builds a
 * two-triangle quad, 100 units wide and as tall as the camera view, shaded by vertex colors from
 * topColor at the top edge to bottomColor at the bottom. The first build creates a "Gradient
 * Plane" object with the M_Background material, and later calls only swap its mesh. Start runs
 * InitCamera first so the quad height uses the final orthographicSize.
 */
using static BralaVik.GameBattleResource;
using UnityEngine;

public class CreateBackGround : MonoBehaviour
{
    private Camera _camera;
    private MeshFilter meshFilter;
    public Color topColor = Color.blue;
    public Color bottomColor = Color.white;

    private void Start()
    {
        _camera = GetComponent<Camera>();
        InitCamera();
        CreateBackGroundMesh();
    }
    
    private void InitCamera()
    {
        var size = 11f;
        var originSize = _camera.orthographicSize;

        // Example: orthographicSize 5 on a 1080x1920 screen gives aspect 0.5625 and width 5.625,
        // which is under 11, so the size becomes 11 / 1.125 ≈ 9.78; wider screens keep their size.
        var aspect = Screen.width * 1.0f / Screen.height;
        var width = originSize * 2 * aspect;
        if (width < size)
        {
            originSize = size / (2 * aspect);
            _camera.orthographicSize = originSize;
        }
    }

    public void CreateBackGroundMesh()
    {
        var mesh = new Mesh();
        var vertices = new[]
        {
            new Vector3(-50, _camera.orthographicSize, 1),
            new Vector3(50, _camera.orthographicSize, 1),
            new Vector3(-50, -_camera.orthographicSize, 1),
            new Vector3(50, -_camera.orthographicSize, 1),
        };
        mesh.vertices = vertices;
        var triangles = new[]
        {
            0, 1, 2,
            1, 3, 2,
        };
        mesh.triangles = triangles;
        var colors = new[]
        {
            topColor,
            topColor,
            bottomColor,
            bottomColor,
        };
        mesh.colors = colors;

        if (meshFilter == null)
        {
            var material = (Material) BattleResource.GetAsset("M_Background");
            var gameObject = new GameObject("Gradient Plane",
                typeof(MeshFilter),
                typeof(MeshRenderer));

            meshFilter = (MeshFilter) gameObject.GetComponent(typeof(MeshFilter));
            meshFilter.mesh = mesh;
            var renderer = gameObject.GetComponent<Renderer>();
            renderer.material = material;
            gameObject.transform.SetParent(this.gameObject.transform.parent);
        }
        else
        {
            meshFilter.mesh = mesh;
        }
    }
}
