/// <summary>
/// Groups the nine game-context event systems into one Feature; executing it drives each system in
/// the order added below.
/// </summary>
public sealed class GameEventSystems : Feature {

    public GameEventSystems(Contexts contexts) {
        Add(new GameColorEventSystem(contexts));
        Add(new CutInfoEventSystem(contexts));
        Add(new DartColorEventSystem(contexts));
        Add(new DartEffectEventSystem(contexts));
        Add(new GameDestroyedEventSystem(contexts));
        Add(new GameEffectStatusEventSystem(contexts));
        Add(new GamePositionEventSystem(contexts));
        Add(new RotateEventSystem(contexts));
        Add(new GameTeardownEventSystem(contexts));
    }
}
