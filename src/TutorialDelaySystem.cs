/*
 * Whenever a game entity holding a DELAYTIME tutorial step gains Destroyed, sends one DELAYTIME
 * tutorial event with no argument to the game service for each such entity.
 */
using System.Collections.Generic;
using Entitas;
using static BralaVik.GameBattleXmlData;
using UnityEngine;

public class TutorialDelaySystem : ReactiveSystem<GameEntity>
{
    public TutorialDelaySystem(IContext<GameEntity> context) : base(context)
    {
    }

    /// <summary>
    /// This overload takes a ready collector, so GetTrigger is not used to build one.
    /// </summary>
    public TutorialDelaySystem(ICollector<GameEntity> collector) : base(collector)
    {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.Destroyed);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasTutorialStep && entity.tutorialStep.Info.type == TutorialType.DELAYTIME;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        for (int i = 0; i < entities.Count; i++)
        {
            Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.DELAYTIME, null);
        }
    }
}
