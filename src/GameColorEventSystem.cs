/*
 * Tells a game entity's own color listeners about each Color component added to it, passing the
 * new color value.
 */
using System.Collections.Generic;
using Entitas;

public sealed class GameColorEventSystem : ReactiveSystem<GameEntity> {

    readonly System.Collections.Generic.List<IGameColorListener> _listenerBuffer;

    public GameColorEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new System.Collections.Generic.List<IGameColorListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Color.Added());
    }

    protected override bool Filter(GameEntity entity) {
        // Both checks are needed: the collector only remembers that Color was added, not that it
        // is still there or that anyone listens.
        return entity.hasColor && entity.hasGameColorListener;
    }

    protected override void Execute(System.Collections.Generic.List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.color;
            _listenerBuffer.Clear();
            // Iterating a copy lets callbacks add or remove listeners mid-loop.
            _listenerBuffer.AddRange(e.gameColorListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnColor(e, component.Color);
            }
        }
    }
}
