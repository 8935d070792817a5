/*
 * Removes entities in two stages. Execute counts down DestroyFrame on render and game entities and
 * marks each one Destroyed when it reaches zero. Cleanup then destroys every entity marked
 * Destroyed in both contexts. Because of this, anything marked during a frame, by this system or
 * by others, is removed at that frame's cleanup.
 */
using System.Collections.Generic;
using Entitas;

public class DestroyEntitySystem : IInitializeSystem, ICleanupSystem, IExecuteSystem
{
    private readonly Contexts _contexts;
    private IGroup<GameEntity> _gameGroup;
    private List<GameEntity> _gameBuffer;
    private IGroup<RenderEntity> _renderGroup;
    private List<RenderEntity> _renderBuffer;

    private IGroup<GameEntity> _gameTimeGroup;
    private IGroup<RenderEntity> _renderTimeGroup;
    
    
    public DestroyEntitySystem(Contexts contexts)
    {
        _contexts = contexts;
    }

    public void Initialize()
    {
        _gameGroup = _contexts.game.GetGroup(GameMatcher.Destroyed);
        _gameBuffer = new List<GameEntity>();
        _renderGroup = _contexts.render.GetGroup(RenderMatcher.Destroyed);
        _renderBuffer = new List<RenderEntity>();
        _gameTimeGroup = _contexts.game.GetGroup(GameMatcher.DestroyFrame);
        _renderTimeGroup = _contexts.render.GetGroup(RenderMatcher.DestroyFrame);
    }

    public void Cleanup()
    {
        // The group is copied into the reusable buffer first, so destroying entities does not
        // change the collection being looped over.
        foreach (var entity in _gameGroup.GetEntities(_gameBuffer))
        {
            entity.Destroy();
        }

        foreach (var entity in _renderGroup.GetEntities(_renderBuffer))
        {
            entity.Destroy();
        }
    }

    public void Execute()
    {
        foreach (var entity in _renderTimeGroup.GetEntities())
        {
            // Example: a Frame of 2 drops to 1 on the first Execute. It reaches 0 on the second,
            // and the entity is destroyed in that frame's Cleanup. A value of 1 or less expires on
            // the first Execute.
            entity.destroyFrame.Frame--;
            if (entity.destroyFrame.Frame <= 0)
            {
                entity.AddDestroyed(DestroyType.NormalDestroy);
            }
        }
        
        foreach (var entity in _gameTimeGroup.GetEntities())
        {
            entity.destroyFrame.Frame--;
            if (entity.destroyFrame.Frame <= 0)
            {
                entity.AddDestroyed(DestroyType.NormalDestroy);
            }
        }
    }
}
