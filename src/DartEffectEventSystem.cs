/*
 * Forwards a newly added DartEffect component's effect node name to the listeners kept on that
 * same game entity.
 */
using System.Collections.Generic;
using Entitas;

public sealed class DartEffectEventSystem : ReactiveSystem<GameEntity> {

    readonly System.Collections.Generic.List<IDartEffectListener> _listenerBuffer;

    public DartEffectEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new System.Collections.Generic.List<IDartEffectListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        // Collects entities when DartEffect is added; replacing the component counts as an add in
        // Entitas.
        return context.CreateCollector(GameMatcher.DartEffect.Added());
    }

    protected override bool Filter(GameEntity entity) {
        return entity.hasDartEffect && entity.hasDartEffectListener;
    }

    protected override void Execute(System.Collections.Generic.List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.dartEffect;
            _listenerBuffer.Clear();
            // Copied first, because a listener removing itself would otherwise change the list
            // mid-loop and throw.
            _listenerBuffer.AddRange(e.dartEffectListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnDartEffect(e, component.EffectNodeName);
            }
        }
    }
}
