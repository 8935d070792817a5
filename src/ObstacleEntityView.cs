/*
 * Renders an obstacle entity as a mesh and keeps it in step with the entity. Link registers this
 * view for six entity change events, builds mesh settings from the entity and calls Init. Init
 * picks a material by the bind flag, builds the shape and assembly components and places the
 * transform. Rotation changes recompute the world shape points and the transform. Cut info
 * replaces the origin points with the remaining piece and asks the mesh creator to cut the mesh.
 * Destroy and teardown both remove every listener, unlink the object and destroy it.
 */
using Entitas;
using Entitas.Unity;
using iSlash;
using UnityEngine;
using BralaVik;
using static BralaVik.GameBattleResource;

public class ObstacleEntityView : MonoBehaviour, IView, IGameDestroyedListener, IGameTeardownListener,
    IGamePositionListener, IRotateListener, IGameEffectStatusListener, ICutInfoListener
{
    public GameObject AchorObject;
    public GameObject Shape;
    public ShapeCompView ShapeComponent;
    public AssyCompView AssyComponent;
    private float _angle;
    private Vector3 _position;
    private Quaternion _rotation = Quaternion.identity;
    private AnimationLine _line;
    /// <summary>
    /// Defaults to true and is cleared only when the obstacle info says the obstacle is not bound;
    /// it selects the mesh material and is passed to the outline line.
    /// </summary>
    private bool _isBind = true;


    public void Link(IEntity entity, IContext context)
    {
        gameObject.Link(entity, context);
        var gameEntity = (GameEntity) entity;
        gameEntity.AddGamePositionListener(this);
        gameEntity.AddGameDestroyedListener(this);
        gameEntity.AddRotateListener(this);
        gameEntity.AddGameTeardownListener(this);
        gameEntity.AddGameEffectStatusListener(this);
        gameEntity.AddCutInfoListener(this);
        var settings = new MeshCreatorSettings(gameEntity.settings.UpperHeight,
            gameEntity.settings.UpperInset,
            gameEntity.settings.BevelHeight,
            gameEntity.settings.BevelInset,
            gameEntity.settings.BaseHeight,
            gameEntity.settings.CornerBevel);
        if (gameEntity.hasObstacleInfo)
        {
            if (!gameEntity.obstacleInfo.Info.Bind)
            {
                _isBind = false;
            }
        }
        // The array is cloned, so replacing elements in the view's copy leaves the entity's array
        // unchanged.
        Init((ShapePoint[]) gameEntity.mainShape.OriginVetices.Clone(), gameEntity.position.Position,
            gameEntity.rotate.Value, settings);
    }

    private void Init(ShapePoint[] points, Vector2 position, float angle, MeshCreatorSettings settings)
    {
        Material[] materials = null;
        Material material = null;
        if (_isBind)
        {
            material = (Material)  BattleResource.GetAsset("M_Iron");
        }
        else
        {
            material = (Material)BattleResource.GetAsset("M_OutIron");
        }
        materials = new[] {material, material, material};
        InitShape(points, materials, settings);

        var quternion = Quaternion.AngleAxis(angle, Vector3.forward);
        gameObject.transform.localPosition = new Vector3(position.x, position.y, ZCollection.ObstcaleZ);
        gameObject.transform.localRotation = quternion;
        _position = gameObject.transform.localPosition;
        _rotation = quternion;
        // This first pass uses _angle at its default 0. The next call compares against the stored
        // x, y and angle, so it recomputes points and transform only when the angle is non-zero,
        // e.g. 30.
        UpdateShapPoint();
        UpdateShapePointsByPositionAndAngle(position, angle);
    }

    public void Init(Vector3[] points, Vector2 position, float angle, MeshCreatorSettings settings, GameObject parent)
    {
        var num = points.Length;
        var shapePoints = new ShapePoint[num];
        for (var i = 0; i < num; i++)
        {
            shapePoints[i] = new ShapePoint(points[i].x, points[i].y, ShapePointType.Normal, i);
        }

        Material[] materials = null;
        var m1 = (Material)BattleResource.GetAsset("M_Iron");
        var m2 = (Material)BattleResource.GetAsset("M_Iron");
        var m3 = (Material)BattleResource.GetAsset("M_Iron");
        materials = new[] {m1, m2, m3};
        InitShape(shapePoints, materials, settings);
        // The view becomes a sibling of parent by taking the parent's own parent.
        gameObject.transform.parent = parent.transform.parent;
        UpdateShapePointsByPositionAndAngle(position, angle);
        // Storing zero means a later update with any non-zero x or y, or a different angle,
        // recomputes.
        _position = Vector3.zero;
    }

    public void InitShape(ShapePoint[] points, Material[] materials, MeshCreatorSettings meshSettings,
        MeshCreator mainMeshCreator = null)
    {
        ShapeComponent = new ShapeCompView();
        ShapeComponent.Init(gameObject, Shape, points, materials, meshSettings);
        AssyComponent = new AssyCompView();
        AssyComponent.Init(ShapeComponent.MeshFilter);
    }


    private void UpdateShapPoint()
    {
        // World points are origin points rotated by _angle and shifted by the stored x and y, e.g.
        // origin (1,0) at angle 0 and position (2,3) gives (3,3).
        for (var i = 0; i < ShapeComponent.OriginPoints.Length; i++)
        {
            ShapeComponent.ShapePoints[i] = ShapePoint.Rotate(ShapeComponent.OriginPoints[i],
                                                _angle) + (Vector2)_position;
        }
    }

    public void UpdateShapePointsByPositionAndAngle(Vector3 position, float angle)
    {
        // Exact float comparison of x, y and angle skips all work when nothing changed; z is
        // ignored.
        if (_position.x != position.x || _position.y != position.y || _angle != angle)
        {
            _position = position;
            _angle = angle;
            _rotation = Quaternion.Euler(0, 0, _angle);
            UpdateShapPoint();
            UpdateTransform();
        }
    }

    private void UpdateTransform()
    {
        gameObject.transform.localPosition = new Vector3(_position.x, _position.y, ZCollection.ObstcaleZ);
        gameObject.transform.localRotation = _rotation;
        if (AchorObject != null)
        {
            // The anchor is counter-rotated by the obstacle's angle, so its rotations cancel under
            // the rotating parent.
            AchorObject.transform.localRotation = Quaternion.Euler(0, 0, -_angle);
        }    
    }

    protected void Destroyed()
    {
        Object.Destroy(gameObject);
    }

    public void OnDestroyed(GameEntity entity, DestroyType type)
    {
        UnRegister(entity);
        Destroyed();
    }

    public void OnTeardown(GameEntity entity)
    {
        UnRegister(entity);
        Destroyed();
    }

    private void UnRegister(GameEntity entity)
    {
        entity.RemoveGamePositionListener(this);
        entity.RemoveGameDestroyedListener(this);
        entity.RemoveRotateListener(this);
        entity.RemoveGameTeardownListener(this);
        entity.RemoveGameEffectStatusListener(this);
        entity.RemoveCutInfoListener(this);
        gameObject.Unlink();
    }

    public void OnPosition(GameEntity entity, Vector2 Position)
    {
    }

    public void OnRotate(GameEntity entity, float Value)
    {
        // A rotation update reuses the entity's current position component.
        UpdateShapePointsByPositionAndAngle(entity.position.Position,  Value);
    }

    public void OnEffectStatus(GameEntity entity, bool Status)
    {
        // The outline line is created on the first status change and reused after that. Obstacles
        // on a rotating path use a factor of 0.18 instead of 0.2.
        if (_line == null)
        {
            float scale = 1;
            if (entity.hasPathInfo && entity.pathInfo.Type != RotateType.RotateNone)
            {
                scale = .9f;    
            }
            var redMaterial = (Material)BattleResource.GetAsset("M_RedLine");
            var whiteMaterial = (Material)BattleResource.GetAsset("M_WhiteLine");
            _line = new AnimationLine(whiteMaterial,   scale * 0.2f,
                redMaterial, scale * 0.2f, gameObject, _isBind, true);
        }

        if (Status)
        {
            // The line is drawn from the origin points, not the rotated world points.
            _line.Show(ShapeComponent.OriginPoints);
        }
        else
        {
            _line.Hide();
        }
    }

    public void OnCutInfo(GameEntity entity, ShapePoint[] shapePoints1, ShapePoint[] shapePoints2, Vector2 point1,
                          Vector2 point2, bool usingFirstShape, bool firstShapeIsToTheRightOfCut,  float cutInverval)
    {
        ShapeComponent.ShapePoints = new ShapePoint[shapePoints1.Length];
        CutMainShape(shapePoints1, shapePoints2, point1, point2, usingFirstShape,
            firstShapeIsToTheRightOfCut);
    }

    private void CutMainShape(ShapePoint[] remaingShapePoints, ShapePoint[] removedShapePoints, Vector2 p1,
                              Vector2 p2, bool usingFirstShape, bool firstShapeIsToTheRightOfCut, MeshCreator mainMeshCreator = null)
    {
        // The vertices keep the remaining piece's x and y at z 0, and its cut flags stay in the
        // same order for the mesh cut.
        var num = remaingShapePoints.Length;
        var vertices = new Vector3[num];
        var cutFlags = new int[num];
        for (int i = 0; i < num; i++)
        {
            vertices[i] = new Vector3(remaingShapePoints[i].x, remaingShapePoints[i].y, 0);
            cutFlags[i] = remaingShapePoints[i].cut;
        }

        // Origin and world points become separate clones of the remaining piece. The world points
        // are then recomputed with the current angle and position before the mesh is cut.
        ShapeComponent.OriginPoints = (ShapePoint[]) remaingShapePoints.Clone();
        ShapeComponent.ShapePoints = (ShapePoint[]) remaingShapePoints.Clone();
        UpdateShapPoint();
        ShapeComponent.MeshCreator.Cut(vertices, removedShapePoints, cutFlags, p1, p2, usingFirstShape,
            firstShapeIsToTheRightOfCut);
    }
}
