/*
 * Moves every dart flagged DartMove by velocity times frame delta. It then resolves the dart's
 * circle against obstacle polygons and against the main shape: on overlap the velocity is
 * reflected and the target position is pushed out. Position is always written; velocity is written
 * only after a collision.
 */
using Entitas;
using iSlash;
using UnityEngine;

public class DartMoveSystem : IInitializeSystem, IExecuteSystem
{
    private Contexts _contexts;
    private ITimeService _timeService;
    private IGroup<GameEntity> _darts;
    private IGroup<GameEntity> _obstacles;
    private GameEntity _main;

    public DartMoveSystem(Contexts contexts, ITimeService timeService)
    {
        _contexts = contexts;
        _timeService = timeService;
    }
    
    public void Initialize()
    {
        _darts = _contexts.game.GetGroup(GameMatcher.AllOf(GameMatcher.DartInfo, GameMatcher.DartMove));
        _main = _contexts.game.GetGroup(GameMatcher.MainInfo).GetSingleEntity();
        _obstacles = _contexts.game.GetGroup(GameMatcher.ObstacleInfo);
    }

    public void Execute()
    {
        // The main shape entity is fetched again every frame instead of relying on the reference
        // cached in Initialize.
        _main = _contexts.game.GetGroup(GameMatcher.MainInfo).GetSingleEntity();
        var deltaTime = _timeService.DeltaTime();

        foreach (var dart in _darts.GetEntities())
        {
            var newPosition = new Vector2(dart.position.Position.x + dart.velocity.Value.x * deltaTime,
                dart.position.Position.y + dart.velocity.Value.y * deltaTime
            );
            // 和多边形碰撞
            CollideWithPoly(dart, newPosition);
        }
    }
    
    private void CollideWithPoly(GameEntity entity, Vector2 position)
    {
        var tangent = Vector2.zero;
        var velocity = entity.velocity.Value;
        var destination = position;
        var collided = false;
        // time and tangent are passed by reference to every intersection call below, so values
        // written by one call carry into the next.
        float time = 0.1f;

        if (!entity.isDartIgnoreObstacle)
        {
            foreach (var obstacle in _obstacles.GetEntities())
            {
                // IronEdge obstacles never deflect darts, and darts flagged to ignore obstacles
                // skip this whole loop.
                if (obstacle.obstacleInfo.Info.Type == ObstacleType.IronEdge)
                {
                    continue;
                }
                SlashMath.CircleSegmentIntersectionVector(obstacle.shapeInfo.shapes, false, destination,
                    entity.dartInfo.Radius, ref time, ref tangent);
                // A nonzero tangent means the circle overlaps. The velocity is reflected about the
                // perpendicular of the tangent, and the target is moved back by the tangent. Later
                // obstacles are tested from that corrected position.
                if (tangent.x != 0 || tangent.y != 0)
                {
                    velocity = SlashMath.ReflectVector(velocity, SlashMath.GetVectorPerpendicular(tangent));
                    destination = destination - tangent;
                    collided = true;
                }
            }
        }

        // The main shape is tested with the flag set to true, where obstacles use false. It is
        // tested from the target after obstacle correction.
        SlashMath.CircleSegmentIntersectionVector(_main.shapeInfo.shapes, true, destination, entity.dartInfo.Radius,
            ref time,
            ref tangent);
        if (tangent.x != 0 || tangent.y != 0)
        {
            // On a main-shape hit, the test is repeated from the uncorrected position. The
            // reflection is then computed from the dart's stored velocity, which discards any
            // obstacle reflection this frame.
            SlashMath.CircleSegmentIntersectionVector(_main.shapeInfo.shapes, true, position,
                entity.dartInfo.Radius, ref time, ref tangent);

            if (tangent.x != 0 || tangent.y != 0)
            {
                velocity = SlashMath.ReflectVector(entity.velocity.Value, SlashMath.GetVectorPerpendicular(tangent));
                
                destination = position - tangent;
            }

            // Set even when the repeated test finds nothing, so any obstacle reflection is still
            // written in that case.
            collided = true;
        }

        if (collided)
        {
            entity.ReplaceVelocity(velocity);
        }

        entity.ReplacePosition(destination);
    }
}
