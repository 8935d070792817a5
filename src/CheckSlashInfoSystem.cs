/*
 * Checks the player's swipe segment, from the input service's last position to its current one,
 * against hazards each frame and decides whether the slash goes on or is reset. On touch-down, a
 * touch outside the main shape marks the slash as Slashing and restamps its start time; a touch
 * inside while the status is still Normal does nothing. Otherwise the segment is tested against
 * the stars (only when inside the main shape), then obstacle edges, then electric links, and the
 * first hit ends the check. A hit, or a slash older than one second, calls Clear. A hit either
 * uses up one shield item or, while the battle is running, calls BattleOver to set the lose state.
 */
using System;
using System.Collections.Generic;
using Entitas;
using iSlash;
using UnityEngine;

public class CheckSlashInfoSystem : IInitializeSystem, IExecuteSystem
{
    private Contexts contexts;
    private InputEntity inputEntity;
    private GameEntity mainShapeEntity;
    private GameInfoEntity gameInfoEntity;
    private SlashInfoComponent slashInfoComponent;
    private IGroup<GameEntity> darts;
    private IGroup<GameEntity> obstacles;
    private IGroup<GameEntity> electrics;
    
    private ILogService logService;
    private IGameService gameService;
    private ITimeService timeService;
    private IInputService inputService;
    private ISoundService soundService;
    
    /// <summary>
    /// Reused by HandleUnbindObstacle for each cut attempt; it is cleared before every use, so no
    /// list is allocated per frame.
    /// </summary>
    private List<IntersectionPoint> tmpIntersection = new List<IntersectionPoint>();

    public CheckSlashInfoSystem(Contexts contexts)
    {
        this.contexts = contexts;
    }
    
    /// <summary>
    /// The input intersection entity, the main-shape entity and the slice-info entity must already
    /// exist here, because the cached references are used on every frame without further lookup.
    /// </summary>
    public void Initialize()
    {
        inputEntity = contexts.input.intersectionEntity;
        mainShapeEntity = contexts.game.GetGroup(GameMatcher.MainInfo).GetSingleEntity();
        gameInfoEntity = contexts.gameInfo.GetGroup(GameInfoMatcher.SliceInfo).GetSingleEntity();
        slashInfoComponent = contexts.game.slashInfo;

        darts = contexts.game.GetGroup(GameMatcher.DartInfo);
        electrics = contexts.game.GetGroup(GameMatcher.Electric);
        obstacles = contexts.game.GetGroup(GameMatcher.ObstacleInfo);

        slashInfoComponent.Status = SlashStatus.Normal;
        slashInfoComponent.FirstIntersectionTime = 0;

        logService = Services.Singleton.LogService;
        gameService = Services.Singleton.GameService;
        timeService = Services.Singleton.TimeService;
        inputService = Services.Singleton.InputService;
        soundService = Services.Singleton.SoundService;
    }

