/*
 * Turns the touch path into cuts of the main shape. While the slash status is Slashing, Execute
 * moves the trail entity, gathers the points where the latest touch segment crosses the main
 * polygon into the input entity's intersection list, and tries to cut between consecutive points
 * of that list. A successful cut rewrites the main's cut, shape, slice and tips data, then spawns
 * a bonus, trims or destroys bound obstacles and electrics, and destroys hit darts. The list and
 * its LastPoint persist across frames until CheckSliceCancel clears them when the touch leaves the
 * polygon. Initialize must run before Execute.
 */
using Entitas;
using UnityEngine;
using System.Collections.Generic;
using iSlash;

/// <summary>
/// 用户操作轨迹和砍切结果的系统。
/// </summary>
public class CheckIntersectionSystem : IInitializeSystem, IExecuteSystem
{
    private readonly Contexts _contexts;
    private readonly IInputService _inputService;

    //是否在防止重复交点
    private List<IntersectionPoint> _tempList; 
    /// <summary>
    /// Holds the intersections of the segment from the remembered LastPoint to the current touch,
    /// and is cleared once CheckIntersection has used them.
    /// </summary>
    private List<IntersectionPoint> _tempInnerList;
    /// <summary>
    /// Holds the darts crossed by the current cut segment; CheckSlice fills it and HandleSlashDart
    /// destroys them after a successful cut.
    /// </summary>
    private List<GameEntity> _tmpSliceDart;

    private GameInfoEntity _gameInfo;
    private IGroup<GameEntity> _tutorialEntity;
    private IGroup<GameEntity> _darts;
    private IGroup<GameEntity> _electrics;
    private IGroup<GameEntity> _obstacles;

    /// <summary>
    /// Input entity whose intersection component holds IntList and LastPoint, both carried from one
    /// frame to the next.
    /// </summary>
    private InputEntity _cross;
    private RenderEntity _trail;
    private GameEntity _main;
    private ITimeService _timeService;
    private IGameService _gameService;
    /// <summary>
    /// Real time at which a fresh slash first crosses the outline with a single point; each cut's
    /// interval is measured from it.
    /// </summary>
    private float _firstIntervalTime;
    private SlashInfoComponent slashInfoComponent;
    /// <summary>
    /// Scratch list for obstacle crossings, cleared before and after each HandleBindObstacle.
    /// </summary>
    private List<IntersectionPoint> tmpIntersection = new List<IntersectionPoint>();

    public CheckIntersectionSystem(Contexts contexts, IInputService inputService, ISoundService soundService, ITimeService timeService) {
        _contexts = contexts;
        _inputService = inputService;
        _timeService = timeService;
        // Read from Services.Singleton, so Services.Initialize has to run before this system is
        // built.
        _gameService = Services.Singleton.GameService;
        _tempList = new List<IntersectionPoint>(5);
        _tempInnerList = new List<IntersectionPoint>(10);
        _tmpSliceDart = new List<GameEntity>(10);
    }

    public void Initialize()
    {
        // Entitas GetSingleEntity returns null when the group is empty and throws when it holds
        // more than one entity.
        _gameInfo = _contexts.gameInfo.GetGroup(GameInfoMatcher.SliceInfo).GetSingleEntity();
        _cross = _contexts.input.intersectionEntity; 
        _main = _contexts.game.GetGroup(GameMatcher.MainInfo).GetSingleEntity();
        _trail = _contexts.render.GetGroup(RenderMatcher.Position).GetSingleEntity();
        _darts = _contexts.game.GetGroup(GameMatcher.DartInfo);
        _electrics = _contexts.game.GetGroup(GameMatcher.Electric);
        _tutorialEntity = _contexts.game.GetGroup(GameMatcher.Tutorial);
        //Group类型可以预先初始化
        _obstacles = _contexts.game.GetGroup(GameMatcher.ObstacleInfo);
        slashInfoComponent = _contexts.game.slashInfo;
    }

