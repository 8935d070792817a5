/*
 * Broadcasts each added Vibrate component, with its Time and Impact, to all listeners found
 * through a group of listener entities, not just the vibrating entity's own. Two vibrating
 * entities and three listener entities with one listener each give six OnVibrate calls.
 */
using System.Collections.Generic;
using Entitas;

public sealed class VibrateEventSystem : ReactiveSystem<GameInfoEntity> {

    readonly IGroup<GameInfoEntity> _listeners;
    readonly List<GameInfoEntity> _entityBuffer;
    readonly List<IVibrateListener> _listenerBuffer;

    public VibrateEventSystem(Contexts contexts) : base(contexts.gameInfo) {
        _listeners = contexts.gameInfo.GetGroup(GameInfoMatcher.VibrateListener);
        _entityBuffer = new System.Collections.Generic.List<GameInfoEntity>();
        _listenerBuffer = new System.Collections.Generic.List<IVibrateListener>();
    }

    protected override ICollector<GameInfoEntity> GetTrigger(IContext<GameInfoEntity> context) {
        return context.CreateCollector(GameInfoMatcher.Vibrate.Added());
    }

    protected override bool Filter(GameInfoEntity entity) {
        // No listener check here, because the listeners live on other entities gathered by the
        // group.
        return entity.hasVibrate;
    }

    protected override void Execute(List<GameInfoEntity> entities) {
        foreach (var e in entities) {
            var component = e.vibrate;
            // The group's members are copied into a reused buffer, so listener entities joining or
            // leaving the group during callbacks do not disturb this loop.
            foreach (var listenerEntity in _listeners.GetEntities(_entityBuffer)) {
                _listenerBuffer.Clear();
                _listenerBuffer.AddRange(listenerEntity.vibrateListener.value);
                foreach (var listener in _listenerBuffer) {
                    listener.OnVibrate(e, component.Time, component.Impact);
                }
            }
        }
    }
}
