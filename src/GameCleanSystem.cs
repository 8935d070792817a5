/*
 * Reacts to an input entity gaining the Clean component by setting the Teardown flag on every
 * entity in the game, render, gameInfo and input contexts, and leaves their removal to whichever
 * systems act on that flag. When the feature is torn down, it destroys all entities in every
 * context instead. Each context is handled in its own try block, so an exception is logged and the
 * remaining contexts are still cleared.
 */
using System;
using System.Collections.Generic;
using Entitas;

public sealed class GameCleanSystem : ReactiveSystem<InputEntity>, ITearDownSystem
{
    private readonly Contexts _contexts;

    private ILogService _logService;
    
    public GameCleanSystem(Contexts contexts, ILogService logService) : base(contexts.input)
    {
        _contexts = contexts;
        _logService = logService;
    }

    protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context)
    {
        return context.CreateCollector(InputMatcher.Clean);
    }

    /// <summary>
    /// Every collected entity passes, so any Clean trigger in a frame causes one full sweep, no
    /// matter which input entity carried it.
    /// </summary>
    protected override bool Filter(InputEntity entity)
    {
        return true;
    }

    protected override void Execute(List<InputEntity> entities)
    {

        foreach (var gameEntity in _contexts.game.GetEntities())
        {
            gameEntity.isTeardown = true;
        }

        foreach (var renderEntity in _contexts.render.GetEntities())
        {
            renderEntity.isTeardown = true;
        }

        foreach (var gameInfoEntity in _contexts.gameInfo.GetEntities())
        {
            gameInfoEntity.isTeardown = true;
        }
        
        
        
        foreach (var inputEntity in _contexts.input.GetEntities())
        {
            inputEntity.isTeardown = true;
        }
    }

    public void TearDown()
    {
        foreach (var context in  _contexts.allContexts)
        {
            try
            {
                context.DestroyAllEntities();
                
            }
            catch (Exception e)
            {
                _logService.Error(e);
            }

        }
    }
}
