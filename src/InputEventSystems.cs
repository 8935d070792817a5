/// <summary>
/// Wraps the only input-context event system, teardown, in a Feature.
/// </summary>
public sealed class InputEventSystems : Feature {

    public InputEventSystems(Contexts contexts) {
        Add(new InputTeardownEventSystem(contexts));
    }
}
