/// <summary>
/// Collects the five render-context event systems into one Feature, executed in the order they are
/// added.
/// </summary>
public sealed class RenderEventSystems : Feature {

    public RenderEventSystems(Contexts contexts) {
        Add(new RenderColorEventSystem(contexts));
        Add(new RenderDestroyedEventSystem(contexts));
        Add(new RenderEffectStatusEventSystem(contexts));
        Add(new RenderPositionEventSystem(contexts));
        Add(new RenderTeardownEventSystem(contexts));
    }
}
