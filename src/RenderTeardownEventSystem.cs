/*
 * Tells each teardown listener on a render entity that the entity was flagged Teardown; the flag
 * carries no data, so only the entity is passed.
 */
using System.Collections.Generic;
using Entitas;

public sealed class RenderTeardownEventSystem : ReactiveSystem<RenderEntity> {

    readonly List<IRenderTeardownListener> _listenerBuffer;

    public RenderTeardownEventSystem(Contexts contexts) : base(contexts.render) {
        _listenerBuffer = new List<IRenderTeardownListener>();
    }

    protected override ICollector<RenderEntity> GetTrigger(IContext<RenderEntity> context) {
        return context.CreateCollector(RenderMatcher.Teardown.Added());
    }

    protected override bool Filter(RenderEntity entity) {
        // Teardown is a flag, hence isTeardown instead of a has-check; the listener must also
        // still be present when Execute runs.
        return entity.isTeardown && entity.hasRenderTeardownListener;
    }

    protected override void Execute(List<RenderEntity> entities) {
        foreach (var e in entities) {
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.renderTeardownListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnTeardown(e);
            }
        }
    }
}