    public void Execute()
    {
        switch (inputService.CurTouchState)
        {
            case TouchState.TouchDown:
                // The name says "start point", but the test uses the current touch position, so
                // this is evaluated again on every touch-down frame.
                bool startPointInMainShape = CheckStartPointInMainShape();
                if (startPointInMainShape == false)
                {
                    // The timestamp is rewritten on every frame the touch is outside the main
                    // shape, so the one-second limit below measures time since the touch was last
                    // outside.
                    slashInfoComponent.Status = SlashStatus.Slashing;
                    slashInfoComponent.FirstIntersectionTime = timeService.RealtimeSinceStartup();
                }
                else if (slashInfoComponent.Status == SlashStatus.Normal && startPointInMainShape)
                {
                    return;
                }
                
                bool isCanBattle = true;
                
                // Example: the touch was last outside at 10.0 s and is now inside; at 11.0 s the
                // elapsed time is 1.0, which is at least 1, so the slash is cleared. While the
                // touch is outside, the elapsed time is about zero and this branch never fires.
                if (timeService.RealtimeSinceStartup() - slashInfoComponent.FirstIntersectionTime >= 1)
                {
                    isCanBattle = false;
                }
                else if (startPointInMainShape && CheckStarsCollides())
                {
                    isCanBattle = false;
                }
                else if (CheckObstacleCollides())
                {
                    isCanBattle = false;
                }
                else if (CheckElectricCollides())
                {
                    isCanBattle = false;
                }

                if (!isCanBattle)
                {
                    Clear();
                }
                break;
            case TouchState.TouchNone:
            case TouchState.TouchUp:
                Clear();
                break;
            default:
                // Any touch state other than these three throws.
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Each electric entity links two pod entities by ID, and the swipe is tested against the
    /// segment between the pods' positions. A shield is spent first if one is left. With no shield
    /// and a battle that isn't running, the hit is ignored and the loop moves on to the next link.
    /// </summary>
    private bool CheckElectricCollides()
    {
        foreach (var electric in electrics.GetEntities())
        {
            PositionComponent position1 = contexts.game.GetEntityWithID(electric.electric.PodComponentID1).position;
            PositionComponent position2 = contexts.game.GetEntityWithID(electric.electric.PodComponentID2).position;
            if (SlashMath.SegmentsIntersection(inputService.LastPos, inputService.CurPos,
                 new ShapePoint(position1.Position.x, position1.Position.y, ShapePointType.Normal),
                 new ShapePoint(position2.Position.x, position2.Position.y, ShapePointType.Normal),
                 out _))
            {
                if (contexts.gameInfo.hasItemShield && contexts.gameInfo.itemShield.Count > 0)
                {
                    logService.Debug(
                        $"-------------------> 切到电网 ，{Time.frameCount}<-------------------");
                    SubItemShield();
                    return true;
                }
                
                if (gameInfoEntity.stateInfo.State == BattleState.Battle_Running)
                {
                    gameInfoEntity.ReplaceGameTips(new TipsInfo(inputService.CurPos, Vector2.zero, TipsType.DeadDart));
                    BattleOver();
            
                    logService.Debug("electric lose. last : {0} curr : {1}",
                        inputService.LastPos, inputService.CurPos);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Walks every edge of every obstacle polygon; the modulo joins the last vertex back to the
    /// first, so a 4-point shape gives edges 0-1, 1-2, 2-3 and 3-0. The first edge the swipe
    /// crosses decides the result. True means the slash was stopped and Execute will Clear. False
    /// means there was no hit, or the power blade cut the obstacle and the slash continues.
    /// </summary>
    private bool CheckObstacleCollides()
    {
        foreach (GameEntity obstacle in obstacles.GetEntities())
        {
            int length = obstacle.shapeInfo.shapes.Length;
            for (int i = 0; i < length; i++)
            {
                ShapePoint a = obstacle.shapeInfo.shapes[i];
                ShapePoint b = obstacle.shapeInfo.shapes[(i + 1) % length];
                IntersectionPoint p;

                if (SlashMath.SegmentsIntersection(inputService.LastPos, inputService.CurPos, a, b, out p))
                {
                    // A hurt obstacle that is hit while the battle isn't running and with no
                    // shield left falls through to the power-blade and normal-edge handling below.
                    if (obstacle.hasShapeHurt && obstacle.shapeHurt.Status == ObstacleStatus.Hurt)
                    {
                        contexts.gameInfo.CreateEntity().AddVibrate(VibreateTime.MediumVibrateTime,Impact.Medium);
                        //触雷
                        if (contexts.gameInfo.hasItemShield &&  contexts.gameInfo.itemShield.Count > 0 )
                        {
                            logService.Debug(
                                $"-------------------> 切到火边 ，{Time.frameCount}<-------------------");
                            SubItemShield();
                            contexts.game.mainContrller.Controller.Shake(0.075f, 0.2f);
                            return true;
                        }

                        soundService.PlaySound("Effect_Battle_SliceOver");
                        if (gameInfoEntity.stateInfo.State == BattleState.Battle_Running)
                        {
                            gameInfoEntity.ReplaceGameTips(new TipsInfo(new Vector2(p.x, p.y), Vector2.zero, TipsType.DeadDart));
                            
                            BattleOver();
                            logService.Debug($"obstacle lose. last : {inputService.LastPos} curr : {inputService.CurPos}");
                            return true;
                        }
                    }

                    // With the power blade, the obstacle is cut instead of blocking the slash, and
                    // no sound, shake or edge effect is produced.
                    if (contexts.game.isItemPowerBlade)
                    {
                        HandleUnbindObstacle(inputService.LastPos, inputService.CurPos, obstacle);
                        return false;
                    }
                    gameService.SliceObstacle();
                    contexts.gameInfo.CreateEntity().AddVibrate(VibreateTime.LightVibrateTime,Impact.Light);
                    soundService.PlaySound("Effect_Battle_SliceFail");
                    RenderEntity render = contexts.render.CreateEntity();
                    // The effect faces from the last touch position to the hit point. Example: a
                    // hit point straight above LastPos gives atan2(positive, 0) = π/2, which is 90
                    // degrees.
                    float radian = Mathf.Atan2(p.y - inputService.LastPos.y, p.x - inputService.LastPos.x);
                    float degree = radian * 180 / Mathf.PI;
                    render.AddHeading(degree);
                    render.AddPosition(new Vector2(p.x, p.y));
                    render.AddAsset("P_ClickEdgeEffect");
                    // DestroyEntitySystem counts this down once per Execute, so the edge effect is
                    // marked for removal on the second frame.
                    render.AddDestroyFrame(2);
                    contexts.game.mainContrller.Controller.Shake(0.15f, 0.3f);

                    return true;
                }
            }
        }

        return false;
    }
    
    /// <summary>
    /// Splits an unbound obstacle along the swipe and keeps the piece that contains the obstacle's
    /// position. It destroys the obstacle when that piece is under 10% of the original area.
    /// Otherwise it stores the kept outline and the cut data for later use. Bound obstacles, fewer
    /// than two crossings, a failed slice or a refused cut angle leave the obstacle unchanged.
    /// </summary>
    private void HandleUnbindObstacle(Vector2 from, Vector2 to, GameEntity obstacle)
    {
        if (obstacle.obstacleInfo.Info.Bind)
        {
            return;
        }
        // 获取两个交点
        Vector2 line = (to - from).normalized * 0.2f;
        Vector2 from0 = from - line;
        Vector2 to1 = to + line;
        tmpIntersection.Clear();
        ShapeUtils.GetIntersections(obstacle.shapeInfo.shapes, from0, to1, ref tmpIntersection);
        if (tmpIntersection.Count<=1)
        {
            return;
        }

        ShapePoint[] cutShape0 = null;
        ShapePoint[] cutShape1 = null;
        var firstShapeIsToTheRightOfCut = false;
        var reverse = true;
        var polySlice = ShapeUtils.CanPolySlice(tmpIntersection[0], tmpIntersection[1], obstacle.shapeInfo.shapes, out cutShape0, out cutShape1,
            out firstShapeIsToTheRightOfCut);
        if (!polySlice)
        {
            return;
        }

        // After this block, cutShape0 is always the piece holding the obstacle's position. reverse
        // stays true only when no swap was needed.
        if (SlashMath.PointInPolygon(obstacle.position.Position, cutShape1))
        {
            var cache = cutShape0;
            cutShape0 = cutShape1;
            cutShape1 = cache;
            reverse = false;
        }

        // Example: with an originArea of 5, a kept piece under 0.5 destroys the obstacle. This
        // test runs before the angle limit, so a small piece is destroyed even if the cut angle
        // would have been refused.
        if (SlashMath.PolyArea(cutShape0) < 0.1f * obstacle.shapeInfo.originArea)
        {
            obstacle.AddDestroyed(DestroyType.NormalDestroy);
            return;
        }

        var position = obstacle.position.Position;
        var angle = obstacle.rotate.Value;
        // The swipe ends are moved into the obstacle's local frame: first translated by its
        // position, then rotated by minus its angle.
        var start = SlashMath.RotateVector(from - position, -angle);
        var end = SlashMath.RotateVector(to - position, -angle);
        
        var pointCount = cutShape0.Length;
        //最大角度限制
        if (!ShapeUtils.DoesObstacleAllowCut(obstacle, start, end, reverse, firstShapeIsToTheRightOfCut))
        {
            return;
        }
        
        // The vertex array is replaced only when the point count changes; otherwise the existing
        // array is overwritten in place below.
        if (pointCount != obstacle.mainShape.OriginVetices.Length)
        {
            obstacle.ReplaceMainShape(new ShapePoint[pointCount]);
        }

        for (var i = 0; i < cutShape0.Length; i++)
        {
            obstacle.mainShape.OriginVetices[i] = ShapePoint.Rotate(cutShape0[i] - position, -angle);
        }

        for (var i = 0; i < cutShape1.Length; i++)
        {
            // cutShape1 is converted to local coordinates in place, while cutShape0 keeps the
            // coordinates it had from the slice, and that is what goes into shapeInfo.
            cutShape1[i] = ShapePoint.Rotate(cutShape1[i] - position, -angle);
        }

        // The original area is carried over unchanged so that later cuts still compare against the
        // uncut size. The current area becomes the kept piece's area.
        obstacle.ReplaceShapeInfo(cutShape0, default, obstacle.shapeInfo.originArea, SlashMath.PolyArea(cutShape0));
        obstacle.ReplaceCutInfo(obstacle.mainShape.OriginVetices, cutShape1, start, end, reverse, firstShapeIsToTheRightOfCut, 0);
    }
    
    private bool CheckStartPointInMainShape()
    {
        return SlashMath.PointInPolygon(inputService.CurPos, mainShapeEntity.shapeInfo.shapes);
    }

    /// <summary>
    /// Darts whose dartSlash allows slashing are skipped. For any other dart, a swipe that touches
    /// its circle ends the slash: the result is true even when the battle isn't running and nothing
    /// else happens beyond the vibration.
    /// </summary>
    private bool CheckStarsCollides()
    {
        foreach (GameEntity dart in darts.GetEntities())
        {
            if (dart.dartSlash.CanSlash)
            {
                continue;
            }

            if (SlashMath.CircleCollidesSegment(dart.position.Position, dart.dartInfo.Radius,
                    inputService.LastPos, inputService.CurPos, out _))
            {
                
                
                if (contexts.gameInfo.hasItemShield && contexts.gameInfo.itemShield.Count > 0)
                {
                    logService.Debug(
                        $"-------------------> 切到不可切割手里剑 ，{Time.frameCount}<-------------------");
                    dart.ReplaceDartColor(Color.red,0);
                    SubItemShield();
                    contexts.gameInfo.CreateEntity().AddVibrate(VibreateTime.LightVibrateTime,Impact.Medium);
                    
                    return true;
                }
                
                contexts.gameInfo.CreateEntity().AddVibrate(VibreateTime.LightVibrateTime,Impact.Light);
                if (contexts.gameInfo.stateInfo.State == BattleState.Battle_Running)
                {
                    dart.ReplaceDartColor(Color.red, 1.5f);
                    
                    BattleOver();
                    gameInfoEntity.ReplaceGameTips(new TipsInfo(dart.position.Position, Vector2.zero, TipsType.DeadDart));
                    soundService.PlaySound("Effect_Battle_SliceStar");
                    logService.Debug("intersection lose. last : {0} curr : {1}",
                        inputService.LastPos, inputService.CurPos);
                }

                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Also clears the slash. The prefix decrement lowers the existing component's Count and then
    /// passes the new value to the replace, so 2 becomes 1. Callers check Count &gt; 0 before
    /// calling.
    /// </summary>
    private void SubItemShield()
    {
        Clear();
        contexts.gameInfo.ReplaceItemShield(false,--contexts.gameInfo.itemShield.Count);
        logService.Debug($"-------------------> 使用盾 ，{Time.frameCount}<-------------------");
        
    }

    /// <summary>
    /// Clears the slash before switching the battle to the lose state. Callers reach this only
    /// while the state is Battle_Running.
    /// </summary>
    private void BattleOver()
    {
        Clear();
        gameInfoEntity.ReplaceStateInfo(BattleState.Battle_Lose);
        contexts.gameInfo.CreateEntity().AddVibrate(VibreateTime.MediumVibrateTime,Impact.Heavy);
          logService.Debug(
                        $"-------------------> 游戏失败 ，{Time.frameCount}<-------------------");

    }

    /// <summary>
    /// Resets the slash timer and status and empties the recorded intersection points on the input
    /// entity, so the next slash starts with no history.
    /// </summary>
    private void Clear()
    {
        slashInfoComponent.Status = SlashStatus.Normal;
        slashInfoComponent.FirstIntersectionTime = 0;
        inputEntity.intersection.IntList.Clear();
        inputEntity.intersection.LastPoint = IntersectionPoint.zero;
    }
}
