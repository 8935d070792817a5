/*
 * Pushes a game entity's Rotate value to the rotate listeners attached to that same entity
 * whenever a Rotate component is added.
 */
using System.Collections.Generic;
using Entitas;

public sealed class RotateEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IRotateListener> _listenerBuffer;

    public RotateEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new List<IRotateListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Rotate.Added());
    }

    protected override bool Filter(GameEntity entity) {
        return entity.hasRotate && entity.hasRotateListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.rotate;
            // Listeners are copied into the shared buffer first, since a callback that removes
            // itself would otherwise change the list being enumerated.
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.rotateListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnRotate(e, component.Value);
            }
        }
    }
}
