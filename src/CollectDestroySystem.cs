/*
 * Asks the game service to refresh the UI whenever obstacle or dart info components are added to
 * or removed from game entities, once per batch however many entities changed. Filter accepts
 * every collected entity, including those whose component was just removed. TearDown deactivates
 * the collector so that it stops gathering changes.
 */
using System.Collections.Generic;
using Entitas;

public class CollectDestroySystem : ReactiveSystem<GameEntity>, ITearDownSystem
{
    private IGameService _gameService;

    public CollectDestroySystem(IContext<GameEntity> context) : base(context)
    {
        _gameService = Services.Singleton.GameService;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(
            GameMatcher.ObstacleInfo.AddedOrRemoved(),
            GameMatcher.DartInfo.AddedOrRemoved()
        );
    }

    protected override bool Filter(GameEntity entity)
    {
        return true;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        if (entities.Count > 0)
        {
            _gameService.NotifyUpdateUI();
        }
    }

    public void TearDown()
    {
        Deactivate();
    }
}
