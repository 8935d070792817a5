/*
 * Calls the DartColor listeners stored on the same game entity whenever DartColor is added,
 * handing them the color and interval time.
 */
using System.Collections.Generic;
using Entitas;

public sealed class DartColorEventSystem : ReactiveSystem<GameEntity> {

    readonly System.Collections.Generic.List<IDartColorListener> _listenerBuffer;

    public DartColorEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new System.Collections.Generic.List<IDartColorListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.DartColor.Added());
    }

    protected override bool Filter(GameEntity entity) {
        // Entities collected this frame but lacking a listener component, or having lost
        // DartColor, are dropped here.
        return entity.hasDartColor && entity.hasDartColorListener;
    }

    protected override void Execute(System.Collections.Generic.List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.dartColor;
            _listenerBuffer.Clear();
            // The snapshot keeps iteration valid if a callback edits the listener list.
            _listenerBuffer.AddRange(e.dartColorListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnDartColor(e, component.Color, component.IntervalTime);
            }
        }
    }
}
