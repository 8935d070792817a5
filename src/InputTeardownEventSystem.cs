/*
 * Calls the teardown listeners of an input entity when its Teardown flag is set, passing only the
 * entity.
 */
using System.Collections.Generic;
using Entitas;

public sealed class InputTeardownEventSystem : ReactiveSystem<InputEntity> {

    readonly System.Collections.Generic.List<IInputTeardownListener> _listenerBuffer;

    public InputTeardownEventSystem(Contexts contexts) : base(contexts.input) {
        _listenerBuffer = new System.Collections.Generic.List<IInputTeardownListener>();
    }

    protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context) {
        return context.CreateCollector(InputMatcher.Teardown.Added());
    }

    protected override bool Filter(InputEntity entity) {
        // A flag test via isTeardown plus the listener check, both evaluated when the batch
        // executes.
        return entity.isTeardown && entity.hasInputTeardownListener;
    }

    protected override void Execute(System.Collections.Generic.List<InputEntity> entities) {
        foreach (var e in entities) {
            _listenerBuffer.Clear();
            // A copy of the list, so OnTeardown may remove listeners.
            _listenerBuffer.AddRange(e.inputTeardownListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnTeardown(e);
            }
        }
    }
}
