/*
 * Delivers the TipInfo of an added GameTips component to the tips listeners held by that same
 * gameInfo entity.
 */
using System.Collections.Generic;
using Entitas;

public sealed class GameTipsEventSystem : ReactiveSystem<GameInfoEntity> {

    readonly System.Collections.Generic.List<IGameTipsListener> _listenerBuffer;

    public GameTipsEventSystem(Contexts contexts) : base(contexts.gameInfo) {
        _listenerBuffer = new System.Collections.Generic.List<IGameTipsListener>();
    }

    protected override ICollector<GameInfoEntity> GetTrigger(IContext<GameInfoEntity> context) {
        return context.CreateCollector(GameInfoMatcher.GameTips.Added());
    }

    protected override bool Filter(GameInfoEntity entity) {
        // Skips entities whose GameTips was removed before execution or which have no listener
        // component.
        return entity.hasGameTips && entity.hasGameTipsListener;
    }

    protected override void Execute(System.Collections.Generic.List<GameInfoEntity> entities) {
        foreach (var e in entities) {
            var component = e.gameTips;
            _listenerBuffer.Clear();
            // Listeners are copied out first, so a callback that unsubscribes cannot break
            // iteration.
            _listenerBuffer.AddRange(e.gameTipsListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnGameTips(e, component.TipInfo);
            }
        }
    }
}
