/*
 * Broadcasts ItemShield additions on any gameInfo entity to every listener on every entity in the
 * ItemShieldListener group, passing the Add and Count fields. Changed entities and listener
 * entities are independent: with two changed entities and three listener entities, listeners are
 * visited across six rounds.
 */
using System.Collections.Generic;
using Entitas;

public sealed class ItemShieldEventSystem : ReactiveSystem<GameInfoEntity> {

    readonly IGroup<GameInfoEntity> _listeners;
    readonly System.Collections.Generic.List<GameInfoEntity> _entityBuffer;
    readonly System.Collections.Generic.List<IItemShieldListener> _listenerBuffer;

    public ItemShieldEventSystem(Contexts contexts) : base(contexts.gameInfo) {
        _listeners = contexts.gameInfo.GetGroup(GameInfoMatcher.ItemShieldListener);
        _entityBuffer = new System.Collections.Generic.List<GameInfoEntity>();
        _listenerBuffer = new System.Collections.Generic.List<IItemShieldListener>();
    }

    protected override ICollector<GameInfoEntity> GetTrigger(IContext<GameInfoEntity> context) {
        return context.CreateCollector(GameInfoMatcher.ItemShield.Added());
    }

    protected override bool Filter(GameInfoEntity entity) {
        // There is no listener check here, because listeners live on other entities.
        return entity.hasItemShield;
    }

    protected override void Execute(System.Collections.Generic.List<GameInfoEntity> entities) {
        foreach (var e in entities) {
            var component = e.itemShield;
            // GetEntities fills and returns the reusable buffer, so the group can change during
            // callbacks without disturbing this loop.
            foreach (var listenerEntity in _listeners.GetEntities(_entityBuffer)) {
                _listenerBuffer.Clear();
                _listenerBuffer.AddRange(listenerEntity.itemShieldListener.value);
                foreach (var listener in _listenerBuffer) {
                    listener.OnItemShield(e, component.Add, component.Count);
                }
            }
        }
    }
}
