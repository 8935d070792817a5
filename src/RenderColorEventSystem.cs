/*
 * Sends each Color added to a render entity to that render entity's own color listeners;
 * game-context colors go through GameColorEventSystem instead.
 */
using System.Collections.Generic;
using Entitas;

public sealed class RenderColorEventSystem : ReactiveSystem<RenderEntity> {

    readonly System.Collections.Generic.List<IRenderColorListener> _listenerBuffer;

    public RenderColorEventSystem(Contexts contexts) : base(contexts.render) {
        _listenerBuffer = new System.Collections.Generic.List<IRenderColorListener>();
    }

    protected override ICollector<RenderEntity> GetTrigger(IContext<RenderEntity> context) {
        return context.CreateCollector(RenderMatcher.Color.Added());
    }

    protected override bool Filter(RenderEntity entity) {
        // Entities that lost Color or have no listeners by execution time are dropped.
        return entity.hasColor && entity.hasRenderColorListener;
    }

    protected override void Execute(System.Collections.Generic.List<RenderEntity> entities) {
        foreach (var e in entities) {
            var component = e.color;
            _listenerBuffer.Clear();
            // Callbacks iterate a copy, so they may subscribe or unsubscribe freely.
            _listenerBuffer.AddRange(e.renderColorListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnColor(e, component.Color);
            }
        }
    }
}
