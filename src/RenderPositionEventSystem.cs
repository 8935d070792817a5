/*
 * Forwards a render entity's Position value to each of its own position listeners when a Position
 * component is added.
 */
using System.Collections.Generic;
using Entitas;

public sealed class RenderPositionEventSystem : ReactiveSystem<RenderEntity> {

    readonly List<IRenderPositionListener> _listenerBuffer;

    public RenderPositionEventSystem(Contexts contexts) : base(contexts.render) {
        _listenerBuffer = new List<IRenderPositionListener>();
    }

    protected override ICollector<RenderEntity> GetTrigger(IContext<RenderEntity> context) {
        return context.CreateCollector(RenderMatcher.Position.Added());
    }

    protected override bool Filter(RenderEntity entity) {
        // Both checks matter: the trigger only watches Position, so entities without listeners
        // must be filtered out here.
        return entity.hasPosition && entity.hasRenderPositionListener;
    }

    protected override void Execute(List<RenderEntity> entities) {
        foreach (var e in entities) {
            var component = e.position;
            // Cleared per entity so listeners of the previous entity are not called again; the
            // copy also survives listeners unsubscribing mid-loop.
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.renderPositionListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnPosition(e, component.Position);
            }
        }
    }
}
