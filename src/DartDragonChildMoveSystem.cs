/*
 * Keeps each dragon child dart on a leash of its Distance from its mother dart. Outside the leash
 * it steers the child back at the mother's speed; inside, it damps the child's velocity. Children
 * whose mother is missing, disabled or no longer a dart are left untouched that frame.
 */
using Entitas;
using UnityEngine;

public class DartDragonChildMoveSystem : IExecuteSystem
{
    private GameContext _context;
    private ITimeService _timeService;

    public DartDragonChildMoveSystem(GameContext context, ITimeService timeService)
    {
        _context = context;
        _timeService = timeService;
    }

    public void Execute()
    {
        var entities = _context.GetEntities(GameMatcher.DartDragonChild);
        foreach (var entity in entities)
        {
            var motherEntity = _context.GetEntityWithID(entity.dartDragonChild.MotherComponentID);
            if (motherEntity == null || !motherEntity.isEnabled || !motherEntity.hasDartInfo)
            {
                continue;
            }

            var childPos = entity.position.Position;
            var velocity = entity.velocity.Value;
            var maxDistance = entity.dartDragonChild.Distance;
            var motherPos = motherEntity.position.Position;
            var distance = Vector3.Distance(motherPos, childPos);
            // Beyond the leash, v2 is the velocity projected onto the direction to the mother.
            // When it points away (negative dot product), that part is removed. The velocity is
            // then damped by 0.95 and a pull toward the mother is added. The result is rescaled to
            // the mother's speed, so a mother with zero velocity stops the child.
            if (distance >= maxDistance)
            {
                var v1 = motherPos - childPos;
                var v2 = v1 * Vector3.Dot(v1, velocity) / Vector3.SqrMagnitude(v1);
                if (Vector3.Dot(v2, v1) < 0)
                {
                    velocity -= v2;
                }

                velocity *= 0.95f;
                // The pull grows with overshoot and is capped at 2. Example: a max of 2 and a
                // distance of 3 give 1 + 1/2 = 1.5.
                float scale = 1 + (distance - maxDistance) / maxDistance;
                scale = Mathf.Min(scale, 2);
                Vector3 direction = velocity + (motherPos - childPos) * scale;
                entity.velocity.Value = direction / Vector3.Magnitude(direction) *
                                                  Vector3.Magnitude(motherEntity.velocity.Value);
            }
            else if (distance < maxDistance * 0.5f)
            {
                entity.velocity.Value *= 0.9f;
            }
            else
            {
                entity.velocity.Value *= 0.95f;
            }

            // childPos and motherPos are the values captured at the start of this iteration. Any
            // excess over the leash moves the child straight toward the mother: for example, a
            // distance of 3 with a max of 2 moves it 1 unit.
            distance = Vector3.Distance(motherPos, childPos);
            if (distance > maxDistance)
            {
                entity.position.Position += (motherPos - childPos).normalized * (distance - maxDistance);
            }
        }
    }
}
