/*
 * Calls every listener registered on a render entity with the new Status whenever an EffectStatus
 * component is added to that entity.
 */
using System.Collections.Generic;
using Entitas;

public sealed class RenderEffectStatusEventSystem : ReactiveSystem<RenderEntity> {

    readonly List<IRenderEffectStatusListener> _listenerBuffer;

    public RenderEffectStatusEventSystem(Contexts contexts) : base(contexts.render) {
        _listenerBuffer = new List<IRenderEffectStatusListener>();
    }

    protected override ICollector<RenderEntity> GetTrigger(IContext<RenderEntity> context) {
        return context.CreateCollector(RenderMatcher.EffectStatus.Added());
    }

    protected override bool Filter(RenderEntity entity) {
        // Entities without the listener component are dropped here rather than in the trigger,
        // which watches only EffectStatus.
        return entity.hasEffectStatus && entity.hasRenderEffectStatusListener;
    }

    protected override void Execute(List<RenderEntity> entities) {
        foreach (var e in entities) {
            var component = e.effectStatus;
            // The reused buffer holds a copy of the listener list, so callbacks may change the
            // original while it is walked.
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.renderEffectStatusListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnEffectStatus(e, component.Status);
            }
        }
    }
}
