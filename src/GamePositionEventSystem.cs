/*
 * Sends the Position value to a game entity's own position listeners each time Position is added
 * or replaced.
 */
using System.Collections.Generic;
using Entitas;

public sealed class GamePositionEventSystem : ReactiveSystem<GameEntity> {

    readonly System.Collections.Generic.List<IGamePositionListener> _listenerBuffer;

    public GamePositionEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new System.Collections.Generic.List<IGamePositionListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Position.Added());
    }

    protected override bool Filter(GameEntity entity) {
        // Entities that moved without a listener component are filtered out, so Execute never
        // reads a missing listener component.
        return entity.hasPosition && entity.hasGamePositionListener;
    }

    protected override void Execute(System.Collections.Generic.List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.position;
            _listenerBuffer.Clear();
            // The copy keeps the loop valid when a callback edits gamePositionListener.value.
            _listenerBuffer.AddRange(e.gamePositionListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnPosition(e, component.Position);
            }
        }
    }
}
