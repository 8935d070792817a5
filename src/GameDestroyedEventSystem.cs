/*
 * Passes the Type value of a newly added Destroyed component to the destroyed-listeners on the
 * same game entity.
 */
using System.Collections.Generic;
using Entitas;

public sealed class GameDestroyedEventSystem : ReactiveSystem<GameEntity> {

    readonly System.Collections.Generic.List<IGameDestroyedListener> _listenerBuffer;

    public GameDestroyedEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new System.Collections.Generic.List<IGameDestroyedListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Destroyed.Added());
    }

    protected override bool Filter(GameEntity entity) {
        // A Destroyed entity without GameDestroyedListener is collected but produces no callback.
        return entity.hasDestroyed && entity.hasGameDestroyedListener;
    }

    protected override void Execute(System.Collections.Generic.List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.destroyed;
            _listenerBuffer.Clear();
            // The buffer is shared across entities and cleared each time, so it only ever holds
            // one entity's listeners.
            _listenerBuffer.AddRange(e.gameDestroyedListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnDestroyed(e, component.Type);
            }
        }
    }
}
