/*
 * Notifies the listeners stored on a render entity when a Destroyed component is added to it,
 * passing them the component's Type.
 */
using System.Collections.Generic;
using Entitas;

public sealed class RenderDestroyedEventSystem : ReactiveSystem<RenderEntity> {

    readonly List<IRenderDestroyedListener> _listenerBuffer;

    public RenderDestroyedEventSystem(Contexts contexts) : base(contexts.render) {
        _listenerBuffer = new List<IRenderDestroyedListener>();
    }

    protected override ICollector<RenderEntity> GetTrigger(IContext<RenderEntity> context) {
        return context.CreateCollector(RenderMatcher.Destroyed.Added());
    }

    protected override bool Filter(RenderEntity entity) {
        // Rechecks at execution time, since the component or the listener list may have been
        // removed after the entity was collected.
        return entity.hasDestroyed && entity.hasRenderDestroyedListener;
    }

    protected override void Execute(List<RenderEntity> entities) {
        foreach (var e in entities) {
            var component = e.destroyed;
            // Copying into a reused buffer lets a listener unsubscribe during its callback without
            // breaking the loop below.
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.renderDestroyedListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnDestroyed(e, component.Type);
            }
        }
    }
}
