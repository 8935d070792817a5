/*
 * Builds the 3D mesh view for a cuttable shape entity and reacts to cuts. Link places the object
 * and colours three materials. It builds the mesh from a copy of the entity's vertices, registers
 * the destroyed, teardown and cut listeners, and reports the starting area to the UI. On each cut,
 * OnCutInfo trims the main mesh to the remaining points, works out a push-away offset, spawns a
 * separate animated object for the removed piece, and plays a sound. Both destroy and teardown
 * unregister all three listeners before destroying the GameObject.
 */
using UnityEngine;
using Entitas;
using Entitas.Unity;
using iSlash;
using UnityEngine.Rendering;
using BralaVik;
using DG.Tweening;

public class GameEntityView : MonoBehaviour, IView, ICutInfoListener, IGameDestroyedListener, IGameTeardownListener
{
    #region member
    //形状:分割形状
    public ShapeCompView ShapeComponent;
    public GameObject Shape;
    Color Color;
    public GlowShape GlowEffect;
    public float RemovePower = 3.5f;
    public float BasePower = 1f;
    public float moveTIme = 0.6f;
    #endregion

    #region life

    public virtual void Link(IEntity entity, IContext context)
    {
        this.gameObject.Link(entity, context);
        GameEntity newEntity = (GameEntity)entity;

        //实体形状
        Vector2 startPosition = newEntity.position.Position;
        // The two-argument Vector3 constructor sets z to 0, so the shape starts on the zero plane.
        transform.position = new Vector3(startPosition.x, startPosition.y);

        Color = newEntity.color.Color;
        //创建View层需要的物体
        ShapeComponent = new ShapeCompView();
        // Clone copies the array, so replacing its elements later does not change the entity's
        // OriginVetices array.
        ShapePoint[] shapePointArr = (ShapePoint[])newEntity.mainShape.OriginVetices.Clone();
        InitShape(shapePointArr, newEntity.settings);
        //添加监听
        newEntity.AddGameDestroyedListener(this);
        newEntity.AddGameTeardownListener(this);
        newEntity.AddCutInfoListener(this);
        //通知UI面积信息
        float area = SlashMath.PolyArea(shapePointArr);
        // The starting area is passed as both current and total, so the UI begins at the full
        // area.
        GameEntry.Event.Fire(this, new GameInfoToUIEvent(area, area));
     
    }
    void InitShape(ShapePoint[] pointArray, SettingsComponent settings)
    {
        //Material边缘材质
        Material[] mArr = new Material[3];
        Material mainM = (Material)(GameBattleResource.BattleResource.GetAsset("M_Shape"));
        mainM.color = Color;
        Material mainIn = (Material)(GameBattleResource.BattleResource.GetAsset("M_ShapeInside"));
        // Slots 0 and 2 each get their own instance of the coloured main material. Slot 1 uses the
        // inside material exactly as the resource lookup returned it.
        Material leftM = GameObject.Instantiate(mainM);
        mArr[0] = GameObject.Instantiate(mainM);
        mArr[1] = mainIn;
        mArr[2] = leftM;
        GlowEffect.GlowColor = Color;
        //创建网格
        MeshCreatorSettings meshSettings = new MeshCreatorSettings(settings.UpperHeight, settings.UpperInset, settings.BevelHeight,
             settings.BevelInset, settings.BaseHeight, settings.CornerBevel);
        ShapeComponent.Init(this.gameObject, Shape, pointArray, mArr, meshSettings);
        // Turns shadow casting off on the generated mesh renderer.
        ShapeComponent.MeshRenderer.shadowCastingMode = ShadowCastingMode.Off;
    }

    public virtual void OnDestroyed(GameEntity entity, DestroyType type)
    {
        // The cut listener is removed as well, so a cut that arrives after destruction does not
        // reach a view that is being destroyed.
        entity.RemoveGameDestroyedListener(this);
        entity.RemoveCutInfoListener(this);
        entity.RemoveGameTeardownListener(this);
        Destroyed();
    }
    protected void Destroyed()
    {
        this.gameObject.Unlink();
        Destroy(this.gameObject);
    }
    public void OnTeardown(GameEntity entity)
    {
        entity.RemoveGameDestroyedListener(this);
        entity.RemoveCutInfoListener(this);
        entity.RemoveGameTeardownListener(this);
        Destroyed();
    }
    #endregion


