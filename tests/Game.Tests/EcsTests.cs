/*
 * Drives the game's entity systems by hand, one Execute per frame, and checks what their listeners
 * hear. The clean system stays idle until an input entity carries the clean flag; then each
 * listener hears one teardown, and TearDown empties both contexts. A dart with a destroy delay
 * reaches its listener as a normal destroy, then leaves every group, the ID index and the context.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The battle's entity code on the Entitas stand-in: the game's clean and destroy systems and the
/// event systems that tell their listeners.
/// </summary>
[Collection("game")]
public class EcsTests
{
    /// <summary>
    /// Records each callback as a string, so a test can check how many calls came and of which
    /// kind, in order.
    /// </summary>
    private class Listener : IGameTeardownListener, IGameDestroyedListener
    {
        public readonly List<string> Heard = new List<string>();

        public void OnTeardown(GameEntity entity) { Heard.Add("teardown"); }

        public void OnDestroyed(GameEntity entity, DestroyType type) { Heard.Add("destroyed " + type); }
    }

    [Fact]
    public void CleanTearsEveryEntityDownOncePerTrigger()
    {
        Contexts contexts = new Contexts();
        GameCleanSystem clean = new GameCleanSystem(contexts, new LogService());
        GameTeardownEventSystem teardown = new GameTeardownEventSystem(contexts);
        Listener first = new Listener();
        Listener second = new Listener();
        contexts.game.CreateEntity().AddGameTeardownListener(first);
        contexts.game.CreateEntity().AddGameTeardownListener(second);

        // With no clean flag set yet, a frame of clean and teardown must leave both listeners
        // silent.
        clean.Execute();
        teardown.Execute();
        Assert.Empty(first.Heard);

        contexts.input.CreateEntity().isClean = true;
        clean.Execute();
        teardown.Execute();
        // A second frame after the same single flag shows the teardown is not sent again.
        clean.Execute();
        teardown.Execute();
        Assert.Equal(new[] { "teardown" }, first.Heard);
        Assert.Equal(new[] { "teardown" }, second.Heard);

        clean.TearDown();
        Assert.Empty(contexts.game.GetEntities());
        Assert.Empty(contexts.input.GetEntities());
    }

    [Fact]
    public void ADestroyedEntityLeavesItsGroupsAndIndex()
    {
        Contexts contexts = new Contexts();
        DestroyEntitySystem destroy = new DestroyEntitySystem(contexts);
        GameDestroyedEventSystem destroyed = new GameDestroyedEventSystem(contexts);
        destroy.Initialize();
        // The group is fetched before the dart exists and read after each step, so the asserts see
        // its membership change.
        Entitas.IGroup<GameEntity> darts = contexts.game.GetGroup(GameMatcher.DartInfo);
        Listener listener = new Listener();
        GameEntity dart = contexts.game.CreateEntity();
        dart.AddID(3);
        dart.AddDartInfo(1, 5, 0.3f, 0);
        dart.AddDestroyFrame(2);
        dart.AddGameDestroyedListener(listener);

        // Frame 1 counts the delay down to 1; frame 2 marks the dart destroyed, its listener
        // hears it and the cleanup then destroys it.
        for (int frame = 1; frame <= 2; frame++)
        {
            Assert.Contains(dart, darts.GetEntities());
            destroy.Execute();
            destroyed.Execute();
            destroy.Cleanup();
        }

        Assert.Equal(new[] { "destroyed " + DestroyType.NormalDestroy }, listener.Heard);
        Assert.Empty(darts.GetEntities());
        Assert.Empty(contexts.game.GetGroup(GameMatcher.Destroyed).GetEntities());
        // Null here shows the ID lookup no longer finds the destroyed dart.
        Assert.Null(contexts.game.GetEntityWithID(3));
        Assert.Empty(contexts.game.GetEntities());
    }
}
