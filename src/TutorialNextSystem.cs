/*
 * Advances the tutorial when a game entity gains TutorialNext, and destroys that trigger entity.
 * If the tutorial is not done, the next step is created from the tutorial list with the trigger's
 * Param. Otherwise all remaining steps and the tutorial entity are destroyed, completion is saved
 * under a key built from the level ID, and the game service is told the tutorial is finished.
 */
using System.Collections.Generic;
using Entitas;
using static BralaVik.GameBattleXmlData;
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
        return context.CreateCollector(GameMatcher.TutorialNext.Added());
    }

    protected override bool Filter(GameEntity entity)
    {
        // Skips triggers that are already destroyed, which also keeps the AddDestroyed call below
        // from adding the component twice.
        return !entity.hasDestroyed;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        var _contexts = Contexts.sharedInstance;
        foreach (var e in entities)
        {
            e.AddDestroyed(DestroyType.NormalDestroy);
            var tutorial = _contexts.game.tutorial;
            if (!tutorial.IsDone())
            {
                tutorial.Next();
                TutorialCreatorUtility.CreateTutorial(tutorial.TutorialLists[tutorial.TutorialIndex], tutorial.TutorialIndex, e.tutorialNext.Param);
            }
            else
            {
                ClearStep();
                Services.Singleton.GameService.Save<bool>($"tutorial_{tutorial.LevelID}", true);
                _contexts.game.tutorialEntity.AddDestroyed(DestroyType.NormalDestroy);
                Services.Singleton.GameService.TutorialDone();
            }
        }
    }

    protected void ClearStep()
    {
        var _contexts = Contexts.sharedInstance;
        var steps = _contexts.game.GetEntities(GameMatcher.TutorialStep);
        foreach (var step in steps)
        {
            // Entitas throws when a component is added twice, so steps that are already destroyed
            // are left alone.
            if (!step.hasDestroyed)
            {
                step.AddDestroyed(DestroyType.NormalDestroy);
            }
        }
    }
}
