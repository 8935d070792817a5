/*
 * Whenever EffectStatus is added to or replaced on a game entity, calls that entity's
 * effect-status listeners with the new Status.
 */
using System.Collections.Generic;
using Entitas;

public sealed class GameEffectStatusEventSystem : ReactiveSystem<GameEntity> {

    readonly System.Collections.Generic.List<IGameEffectStatusListener> _listenerBuffer;

    public GameEffectStatusEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new System.Collections.Generic.List<IGameEffectStatusListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.EffectStatus.Added());
    }

    protected override bool Filter(GameEntity entity) {
        // Filter runs when the batch executes, so components removed after collection are not
        // reported.
        return entity.hasEffectStatus && entity.hasGameEffectStatusListener;
    }

    protected override void Execute(System.Collections.Generic.List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.effectStatus;
            _listenerBuffer.Clear();
            // A snapshot of the listeners, so one callback unsubscribing another does not disturb
            // this loop.
            _listenerBuffer.AddRange(e.gameEffectStatusListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnEffectStatus(e, component.Status);
            }
        }
    }
}
