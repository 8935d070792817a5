/*
 * Moves each recalled fission child (one with a recovery component) straight toward its mother and
 * destroys it once it is within 0.5 units. Its regular DartMove flag is turned off while it is
 * recalled. If the mother no longer exists, the flag is turned back on so the child moves on its
 * own again. Children already marked destroyed are skipped.
 */
using Entitas;
using UnityEngine;

public class DartFissionChildMoveSystem : IExecuteSystem
{
    private GameContext _context;
    private GameEntity[] _collection;
    private ITimeService _timeService;

    public DartFissionChildMoveSystem(GameContext context)
    {
        _context = context;
        _timeService = Services.Singleton.TimeService;
    }

    public void Execute()
    {
        _collection = _context.GetEntities(GameMatcher.DartFissionRecovery);
        foreach (GameEntity entity in _collection)
        {
            if (entity.hasDestroyed)
            {
                continue;
            }

            if (entity.isDartMove)
            {
                entity.isDartMove = false;
            }

            var mother = _context.GetEntityWithID(entity.dartFissionChild.MotherComponentID);
            if (mother == null)
            {
                entity.isDartMove = true;
                continue;
            }

            // The mother's position is reduced to 2D for the distance and the movement target.
            var pos = new Vector2(mother.position.Position.x, mother.position.Position.y);

            var distance = Vector3.Distance(pos, entity.position.Position);
            if (distance < 0.5f)
            {
                entity.AddDestroyed(DestroyType.NormalDestroy);
                continue;
            }

            // MoveTowards never overshoots the target. Example: a FissionSpeed of 4 and a delta of
            // 0.02 s move the child 0.08 units this frame.
            Vector2 position = Vector3.MoveTowards(entity.position.Position, pos,
                entity.dartFissionChild.FissionSpeed * _timeService.DeltaTime());
            entity.ReplacePosition(position);
        }
    }
}
