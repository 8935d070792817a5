/*
 * Notifies each entity's own cut-info listeners when a CutInfo component is added to or replaced
 * on a game entity, passing all of its fields.
 */
using System.Collections.Generic;
using Entitas;

public sealed class CutInfoEventSystem : ReactiveSystem<GameEntity> {

    readonly System.Collections.Generic.List<ICutInfoListener> _listenerBuffer;

    public CutInfoEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new System.Collections.Generic.List<ICutInfoListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.CutInfo.Added());
    }

    protected override bool Filter(GameEntity entity) {
        // Rechecked at execution: entities that lost CutInfo or have no listener component are
        // skipped.
        return entity.hasCutInfo && entity.hasCutInfoListener;
    }

    protected override void Execute(System.Collections.Generic.List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.cutInfo;
            _listenerBuffer.Clear();
            // Callbacks run over a copy, so a listener may unsubscribe itself without breaking the
            // loop.
            _listenerBuffer.AddRange(e.cutInfoListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnCutInfo(e, component.shapePoints1, component.shapePoints2, component.point1, component.point2, component.usingFirstShape, component.firstShapeIsToTheRightOfCut, component.cutInterval);
            }
        }
    }
}