    public void Execute()
    {
        // The main entity is looked up again every frame, so the checks below use whichever entity
        // currently has MainInfo rather than the one cached in Initialize.
        _main = _contexts.game.GetGroup(GameMatcher.MainInfo).GetSingleEntity();
        if (slashInfoComponent.Status == SlashStatus.Slashing)
        {

            //#原来的版本先计算交点，以为D中就有将交点拉长的操作了
            //没有交点的话，就将此交点置为(0, 0);
            //下一帧先判定IntersectionList的大小，如果没有交点，就将轨迹的方向全部改为Vector2.zero
            _tempList.Clear();
            // Order matters here: the intersections use this frame's touch segment, and CheckSlice
            // consumes the list that CheckIntersection has just rebuilt.
            MoveTrail();
            CheckIntersection();
            CheckSlice();
        }
        // Runs every frame after any cut, but only acts while the status is still Slashing.
        CheckSliceCancel();
    }

    private void CheckSliceCancel() {
        if (slashInfoComponent.Status == SlashStatus.Slashing)
        {
            // When the touch is outside the main polygon, the collected points are forgotten and
            // LastPoint is set to zero, which CheckIntersection reads as having no previous
            // crossing. The next entry therefore starts a new slash and restarts the interval
            // timer.
            if (!SlashMath.PointInPolygon(_inputService.CurPos, _main.shapeInfo.shapes))
            {
                _cross.intersection.IntList.Clear();
                _cross.intersection.LastPoint = IntersectionPoint.zero;
            }
        }
    }

    private void MoveTrail() {
        // The squared distance must exceed 0.1, that is a move of about 0.32 units; a 0.3 unit
        // move gives 0.09 and leaves the trail where it is.
        if ((_trail.position.Position - _inputService.CurPos).sqrMagnitude > 0.1) {
            _trail.ReplacePosition(_inputService.CurPos);
        }
    }

    /// <summary>
    /// 计算两个点身体的每个点，看看能不能相交
    /// </summary>
    private void CheckIntersection()
    {
        // If the touch has not moved since last frame, this returns before clearing, so last
        // frame's list is kept and CheckSlice sees it again.
        if (_inputService.LastPos.x - _inputService.CurPos.x == 0 && 
            _inputService.LastPos.y - _inputService.CurPos.y == 0)
        {
            return;
        }
        // The list is rebuilt on every moving frame from the remembered point plus this frame's
        // crossings.
        _cross.intersection.IntList.Clear();
        //Always Calculate two pod point intersection in order
        ShapeUtils.GetIntersections(_main.shapeInfo.shapes, _inputService.LastPos, _inputService.CurPos, ref _tempList);
        // Number of crossings of the LastPos to CurPos segment.
        int crossingCount = _tempList.Count;
        // A nonzero LastPoint means an earlier crossing is remembered. The segment from it to the
        // current touch is intersected as well, so a cut can span several frames.
        if (_cross.intersection.LastPoint.x != 0 || _cross.intersection.LastPoint.y != 0)
        {
            //只有是在正常的砍切的过程中才考虑多个出口的情况
            //有可能最近的两个交点切下的图形面积会不相等
            //More than two point exist
            ShapeUtils.GetIntersections(_main.shapeInfo.shapes, new Vector2(_cross.intersection.LastPoint.x, _cross.intersection.LastPoint.y), _inputService.CurPos, ref _tempInnerList);
            int innerCount = _tempInnerList.Count;
            if (innerCount > 0)
            {
                IntersectionPoint previous;
                // previous is this frame's final crossing, or zero when there is none; inner
                // points that share its index are skipped.
                if (crossingCount <= 0)
                {
                    previous = IntersectionPoint.zero;
                }
                else
                {
                    previous = _tempList[crossingCount - 1];
                }
                for (int i = 0; i < innerCount; i++)
                {
                    // An inner point is kept only if its index differs from both LastPoint's and
                    // previous's, and it is not (0,0).
                    IntersectionPoint interSection = _tempInnerList[i];
                    //防止出现重复点，所以判断了一下
                    //如果移动末尾点没有感到一个交点，那么也可能有一个(0,0)点
                    if (interSection.index != _cross.intersection.LastPoint.index 
                        && previous.index != interSection.index  
                        && (interSection.x != 0 || interSection.y != 0))
                    {
                        _cross.intersection.IntList.Add(interSection);
                    }
                }
                _tempInnerList.Clear();
            }
            // The list order becomes: the kept inner points, then LastPoint, then this frame's
            // crossings. For example, if every inner point is filtered out and this frame crosses
            // once at B, the list is [LastPoint, B] and CheckSlice tries that single pair.
            _cross.intersection.IntList.Add(_cross.intersection.LastPoint);
        }
        else if (_tempList.Count == 1)
        {
            // With no remembered point and exactly one crossing, the touch has just entered the
            // shape, so the cut interval starts here.
            _firstIntervalTime = _timeService.RealtimeSinceStartup();
        }

        //小猪一开始滑动到一个交点，然后小猪不再动，借助轨迹线移动
        //后面的交点应该是上一个的交点2，为什么不存上一个移动过来的情况的交点呢？
        if (_tempList.Count > 0)
        {
            // Crossings are appended in the order GetIntersections returned them.
            foreach (IntersectionPoint interSection in _tempList) {
                _cross.intersection.IntList.Add(interSection);
            }
            _tempList.Clear();
        }

        // LastPoint becomes the newest entry; if the list is empty, it keeps its old value.
        if (_cross.intersection.IntList.Count > 0) {
            _cross.intersection.LastPoint = _cross.intersection.IntList[_cross.intersection.IntList.Count - 1];    
        }
    }

