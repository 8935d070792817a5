/*
 * Calls the teardown listeners of a gameInfo entity when the Teardown flag is set on it. No data
 * besides the entity is passed.
 */
using System.Collections.Generic;
using Entitas;

public sealed class GameInfoTeardownEventSystem : ReactiveSystem<GameInfoEntity> {

    readonly System.Collections.Generic.List<IGameInfoTeardownListener> _listenerBuffer;

    public GameInfoTeardownEventSystem(Contexts contexts) : base(contexts.gameInfo) {
        _listenerBuffer = new System.Collections.Generic.List<IGameInfoTeardownListener>();
    }

    protected override ICollector<GameInfoEntity> GetTrigger(IContext<GameInfoEntity> context) {
        return context.CreateCollector(GameInfoMatcher.Teardown.Added());
    }

    protected override bool Filter(GameInfoEntity entity) {
        // Teardown is a flag, so it is tested with isTeardown rather than a has-check.
        return entity.isTeardown && entity.hasGameInfoTeardownListener;
    }

    protected override void Execute(System.Collections.Generic.List<GameInfoEntity> entities) {
        foreach (var e in entities) {
            _listenerBuffer.Clear();
            // Copying lets a listener unsubscribe itself during OnTeardown.
            _listenerBuffer.AddRange(e.gameInfoTeardownListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnTeardown(e);
            }
        }
    }
}
