/*
 * Delivers the State value of a game-info entity to that entity's state listeners whenever a
 * StateInfo component is added.
 */
using System.Collections.Generic;
using Entitas;

public sealed class StateInfoEventSystem : ReactiveSystem<GameInfoEntity> {

    readonly List<IStateInfoListener> _listenerBuffer;

    public StateInfoEventSystem(Contexts contexts) : base(contexts.gameInfo) {
        _listenerBuffer = new System.Collections.Generic.List<IStateInfoListener>();
    }

    protected override ICollector<GameInfoEntity> GetTrigger(IContext<GameInfoEntity> context) {
        return context.CreateCollector(GameInfoMatcher.StateInfo.Added());
    }

    protected override bool Filter(GameInfoEntity entity) {
        // The trigger only sees StateInfo, so entities with no listener component are discarded
        // here.
        return entity.hasStateInfo && entity.hasStateInfoListener;
    }

    protected override void Execute(List<GameInfoEntity> entities) {
        foreach (var e in entities) {
            var component = e.stateInfo;
            // Snapshotting the listener list lets a listener unsubscribe or add another listener
            // during OnStateInfo without invalidating the loop.
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.stateInfoListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnStateInfo(e, component.State);
            }
        }
    }
}
