/*
 * Reports the current and total area from a SliceInfo component to the listeners on the same
 * game-info entity each time SliceInfo is added.
 */
using System.Collections.Generic;
using Entitas;

public sealed class SliceInfoEventSystem : ReactiveSystem<GameInfoEntity> {

    readonly List<ISliceInfoListener> _listenerBuffer;

    public SliceInfoEventSystem(Contexts contexts) : base(contexts.gameInfo) {
        _listenerBuffer = new System.Collections.Generic.List<ISliceInfoListener>();
    }

    protected override ICollector<GameInfoEntity> GetTrigger(IContext<GameInfoEntity> context) {
        return context.CreateCollector(GameInfoMatcher.SliceInfo.Added());
    }

    protected override bool Filter(GameInfoEntity entity) {
        // Entities collected but since stripped of SliceInfo or of their listener component are
        // skipped.
        return entity.hasSliceInfo && entity.hasSliceInfoListener;
    }

    protected override void Execute(List<GameInfoEntity> entities) {
        foreach (var e in entities) {
            var component = e.sliceInfo;
            // The buffer is reset per entity, so only this entity's listeners are called, and from
            // a copy that callbacks cannot disturb.
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.sliceInfoListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnSliceInfo(e, component.CurrentArea, component.TotalArea);
            }
        }
    }
}
