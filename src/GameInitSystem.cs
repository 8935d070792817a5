/*
 * Builds the starting state of a level once at startup. It registers the controller, creates the
 * trail render entity and a gameInfo entity in the initial battle state, and seeds the slash and
 * intersection singletons. It then reads the level data and spawns obstacles, electric pod pairs,
 * the central sliceable shape, edge strips for its iron and fire vertices, and any darts. Services
 * are pulled from the Services singleton in the constructor, so they must exist before this system
 * is built. The entities this file creates directly all receive an Asset name, which
 * LoadAssetSystem reacts to.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using BralaVik;
using static BralaVik.GameBattleXmlData;
using UnityEngine;
using iSlash;

public class GameInitSystem : IInitializeSystem
{
    private readonly Contexts _contexts;
    private readonly BaseController controller;
    private readonly ITimeService _timeService;
    private readonly IRandomService _randomService;
    private readonly IResourceService _resourceService;
    private readonly ILevelDataService _levelDataService;
    private readonly IGameService _gameService;

    public GameInitSystem(Contexts contexts, BaseController controller)
    {
        _contexts = contexts;
        this.controller = controller;
        _gameService = Services.Singleton.GameService;
        _timeService = Services.Singleton.TimeService;
        _randomService = Services.Singleton.RandomService;
        _resourceService = Services.Singleton.ResourceService;
        _levelDataService = Services.Singleton.LevelDataService;
    }

    /// <summary>
    /// 创建单例实体
    /// </summary>
    public void Initialize()
    {
        // ItemHandleSystem reads this controller back from the game context in its own Initialize,
        // which works only because GameSystems adds this system ahead of it.
        _contexts.game.SetMainContrller(controller);
        //创建MainTial
        var mainTail = _contexts.render.CreateEntity();
        mainTail.AddPosition(new Vector2(0, 0));
        mainTail.AddAsset("P_Trail");

        //创建gameInfoEntity
        var gameInfoEntity = _contexts.gameInfo.CreateEntity();
        gameInfoEntity.AddSliceInfo(0f, 0f);
        gameInfoEntity.AddStateInfo(BattleState.Battle_Init);
        gameInfoEntity.AddAsset("GameInfoManager");

        //初始化游戏中的主要信息
        _contexts.game.SetSlashInfo(SlashStatus.Normal, 0f);
        //初始化input中的基本信息
        _contexts.input.SetIntersection(new List<IntersectionPoint>(), default(IntersectionPoint));

        //服务 Table_Level该关卡绘制
        var gameLevel = _levelDataService.GetLevelXmlData();

        controller.ChangeBackgroundColor(gameLevel.levelColorData.BackgroundTopColor,gameLevel.levelColorData.BackgroundBottomColor);
        CreateObstacle(_levelDataService, gameLevel);
        CreateElectricObs(gameLevel.Electrics);


        var shapePointXmlData = gameLevel.MainShape;
        
        //创建MainShape的形状碰撞体
        CreateMainShape(gameLevel.levelColorData.BackgroundMainShapeColor,shapePointXmlData);

        var pointArray = shapePointXmlData.ShapePoints.ToArray();
        CreateEdgeInfo(pointArray, shapePointXmlData.HurtDelayTime, shapePointXmlData.HurtIntervalTime);

        // Darts may be absent from the level data, in which case no darts are created.
        if (gameLevel.Darts != null)
        {
            CreateDarts(_levelDataService, gameLevel.Darts);
        }
    }
    
    
    /// <summary>
    /// Each electric obstacle becomes three entities: two pod heads and a linking entity. The
    /// linking entity records both heads' IDs and has empty shape arrays and zero areas. A null
    /// list creates nothing.
    /// </summary>
    private void CreateElectricObs(List<ElectricObstacleXmlData> electrics)
    {
        if (electrics != null)
        {
            for (int i = 0; i < electrics.Count; i++)
            {
                ElectricObstacleXmlData data = electrics[i];
                var e1 = _contexts.game.CreateEntity();
                // The ID is the entity's creationIndex; the linking entity below records these two
                // IDs to pair the heads.
                e1.AddID(e1.creationIndex);
                e1.AddAsset(data.Head1.AssetName);
                // The head starts on the path point at PathIndex, so PathIndex must be a valid
                // index into that path array.
                e1.AddPosition(data.PathsHead1[data.Head1.PathIndex]);
                e1.AddElectricPod(data.Head1.Radius);
                // An IgnoreObstruct value of 1 makes PathMoveSystem skip the push-back against the
                // main shape for this head; any other value keeps it.
                e1.isIgnoreObstruct = data.Head1.IgnoreObstruct == 1;
                // A single-point path gets no PathMove, so PathMoveSystem never moves this head
                // and it stays where it was placed.
                if (data.PathsHead1.Length>1)
                {
                    e1.AddPathMove(data.Head1.Speed, data.PathsHead1.ToList(), 
                        data.Head1.PathIndex, data.Head1.Status);
                }
                
                var e2 = _contexts.game.CreateEntity();
                e2.AddID(e2.creationIndex);
                e2.AddAsset(data.Head2.AssetName);
                e2.AddPosition(data.PathsHead2[data.Head2.PathIndex]);
                e2.AddElectricPod(data.Head2.Radius);
                e2.isIgnoreObstruct = data.Head2.IgnoreObstruct==1;
                if (data.PathsHead2.Length > 1)
                {
                    e2.AddPathMove(data.Head2.Speed, data.PathsHead2.ToList(), 
                        data.Head2.PathIndex, data.Head2.Status);
                }
                
                var group = _contexts.game.CreateEntity();
                group.AddShapeInfo(new ShapePoint[0],new ShapePoint[0],0,0);
                group.AddElectric(e1.iD.ID,e2.iD.ID);
                group.AddMainShape(new ShapePoint[0]);
                group.AddAsset("P_Electric");
                
            }
        }
    }

    /// <summary>
    /// 创建障碍物
    /// </summary>
    private void CreateObstacle(ILevelDataService levelDataService, GameLevelXmlData levelData)
    {
        // Each obstacle keeps its unrotated local outline in MainShape and a world-space copy in
        // ShapeInfo. The world copy is built here by rotating each local vertex by the obstacle's
        // angle and adding its position. ShapeRotateSystem repeats that rebuild every frame,
        // because PathInfo puts the obstacle in its group.
        for (int i = 0; i < levelData.Obstacles.Count; i++)
        {
            var entity = _contexts.game.CreateEntity();
            var obstacleLevelData = levelData.Obstacles[i];
            //base info
            entity.AddRotate(obstacleLevelData.Angle);
            DRObstacle config = levelDataService.GetObstacle(obstacleLevelData.Id);
            //移动信息
            entity.AddPathInfo(10f, config.GetFloatParam("RotationSpeed"), obstacleLevelData.type);
            entity.AddPosition(obstacleLevelData.Position);
            entity.AddSettings(0.2f, 0, 0, 0, 0, 0);
            //判断点信息
            var shapeArray = obstacleLevelData.ShapePoints.ToArray();

            entity.AddMainShape((ShapePoint[])shapeArray.Clone());
            //计算面积
            float area = SlashMath.PolyArea(shapeArray);

            var shapeArray2 = new ShapePoint[shapeArray.Length];

            for (int j = 0; j < shapeArray.Length; j++)
            {
                shapeArray2[j] = ShapePoint.Rotate(entity.mainShape.OriginVetices[j], entity.rotate.Value) +
                                 entity.position.Position;
            }

            // Both area fields start at the full polygon area, and no second shape array is given
            // for obstacles.
            entity.AddShapeInfo(shapeArray2,null, area, area);
            //有多少时间不会收到伤害
            //伤害状态
            if (obstacleLevelData.HurtDelayTime > 0)
            {
                // Only obstacles with a positive HurtDelayTime get ShapeHurt. ShapeHurtSystem then
                // cycles them between Normal and Hurt, counting from the current time.
                entity.AddShapeHurt(Services.Singleton.TimeService.CurTime(), obstacleLevelData.HurtDelayTime,
                    obstacleLevelData.HurtIntervalTime, ObstacleStatus.Normal);
            }
            // UnBind equal to 0 means the obstacle is bound; any other value makes it unbound.
            bool isBind = obstacleLevelData.UnBind == 0;
            entity.AddObstacleInfo(new ObstacleInfo(ObstacleType.Obstacle, isBind));
            // Any Anchor value other than the string "0" selects the anchored prefab.
            if (config.Anchor!="0")
            {
                entity.AddAsset("P_ObstacleWithAnchor");                
            }
            else
            {
                entity.AddAsset("P_Obstacle");                
            }
        }
    }

    /// <summary>
    /// 创建切割中央形状
    /// </summary>
    private void CreateMainShape(Color backgroundMainShapeColor,MainShapePointXmlData mainShapeData)
    {
        // The main shape sits at the origin. The same array is passed for MainShape and for both
        // shape arguments of ShapeInfo. Having no PathInfo, it is not in ShapeRotateSystem's
        // group. The MainInfo flag is how PathMoveSystem finds it as the single outline that
        // moving entities are pushed out of.
        var shapeArray = mainShapeData.ShapePoints.ToArray();
        var entity = _contexts.game.CreateEntity();
        float area = SlashMath.PolyArea(shapeArray);

        entity.isMainInfo = true;
        entity.AddPosition(new Vector2(0, 0));
        entity.AddSettings(0.2f, 0, 0, 0, 0, 0);

        entity.AddMainShape(shapeArray);

        entity.AddColor(backgroundMainShapeColor);
        entity.AddShapeInfo(shapeArray, shapeArray, area, area);
        
        entity.AddAsset("MainShape1");
    }

    /// <summary>
    /// 创建弹镖
    /// </summary>
    private void CreateDarts(ILevelDataService levelService, List<DartXmlData> datas)
    {
        // Each dart is built by DartCreatorUtility from its table Id and data. Its position is
        // then replaced with the one given in the level data.
        for (int i = 0; i < datas.Count; i++)
        {
            var data = datas[i];
            //创建镖
            var entity = DartCreatorUtility.CreateStandardDart(data.Id, data);
            entity.ReplacePosition(data.Position);
        }
    }

    /// <summary>
    /// 判断在这个图形中，哪些部分是要做碰撞区分的
    /// </summary>
    private void CreateEdgeInfo(ShapePoint[] pointArray, float hurtDelayTime, float hurtIntervalTime)
    {
        // For each Iron or Fire vertex, builds a thin rectangular strip obstacle, 0.12 wide, along
        // the edge from that vertex to the next one. The strip is rotated to the edge angle and
        // centred half its width off the edge midpoint. Vertices are located through
        // shapePoint.index, so each point's index must equal its position in the array.
        foreach (var shapePoint in pointArray)
        {
            if (shapePoint.type == ShapePointType.Iron || shapePoint.type == ShapePointType.Fire)
            {
                int n = pointArray.Length;
                int v = shapePoint.index;
                // Neighbour indices wrap around the polygon. For example, with n = 4 and v = 0,
                // v_left becomes 3 and the following vertices are 1 and 2.
                int v_left = v - 1;
                if (v_left < 0)
                {
                    v_left += n;
                }

                var rightShape = pointArray[(v + 1) % n];
                var v_vector = pointArray[v_left].ToVector2();
                var v1_vector = pointArray[v].ToVector2();
                var v2_vector = rightShape.ToVector2();
                var v3_vector = pointArray[(v + 2) % n].ToVector2();
                //右转多少

                MeshCreatorSettings settingInner = new MeshCreatorSettings(0, 0, 0,0,0,0);
                //单位是米
                float width = 0.12f;
                float angleInDeg1 = 180f - SlashMath.AngleBetweenTwoLines(v_vector, v1_vector, v2_vector) * 0.5f;
                float angleInDeg2 = SlashMath.AngleBetweenTwoLines(v1_vector, v2_vector, v3_vector) * 0.5f;

                if (angleInDeg1 < 0)
                {
                    angleInDeg1 = 180f + angleInDeg1;
                }

                if (angleInDeg2 < 0)
                {
                    angleInDeg2 = 180 + angleInDeg2;
                }

                float angle1 = angleInDeg1 * Mathf.Deg2Rad;
                float angle2 = angleInDeg2 * Mathf.Deg2Rad;

                var dx = v2_vector.x - v1_vector.x;
                var dy = v2_vector.y - v1_vector.y;

                // The edge direction and length come from atan2 and Pythagoras. For example, an
                // edge from (0,0) to (0,2) gives dx 0 and dy 2, so the angle is 90 degrees and the
                // length is 2.
                float angleInDeg = (Mathf.Atan2(dy, dx) * 180 / Mathf.PI);
                float length = Mathf.Sqrt(dx * dx + dy * dy);
                // With every MeshCreatorSettings value at 0, height is 0, so the rectangle lies at
                // z 0.
                float height = settingInner.upperHeight + settingInner.bevelHeight + settingInner.baseHeight;
                Vector3 LocalPosition = new Vector3(-length * 0.5f, width * 0.5f, height * 0.5f);
                // The four corners form a length-by-width rectangle centred on the local origin,
                // in the order top-left, top-right, bottom-right, bottom-left.
                Vector3[] pos = new Vector3[]
                {
                    LocalPosition,
                    new Vector3(LocalPosition.x + length, LocalPosition.y,LocalPosition.z),
                    new Vector3(LocalPosition.x + length, LocalPosition.y - width,LocalPosition.z),
                    new Vector3(LocalPosition.x, LocalPosition.y - width,LocalPosition.z)
                };

                //unity中以左下角为中心点

                float angle = (angleInDeg + 90) * Mathf.Deg2Rad;
                // The centre is the edge midpoint moved half a width against the direction 90
                // degrees from the edge. For the edge (0,0) to (0,2), that direction is 180
                // degrees with cosine -1, so the centre is (0.06, 1).
                Vector2 center = new Vector2((v1_vector.x + v2_vector.x) * 0.5f - Mathf.Cos(angle) * width * 0.5f,
                    (v1_vector.y + v2_vector.y) * 0.5f - Mathf.Sin(angle) * width * 0.5f);



                var newEntity = _contexts.game.CreateEntity();
                newEntity.AddSettings(0f, 0, 0, 0, 0, 0);
                var shape = new ShapePoint[pos.Length];
                for (int i = 0; i < pos.Length; i++)
                {
                    shape[i] = new ShapePoint(pos[i].x, pos[i].y, ShapePointType.Normal, i, 0);
                }
                // The world outline uses the same recipe as ShapeRotateSystem: each local corner
                // rotated by the edge angle, plus the centre. These strips get no PathInfo, so
                // that system leaves this outline as built here.
                var rotateShape1 = new ShapePoint[pos.Length];
                for (int i = 0; i < shape.Length; i++)
                {            
                    rotateShape1[i] = ShapePoint.Rotate(shape[i], angleInDeg) + center;
                }

                float area = SlashMath.PolyArea(shape);
                newEntity.AddMainShape(shape);
                newEntity.AddShapeInfo(rotateShape1, null, area, area);
                newEntity.AddPosition(center);
                newEntity.AddRotate(angleInDeg);
                newEntity.AddObstacleInfo(new ObstacleInfo(ObstacleType.IronEdge, true));
                // Only Fire edges get a hurt cycle, using the main shape's delay and interval
                // values; Iron edges get no ShapeHurt here.
                if (hurtDelayTime > 0 && shapePoint.type == ShapePointType.Fire)
                {
                    newEntity.AddShapeHurt(_timeService.CurTime(), hurtDelayTime, hurtIntervalTime, ObstacleStatus.Normal);
                }

                newEntity.AddAsset("P_Obstacle");
            }
        }
    }
}
