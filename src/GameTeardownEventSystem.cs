/*
 * Notifies a game entity's teardown listeners once the Teardown flag is added to that entity.
 */
using System.Collections.Generic;
using Entitas;

public sealed class GameTeardownEventSystem : ReactiveSystem<GameEntity> {

    readonly System.Collections.Generic.List<IGameTeardownListener> _listenerBuffer;

    public GameTeardownEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new System.Collections.Generic.List<IGameTeardownListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        // The collector matches only additions, so clearing the flag produces no callback.
        return context.CreateCollector(GameMatcher.Teardown.Added());
    }

    protected override bool Filter(GameEntity entity) {
        // Both the flag and a listener component must be present at execution time.
        return entity.isTeardown && entity.hasGameTeardownListener;
    }

    protected override void Execute(System.Collections.Generic.List<GameEntity> entities) {
        foreach (var e in entities) {
            _listenerBuffer.Clear();
            // Iterates a copy, so callbacks may modify the entity's listener list.
            _listenerBuffer.AddRange(e.gameTeardownListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnTeardown(e);
            }
        }
    }
}
