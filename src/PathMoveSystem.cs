/*
 * Moves each entity that has PathMove and Position along its waypoint list every frame, bouncing
 * between the first and last points. Unless the entity is flagged IgnoreObstruct, it is first
 * tested as a circle against the main shape's outline. On contact it is pushed out and its
 * direction reversed. Initialize expects the single MainInfo entity created by GameInitSystem to
 * exist already.
 */
using Entitas;
using UnityEngine;
using iSlash;

public class PathMoveSystem :IInitializeSystem, IExecuteSystem
{
    private GameContext context;
    private GameEntity _main;
    private ITimeService _timeService;
    private IGroup<GameEntity> entitys;
    public PathMoveSystem(GameContext context)
    {
        this.context = context;
        this._timeService = Services.Singleton.TimeService;
    }
    public void Initialize()
    {
        _main = context.GetGroup(GameMatcher.MainInfo).GetSingleEntity();
        entitys =
            context.GetGroup(GameMatcher.AllOf(GameMatcher.PathMove,GameMatcher.Position));    }

    public void Execute()
    {
        foreach (GameEntity entity in entitys.GetEntities())
        {            
            //运动分为了两种 一种是storycode中写好的 一种是击破移动镖的时候反弹机制
            var path = entity.pathMove;
            var position = entity.position;
            var positionInfo = position.Position;
           
            //先进行碰撞运算 这是不到的点肯定是临时性的
            //从layer2层的调用到layer4层的调用改变其方法
            if (!entity.isIgnoreObstruct)
            {
                Vector2 interVector = Vector2.zero;
                float interLength =0.1f;

                // The 0.45 radius applies only to entities that have neither dart info nor an
                // electric pod.
                float radius = 0.45f;
                if (entity.hasDartInfo)
                {
                    radius = entity.dartInfo.Radius;
                }
                else if (entity.hasElectricPod)
                {
                    radius = entity.electricPod.radius;
                }
                SlashMath.CircleSegmentIntersectionVector(_main.shapeInfo.shapes, true, entity.position.Position,
                    radius, ref interLength, ref interVector);

                if (interVector.x != 0||interVector.y != 0)
                {
                    // On contact, the target index steps back toward where the entity came from,
                    // clamped to the path ends, and the status flips. For example, moving From
                    // toward index 3 becomes To toward index 2.
                    if (path.Status== MoveFromToStatus.From)
                    {
                        entity.pathMove.CurrTargetPathIndex = System.Math.Max(entity.pathMove.CurrTargetPathIndex - 1, 0);
                        entity.pathMove.Status = MoveFromToStatus.To;
                    }
                    else
                    {
                        entity.pathMove.CurrTargetPathIndex = System.Math.Min(entity.pathMove.CurrTargetPathIndex + 1, path.Path.Count - 1);
                        entity.pathMove.Status = MoveFromToStatus.From;
                    }
                    // The push-out only changes this frame's starting point for MoveTowards below.
                    positionInfo -= interVector;
                }    
            }

            var pathList = path.Path;
            //根据长度自动反弹
            if (path.Status==MoveFromToStatus.From)
            {
                if (entity.position.Position==pathList[path.CurrTargetPathIndex])
                {
                    if (path.CurrTargetPathIndex == pathList.Count - 1)
                    {
                        entity.pathMove.Status = MoveFromToStatus.To;
                    }
                    else
                    {
                        entity.pathMove.CurrTargetPathIndex++;
                    }
                }    
            }
            else
            {
                if (entity.position.Position == pathList[path.CurrTargetPathIndex])
                {
                    if (path.CurrTargetPathIndex == 0)
                    {
                        entity.pathMove.Status = MoveFromToStatus.From;
                    }    
                    else
                    {
                        entity.pathMove.CurrTargetPathIndex--;
                    }
                }
            }
            // MoveTowards never overshoots, so the entity lands on the waypoint, which the arrival
            // check relies on in the next frame. For example, speed 2 with a delta of 0.5 moves it
            // at most 1 unit.
            entity.ReplacePosition(Vector3.MoveTowards(positionInfo,
                pathList[path.CurrTargetPathIndex], path.Speed *this._timeService.DeltaTime()));
        }
    }
}
