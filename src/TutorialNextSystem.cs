using System.Collections.Generic;
using Entitas;
using BralaVik.GameBattleXmlData;
using UnityEngine;

public class TutorialNextSystem : ReactiveSystem<GameEntity>
{
    public TutorialNextSystem(IContext<GameEntity> context) : base(context)
    {
    }

    public TutorialNextSystem(ICollector<GameEntity> collector) : base(collector)
    {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.Destroyed);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasTutorialStep && entity.tutorialStep.Info.type == TutorialType.NEXT;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        for (int i = 0; i < entities.Count; i++)
        {
            Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.NEXT, null);
        }
    }
}
