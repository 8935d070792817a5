/// <summary>
/// Bundles the six gameInfo-context event systems, including the any-target ItemShield one, into a
/// single Feature run in this order.
/// </summary>
public sealed class GameInfoEventSystems : Feature {

    public GameInfoEventSystems(Contexts contexts) {
        Add(new GameTipsEventSystem(contexts));
        Add(new ItemShieldEventSystem(contexts));
        Add(new SliceInfoEventSystem(contexts));
        Add(new StateInfoEventSystem(contexts));
        Add(new GameInfoTeardownEventSystem(contexts));
        Add(new VibrateEventSystem(contexts));
    }
}
