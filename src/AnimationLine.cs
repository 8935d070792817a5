/*
 * Draws a polyline as a white LineRenderer plus an optional red one that shares the same points.
 * Both are created as children of a given parent with a zeroed local transform. The constructor
 * clones the supplied materials, builds the child objects and ends hidden. Show copies one set of
 * points into each renderer and activates it, Hide deactivates them, and IsActive reports which of
 * the two was called last.
 */
using UnityEngine;
using iSlash;

public class AnimationLine
{
    /// <summary>
    /// Stays null when the constructor gets no red material, and that null is what decides whether
    /// a red line is built and driven at all.
    /// </summary>
    public Material RedMaterial;
    public Material WhiteMaterial;
    private GameObject _redLine;
    private GameObject _whiteLine;
    private bool _isActive = false;

    public AnimationLine(Material white, float whiteWidth,Material red ,float redWidth, GameObject parent, bool isBind = true, bool isLoop = true)
    {
        // The material is instantiated so the renderQueue changes below touch only this line's
        // copy and not the shared asset.
        WhiteMaterial = GameObject.Instantiate(white);
        if (!isBind)
        {
            // Unbound lines get explicit render queues, and the red one set below is one higher,
            // so Unity draws it after the white line.
            WhiteMaterial.renderQueue = 3003;
        }
         
        // Red is optional; without it RedMaterial stays null and every later red step is skipped.
        if (red)
        {
            RedMaterial = GameObject.Instantiate(red);
        }
        if (!isBind && RedMaterial)
        {
            RedMaterial.renderQueue = 3004;
        }

        _whiteLine = new GameObject("whitLine");
        var lineComponent = _whiteLine.AddComponent<LineRenderer>();
        // Positions are local to the parent, which is why the transform is reset to identity
        // below; otherwise the points would be offset by any leftover position, rotation or scale.
        lineComponent.useWorldSpace = false;
        lineComponent.endWidth = lineComponent.startWidth = whiteWidth;
        lineComponent.material = WhiteMaterial;
        lineComponent.receiveShadows = false;
        lineComponent.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        lineComponent.loop = isLoop;
        _whiteLine.transform.parent = parent.transform;
        _whiteLine.transform.localPosition = Vector3.zero;
        _whiteLine.transform.localEulerAngles = Vector3.zero;
        _whiteLine.transform.localScale = Vector3.one;


        if (RedMaterial)
        {
            _redLine = new GameObject("redLine");
            var redLineComponent = _redLine.AddComponent<LineRenderer>();
            redLineComponent.material = RedMaterial;
            redLineComponent.useWorldSpace = false;
            redLineComponent.receiveShadows = false;
            redLineComponent.endWidth = redLineComponent.startWidth = redWidth;
            redLineComponent.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            redLineComponent.loop = isLoop;
            _redLine.transform.parent = parent.transform;
            _redLine.transform.localPosition = Vector3.zero;
            _redLine.transform.localEulerAngles = Vector3.zero;
            _redLine.transform.localScale = Vector3.one;
        }

        // Start hidden; nothing draws until Show supplies points.
        Hide();
    }

    public void SetParent(Transform parent)
    {
    }

    public void Init(Vector3[] vectorlines)
    {

    }

    public void Show(ShapePoint[] shapePoint)
    {
        // Each shape point becomes one vertex at depth ZCollection.EffectZ. For example, three
        // points give a three-vertex line, which closes into a triangle when the line loops.
        Vector3[] vectorLines = new Vector3[shapePoint.Length];
        for (int i = 0; i < shapePoint.Length; i++)
        {
            vectorLines[i] = new Vector3(shapePoint[i % shapePoint.Length].x, shapePoint[i % shapePoint.Length].y, ZCollection.EffectZ);
        }
        Show(vectorLines);
    }

    bool IsReflexAngle(Vector3 v1, Vector3 v2, Vector3 v3)
    {
        // Vector3.Angle gives 0 to 180 degrees between the edges from v2 to v3 and from v2 to v1,
        // and only angles under 90 return true. A square corner, at exactly 90, returns false.
        float angle = Vector3.Angle((v3 - v2), (v1 - v2));
        return angle < 90;
    }

    public void Show(Vector3[] points)
    {
        _isActive = true;
        _whiteLine.SetActive(true);
        var lineRenderer = _whiteLine.GetComponent<LineRenderer>();
        // positionCount is set before SetPositions so the renderer holds exactly points.Length
        // vertices. An empty array leaves the renderer active but drawing nothing.
        lineRenderer.positionCount = points.Length;
        lineRenderer.SetPositions(points);

        if (_redLine)
        {
            _redLine.SetActive(true);
            LineRenderer redLineRender = _redLine.GetComponent<LineRenderer>();
            redLineRender.positionCount = points.Length;
            redLineRender.SetPositions(points);
        }
    }

    public void Hide()
    {
        _isActive = false;
        _whiteLine.SetActive(false);
        if (_redLine)
        {
            _redLine.SetActive(false);
        }
    }

    public bool IsActive()
    {
        return _isActive;
    }
}
