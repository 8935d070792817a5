/*
 * Removes a destroyed fission child from its mother's bookkeeping, shrinking the mother's child ID
 * array by one and lowering its child count. Children carrying a recovery component are filtered
 * out, so children recalled by the mother keep their slot. A mother that is missing, disabled or
 * no longer a dart is skipped.
 */
using System.Collections.Generic;
using Entitas;

public class DartFissionChildDestorySystem : ReactiveSystem<GameEntity>
{
    private readonly GameContext _context;
    
    public DartFissionChildDestorySystem(IContext<GameEntity> context) : base(context)
    {
        _context = (GameContext)context;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Destroyed, GameMatcher.DartFissionChild));
    }

    protected override bool Filter(GameEntity entity)
    {
        return !entity.hasDartFissionRecovery;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (GameEntity entity in entities)
        {
            GameEntity mother = _context.GetEntityWithID(entity.dartFissionChild.MotherComponentID);
            if (mother == null || !mother.isEnabled|| !mother.hasDartInfo)
            {
                continue;
            }

            int[] ids = mother.dartFission.FissionChildComponentIDs;
            // The new array is one shorter and copies every ID except this child's. Example: [4,
            // 7, 9] without 7 gives [4, 9]. This relies on the child's ID appearing in the
            // mother's array.
            int[] subIds = new int[ids.Length - 1];
            int index = 0;
            foreach (var childId in ids)
            {
                if (childId != entity.iD.ID)
                {
                    subIds[index] = childId;
                    index++;
                }
            }

            mother.dartFission.FissionChildCount--;
            mother.dartFission.FissionChildComponentIDs = subIds;
        }
    }
}