    /// <summary>
    /// 当实体对象被切割时,会通知监听者
    /// </summary>
    public void OnCutInfo(GameEntity entity, ShapePoint[] shapePoints1, ShapePoint[] shapePoints2, Vector2 point1, Vector2 point2,
        bool usingFirstShape, bool firstShapeIsToTheRightOfCut, float cutInverval)
    {
        //主形状减去切开的部分
        CutMainShape(shapePoints1, shapePoints2, point1, point2, usingFirstShape, firstShapeIsToTheRightOfCut);

        //创建新的物体来表示切开的部分
        Vector2 positionOffset;
        // isOut is true when both flags are true or both are false. In that case the push
        // direction is flipped to the other side of the cut line.
        RemovedShapeForce(point1, point2, usingFirstShape == firstShapeIsToTheRightOfCut, cutInverval, out positionOffset);
        CreateRemoveShape(shapePoints2, positionOffset);

        Services.Singleton.SoundService.PlaySound("Effect_Battle_SliceSucess",false);

    }

    //减去切开的部位
    void CutMainShape(ShapePoint[] remaingShapePoints, ShapePoint[] removedShapePoints, Vector2 p1, Vector2 p2,
        bool usingFirstShape, bool firstShapeIsToTheRightOfCut, MeshCreator mainMeshCreator = null)
    {
        int iPointCountMain = remaingShapePoints.Length;
        Vector3[] arrPointMain = new Vector3[iPointCountMain];
        // Each remaining point gets a z of 0 and keeps its own cut flag, so the mesh creator can
        // tell which edges came from cuts.
        int[] cutFlags = new int[iPointCountMain];
        for (int i = 0; i < iPointCountMain; ++i)
        {
            arrPointMain[i] = new Vector3(remaingShapePoints[i].x, remaingShapePoints[i].y, 0);
            cutFlags[i] = remaingShapePoints[i].cut;
        }

        // ShapePoints is set to the remaining outline before the mesh is re-cut, so the mesh and
        // the stored outline match.
        this.ShapeComponent.ShapePoints = remaingShapePoints;
        this.ShapeComponent.MeshCreator.Cut(arrPointMain, removedShapePoints, cutFlags, p1, p2, usingFirstShape, firstShapeIsToTheRightOfCut);
    }

    //创建切开的部位
    GameObject CreateRemoveShape(ShapePoint[] createPoints, Vector3 offset)
    {
        GameObject emptyGameObject = (GameObject)(GameBattleResource.BattleResource.GetAsset("P_RemoveShape"));
        GameObject removeShape = Instantiate(emptyGameObject);
        removeShape.name = "Shape_Removed_";

        RemoveEntityView removeView = removeShape.GetComponent<RemoveEntityView>();
        // The removed piece reuses the main shape's materials, mesh settings, mesh creator and
        // colour, so it looks the same as the part that was cut off.
        removeView.Init(createPoints, this.gameObject, ShapeComponent.ShapeMaterials, ShapeComponent.MeshCreator.settings,
            ShapeComponent.MeshCreator, Color);
        // Animates the removed piece along the offset over moveTIme seconds, which defaults to
        // 0.6.
        removeView.AddAnimation(offset, moveTIme);
        return removeShape;
    }

    //移开切开的部位
    void RemovedShapeForce(Vector2 point1, Vector2 point2, bool isOut, float cutInverval, out Vector2 positionOffset)
    {
        Vector2 direction = point1 - point2;
        if (isOut)
            direction *= -1.0f;
        direction.Normalize();
        // Turns the normalized cut direction 90 degrees counterclockwise, so the piece moves
        // sideways away from the cut line. A zero-length cut stays zero after Normalize, which
        // gives a zero offset.
        Vector2 distance = new Vector2(-direction.y, direction.x);
        if (cutInverval > 1f)
        {
            cutInverval = 1f;
        }
        // Push strength is BasePower + RemovePower × (1 − interval). Only values above 1 are
        // clamped. With the defaults, interval 0.5 gives 1 + 3.5 × 0.5 = 2.75, an interval of 1 or
        // more gives 1, and 0 gives 4.5.
        positionOffset = distance * (BasePower + RemovePower*(1f-cutInverval));
    }

}