    /// <summary>
    /// 重置为起始点，然后接触所有的交点
    /// </summary>
    private void CheckSlice()
    {
        //此处又要判断一下列表的大小，当小猪停在原地而不再动弹的情况下，更新的坐标将会依然按照轨迹线移动
        //所以此判断体保证只有当小猪在移动的情况下进行砍切，这是原先版本不存在的
        List<IntersectionPoint> tmpSliceList = _cross.intersection.IntList;
        // Consecutive entries form candidate cuts, so fewer than two entries means no cut. Every
        // failed check returns, and the first successful cut returns too, so at most one cut
        // happens per frame and later pairs are not tried.
        for (int i = 0; i < tmpSliceList.Count - 1; i++)
        {
            // Midpoint of the chord; for example, (0,0) and (4,2) give (2,1). If the midpoint lies
            // outside the polygon, the chord leaves the shape between its two ends and no cut is
            // made.
            Vector2 midPoint = new Vector2((tmpSliceList[i].x + tmpSliceList[i + 1].x) / 2, (tmpSliceList[i].y + tmpSliceList[i + 1].y) / 2);
            if (!SlashMath.PointInPolygon(midPoint, _main.shapeInfo.shapes)) {
                return;
            }
            // CanPolySlice splits the main shape along the chord into poly1 and poly2 and reports
            // whether poly1 lies to the right of the cut.
            ShapePoint[] poly1;
            ShapePoint[] poly2;
            bool firstShapeIsToTheRightOfCut = false;
            bool usingFirstShape = false;

            //交点之间砍切后会形成的前后两个多边形
            //noted:砍刀的两个交点但不一定是正面砍切：
            //   1、第一个交点和最后一个交点表示的线段不一定函数与砍刀，如果有重合部分，大于0最后的交点要丢弃
            //   2、舍弃前进方向第一个点的线段跨越轨道过多的情况  
            //   3、轨迹的线段串，如果連接旋轉失敗(从头至尾进入同一个区域)，不会出现交叉的情况
            var canCut = ShapeUtils.CanPolySlice(tmpSliceList[i], tmpSliceList[i + 1], _main.shapeInfo.shapes, out poly1, out poly2, out firstShapeIsToTheRightOfCut);
            if (!canCut)
            {
                //只能在画图时存在计算丢失精度问题
                //但这种情况也可能出现，比如说本身砍切的面积就是很小，而且这时候又是接近两个交点的逻辑
                return;
            }
            Vector2 point1 = new Vector2(tmpSliceList[i].x, tmpSliceList[i].y);
            Vector2 point2 = new Vector2(tmpSliceList[i + 1].x, tmpSliceList[i + 1].y);

            //矩形的角是否与砍切线有交点
            Vector2 point;
            // isInnerVertice means some unhit dart lies inside poly1; isOutVertice means some
            // unhit dart lies outside it.
            bool isOutVertice = false;
            bool isInnerVertice = false;
            _tmpSliceDart.Clear();
            // A slashable dart whose circle, shrunk to 0.7 of its radius (a radius of 1 gives
            // 0.7), touches the chord is collected for destruction and left out of the side test.
            foreach (var dart in _darts.GetEntities())
            {
                //飞镖放在引擎箭头后面，相对出现位置为箭头长度+圆度，只要障碍物不堵住砍切的途径就一定可以被击中
                //砍刀画过的长度需要通过一个参与运动物体的大小属性设计决定最大半径大小，不能过小
                //如果在障碍物内部可以直接砍切干掉钉子，但要给出无法砍切的文字提示
                //现在只允许干掉正对当前移动点的一个钉子
                if(dart.dartSlash.CanSlash &&
                    SlashMath.CircleCollidesSegment(dart.position.Position, dart.dartInfo.Radius * 0.7f, point1, point2, out point)) {
                    _tmpSliceDart.Add(dart);
                    continue;
                }
                
                if(SlashMath.PointInPolygon(dart.position.Position, poly1)) {
                    isInnerVertice = true;
                    usingFirstShape = true;
                } else {
                    isOutVertice = true;
                }
            }

            // Without the power blade, any obstacle that is neither the main shape nor electric
            // and that the chord crosses blocks the cut.
            if(!_contexts.game.isItemPowerBlade) {
                tmpIntersection.Clear();
                foreach (var obstacle in _obstacles.GetEntities())
                {
                    if(obstacle.isMainInfo || obstacle.hasElectric) { //Main会被砍切切下  
                        continue;
                    }
                    if(ShapeUtils.IsIntersected(obstacle.shapeInfo.shapes, point1, point2)) {
                        //障碍物阻挡
                        return;
                    }
                }
            }

            // If unhit darts lie on both sides, the failure sound plays, a warning line is shown
            // and the cut is aborted.
            if(isOutVertice && isInnerVertice) {
                Services.Singleton.SoundService.PlaySound("Effect_Battle_SliceUnsuccess");
                _gameInfo.ReplaceGameTips(new TipsInfo(point1, point2, TipsType.Waringline));
                return;
            }
            //出现失败的情况不要砍切(砍切线和Main的带删除的顶点无交点并且面积不正确) 
            if (!ShapeUtils.IsValidPolygon(poly1) || !ShapeUtils.IsValidPolygon(poly2)) {
                return;
            }

            // With no darts to decide, the larger piece is kept. For example, poly1 area 3 and
            // poly2 area 5 sets isOutVertice, so the swap below makes the area-5 piece poly1.
            if(!isInnerVertice && !isOutVertice){
                if(SlashMath.PolyArea(poly2) > SlashMath.PolyArea(poly1)) {
                    //Main的面积总是大于脱落的残片的：
                    isOutVertice = true;
                } else  {
                    isInnerVertice = true;
                    usingFirstShape = true;
                }
            }

            //poly1 内部的顶点是要被删除的，如果第一步出现错误，那么要反转残片
            if (!ShapeUtils.DoesAllowCut(_main, point1, point2, usingFirstShape, firstShapeIsToTheRightOfCut))
            {
                return;
            }
            // After this swap, poly1 is the side holding the unhit darts, or the larger side, and
            // it is passed on as the main's new shape, while poly2 is the removed piece. The swap
            // comes after DoesAllowCut, so the flags passed there describe the unswapped pair.
            if (isOutVertice && !isInnerVertice)
            {
                ShapePoint[] tmpArrery = poly1;
                poly1 = poly2;
                poly2 = tmpArrery;
            }
            
            Rect bound = SlashMath.GetBound(poly2);
            
            //砍切面积小于最大面积的0.03就认为无效
            float area = SlashMath.PolyArea(poly1);
            // The kept area may not exceed the main's current area and must reach 3% of its
            // original area; with originArea 100, a piece under 3 is rejected.
            if(area > SlashMath.PolyArea(_main.shapeInfo.shapes) || area < _main.shapeInfo.originArea * 0.03) {
                return;
            }

            // During a tutorial, only the guided cut is accepted, and only that cut reports the
            // SLASH event.
            if (_tutorialEntity.GetSingleEntity() != null)
            {
                if (IsCorrectSlice(point1, point2))
                {
                    Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.SLASH);
                } else {
                    return;
                }
            }

            
            if(_contexts.game.isItemPowerBlade) {
                //杠杆加成是否震动持续一个慢动作，慢动作发生在triggersystem
                Contexts.sharedInstance.gameInfo.CreateEntity().AddVibrate(VibreateTime.LightVibrateTime, Impact.Medium);
            }
            // Seconds since the slash entered the shape; for example, entry at 12.0 and a cut at
            // 12.4 give 0.4.
            float cutInterval = _timeService.RealtimeSinceStartup() - _firstIntervalTime;
            //Replace Main bigger bounds polygon
            //Left superblock polygon
            //Right superblock polygon
            //center point is sphere center point or ray center point
            _main.ReplaceCutInfo(poly1, poly2, point1, point2, usingFirstShape, firstShapeIsToTheRightOfCut, cutInterval);
            // The main's shape becomes poly1. HandleBindObstacle reads this shape, so it must be
            // replaced before the handlers below run.
            _main.ReplaceShapeInfo(poly1, poly2, _main.shapeInfo.originArea, area);
            _gameInfo.ReplaceSliceInfo(SlashMath.PolyArea(poly1), 0);
            _gameInfo.ReplaceGameTips(_contexts.game.isItemPowerBlade ? new TipsInfo(point1, point2, TipsType.SlashRay_Power) :
                                        new TipsInfo(point1, point2, TipsType.SlashRay));
            //处理掉落
            HandleBonus(point1, point2, SlashMath.PolyArea(poly2));
            //处理障碍物
            HandleObstacles(point1, point2, poly2);
            //处理飞镖
            HandleSlashDart(point1, point2);
            return;
        }
    }

    //HandleBonus 轨迹线绑定到活动砍切，偏僻的轨迹线不掉东西
    private void HandleBonus(Vector2 point1T, Vector2 point2T, float removePolyArea)
    {
        //教程
        if (Contexts.sharedInstance.game.hasTutorial)
        {
            // A DROPITEM tutorial step spawns the item named by its itemID parameter at the chord
            // midpoint and skips the normal roll.
            TutorialInfo tutorial = Contexts.sharedInstance.game.tutorial.GetInfo();
            if (tutorial.type == TutorialType.DROPITEM)
            {
                //出现道具引导
                int itemID = tutorial.GetIntParam("itemID");
                Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.CREATEITEM);
                Vector2 bonusPos = new Vector2((point1T.x + point2T.x) * 0.5f, (point1T.y + point2T.y) * 0.5f);
                GameEntity e = _contexts.game.CreateEntity();
                e.AddAsset("P_DropItem");
                e.AddItemBonus(itemID, bonusPos);
                return;
            }
        }

        // CheckCreateBonus returns -1 for no drop; otherwise it returns the item id, which is
        // spawned at the chord midpoint, so (0,0) and (2,4) give (1,2).
        int res = _gameService.CheckCreateBonus(removePolyArea);
        if (res == -1)
        {
            return;
        }
        GameEntity entity = _contexts.game.CreateEntity();
        entity.AddAsset("P_DropItem");
        entity.AddItemBonus(res, new Vector2((point1T.x + point2T.x) * 0.5f, (point1T.y + point2T.y) * 0.5f));
    }

    private void HandleSlashDart(Vector2 point1T, Vector2 point2T)
    {
        // Each collected dart gets cut info holding only the chord, with no polygons, and is
        // marked destroyed.
        foreach (var dart in _tmpSliceDart) {
            dart.ReplaceCutInfo(null, null, point1T, point2T, false, false, 0);     
            dart.AddDestroyed(DestroyType.NormalDestroy);
        }
    }

    /// <summary>
    /// 是否砍的正确
    /// </summary>
    /// <param name="slicePoint1"></param>
    /// <param name="slicePoint2"></param>
    /// <returns></returns>
    public bool IsCorrectSlice(Vector2 slicePoint1, Vector2 slicePoint2)
    {
        // Only HAND tutorial steps that have a tolerance parameter are checked; every other step
        // accepts any cut.
        TutorialInfo info = _contexts.game.tutorial.GetInfo();
        if (info.type != TutorialType.HAND) {
            return true;
        }
        if (!info.HasParam("tolerance")) {
            return true;
        }
        Vector2 cp1 = new Vector2(info.GetFloatParam("fromX"), info.GetFloatParam("fromY"));
        Vector2 cp2 = new Vector2(info.GetFloatParam("toX"), info.GetFloatParam("toY"));
        float tolerance = info.GetFloatParam("tolerance");
        // The endpoints may match the guide in either direction, from-to or to-from, with each
        // point within the tolerance.
        return (SlashMath.IsTwoPointNearest(slicePoint1, cp1, tolerance) && SlashMath.IsTwoPointNearest(slicePoint2, cp2, tolerance)) ||
            (SlashMath.IsTwoPointNearest(slicePoint1, cp2, tolerance) && SlashMath.IsTwoPointNearest(slicePoint2, cp1, tolerance));
    }

    /// <summary>
    /// Cuts one bound obstacle along the extended chord, using its first two crossings with the
    /// obstacle outline.
    /// </summary>
    private void HandleBindObstacle(Vector2 from, Vector2 to, GameEntity obstacle, ShapePoint[] removePoints) {
        tmpIntersection.Clear();
        ShapeUtils.GetIntersections(obstacle.shapeInfo.shapes, from, to, ref tmpIntersection);
        bool isValid = false;
        // Fewer than two crossings falls through to the whole-obstacle test at the end.
        if (tmpIntersection.Count > 1)
        {
            //注意:后面将删除的为poly1，前面留下的poly2，所以为了找到正确的范围的求交点，可以在考虑之后将poly2和poly1颠倒
            ShapePoint[] poly1 = null;
            ShapePoint[] poly2 = null;
            bool firstShapeIsToTheRightOfCut = false;
            //此处为障碍物求交之后形成两个多边形,砍切之后每次都是残片在上面,所以删除第一个
            //但如果出现和残片Main重合的区域则可能会出现颠倒残片的情况
            bool doesMostPointDelete = true;
            isValid = ShapeUtils.CanPolySlice(tmpIntersection[0], tmpIntersection[1], obstacle.shapeInfo.shapes, out poly1, out poly2, out firstShapeIsToTheRightOfCut);
            if(isValid) {
                // poly1 must be the part whose center lies inside the main's updated shape;
                // otherwise the halves are swapped and doesMostPointDelete becomes false.
                if(!SlashMath.PointInPolygon(SlashMath.GetShapeCenter(poly1), _main.shapeInfo.shapes)) {
                    ShapePoint[] tmpArrery = poly1;
                    poly1 = poly2;
                    poly2 = tmpArrery;
                    doesMostPointDelete = false;
                }
                //如果障碍物的切下的面积太小，直接将其从表层删除
                if (SlashMath.PolyArea(poly1) < 0.1f * obstacle.shapeInfo.originArea)
                {
                    // A kept part under 10% of the obstacle's original area, for example under 2
                    // for an area of 20, destroys the whole obstacle.
                    obstacle.AddDestroyed(DestroyType.NormalDestroy);
                    return;
                }

                // A moving obstacle whose position lies in the removed piece is marked destroyed,
                // and its shape is still updated below.
                if(obstacle.hasPathInfo && obstacle.pathInfo.Type != RotateType.RotateNone 
                    && SlashMath.PointInPolygon(obstacle.position.Position, removePoints)) {
                    obstacle.AddDestroyed(DestroyType.NormalDestroy);
                }

                int count = poly1.Length;
                //障碍物多边形的顶点，在砍切过之后差距会大1
                if (count != obstacle.mainShape.OriginVetices.Length) {
                    // The local vertex array is reallocated only when the kept part's vertex count
                    // differs from it.
                    obstacle.ReplaceMainShape(new ShapePoint[count]);
                }
                Vector2 pos = obstacle.position.Position;
                float rotation = obstacle.rotate.Value;
                //因为障碍物的多边形是在世界坐标系下，渲染是按照旋转坐标系下砍切的，所以在障碍物的多边形坐标旋转之前要先还原到Main序列
                for (int i = 0; i < poly1.Length; i++) {
                    // Vertices are moved into the obstacle's local frame by subtracting its
                    // position and then rotating by minus its rotation. poly2 is converted in
                    // place, and the chord ends are converted the same way.
                    obstacle.mainShape.OriginVetices[i] = ShapePoint.Rotate(poly1[i] - pos, (-1) * rotation);
                }
                for (int i = 0; i < poly2.Length; i++) {
                    poly2[i] = ShapePoint.Rotate(poly2[i] - pos, (-1) * rotation);
                }

                Vector2 rotatePos1 = SlashMath.RotateVector(from - pos, (-1) * rotation);
                Vector2 rotatePos2 = SlashMath.RotateVector(to - pos, (-1) * rotation);

                // Shape info keeps poly1 in world coordinates, while cut info receives the local
                // ones.
                obstacle.ReplaceShapeInfo(poly1, null, obstacle.shapeInfo.originArea, SlashMath.PolyArea(poly1));
                obstacle.ReplaceCutInfo(obstacle.mainShape.OriginVetices, poly2, rotatePos1, rotatePos2, doesMostPointDelete, firstShapeIsToTheRightOfCut, 0);
            }
        }
        // When there is no usable cut, the obstacle is destroyed if its reference point lies in
        // the removed piece. That point is its position when it moves along a path, and its shape
        // center otherwise.
        if(!isValid) {
            if(obstacle.hasPathInfo 
                && obstacle.pathInfo.Type != RotateType.RotateNone ) {
                //因为移动障碍物的移动的时候可能跨边际导致多边形分割，所以判断多边形之间是否相交不可取，要判断移动中心是否在砍切区域
                if(SlashMath.PointInPolygon(obstacle.position.Position, removePoints)) {
                    obstacle.AddDestroyed(DestroyType.NormalDestroy);
                }
            } else {
                //如果静态，判断多边形包络框中心
                if(SlashMath.PointInPolygon(SlashMath.GetShapeCenter(obstacle.shapeInfo.shapes), removePoints)) {
                    obstacle.AddDestroyed(DestroyType.NormalDestroy);
                }
            }
        }
        tmpIntersection.Clear();
    }

    private void HandleObstacles(Vector2 from, Vector2 to, ShapePoint[] removePoints)
    {
        //头尾扩展延长0.1单位,这样达到和Main截断重合的问题
        Vector2 direction = (to - from).normalized * 0.1f;
        // Each end is pushed 0.1 units outward along the chord, so (0,0) to (2,0) becomes (-0.1,0)
        // to (2.1,0).
        from = from - direction;
        to = to + direction;

        // Only obstacles whose info has Bind set are cut.
        foreach (var obstacle in _obstacles.GetEntities())
        {
            //非绑定的障碍物不处理砍切事件
            if(!obstacle.obstacleInfo.Info.Bind) {
                continue;
            }
            
            HandleBindObstacle(from, to,obstacle, removePoints);
        }
            
            //电容切割之后要消失
        foreach (var electric in _electrics.GetEntities())
        {
            // An electric is destroyed together with both of its pods, but only when both pod
            // positions lie in the removed piece.
            GameEntity pod1 = _contexts.game.GetEntityWithID(electric.electric.PodComponentID1);
            GameEntity pod2 = _contexts.game.GetEntityWithID(electric.electric.PodComponentID2);
            if (SlashMath.PointInPolygon(pod1.position.Position, removePoints) &&
                SlashMath.PointInPolygon(pod2.position.Position, removePoints))
            {
                electric.AddDestroyed(DestroyType.NormalDestroy);
                pod1.AddDestroyed(DestroyType.NormalDestroy);
                pod2.AddDestroyed(DestroyType.NormalDestroy);
            }
        }
    }
}
