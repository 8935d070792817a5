using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle's entity code on the Entitas stand-in: the game's Contexts and GameEntity, its
/// generated event systems, its clean and destroy systems and its entity indices.
/// </summary>
[Collection("game")]
public class EcsTests
{
    private class Listener : IGamePositionListener, IGameTeardownListener, IGameDestroyedListener
    {
        public readonly List<string> Heard = new List<string>();

        public void OnPosition(GameEntity entity, Vector2 position) { Heard.Add("position " + position); }

        public void OnTeardown(GameEntity entity) { Heard.Add("teardown"); }

        public void OnDestroyed(GameEntity entity, DestroyType type) { Heard.Add("destroyed " + type); }
    }

    [Fact]
    public void AReplaceReachesTheListenerOncePerFrameWithTheLatestValue()
    {
        Contexts contexts = new Contexts();
        GameEventSystems events = new GameEventSystems(contexts);
        Listener listener = new Listener();
        GameEntity dart = contexts.game.CreateEntity();
        dart.AddPosition(Vector2.zero);
        dart.AddGamePositionListener(listener);

        dart.ReplacePosition(new Vector2(1, 2));
        dart.ReplacePosition(new Vector2(3, 4));
        events.Execute();
        events.Execute();
        dart.ReplacePosition(new Vector2(5, 6));
        events.Execute();

        Assert.Equal(new[] { "position " + new Vector2(3, 4), "position " + new Vector2(5, 6) }, listener.Heard);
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

        clean.Execute();
        teardown.Execute();
        Assert.Empty(first.Heard);

        contexts.input.CreateEntity().isClean = true;
        clean.Execute();
        teardown.Execute();
        clean.Execute();
        teardown.Execute();
        Assert.Equal(new[] { "teardown" }, first.Heard);
        Assert.Equal(new[] { "teardown" }, second.Heard);

        clean.TearDown();
        Assert.Empty(contexts.game.GetEntities());
        Assert.Empty(contexts.input.GetEntities());
    }

    [Fact]
    public void TheIdAndItemInfoIndicesFindTheirEntities()
    {
        Contexts contexts = new Contexts();
        GameEntity pod = contexts.game.CreateEntity();
        pod.AddID(7);
        GameEntity shield = contexts.game.CreateEntity();
        shield.AddItemInfo("Shield", new ItemInfo(1, 10));
        GameEntity other = contexts.game.CreateEntity();
        other.AddItemInfo("Shield", new ItemInfo(1, 10));

        Assert.Same(pod, contexts.game.GetEntityWithID(7));
        Assert.Null(contexts.game.GetEntityWithID(8));
        Assert.True(contexts.game.GetEntitiesWithItemInfo("Shield").SetEquals(new[] { shield, other }));

        other.ReplaceItemInfo("Bomb", new ItemInfo(2, 0));
        Assert.True(contexts.game.GetEntitiesWithItemInfo("Shield").SetEquals(new[] { shield }));
        Assert.True(contexts.game.GetEntitiesWithItemInfo("Bomb").SetEquals(new[] { other }));
    }

    [Fact]
    public void ADestroyedEntityLeavesItsGroupsAndIndex()
    {
        Contexts contexts = new Contexts();
        DestroyEntitySystem destroy = new DestroyEntitySystem(contexts);
        GameDestroyedEventSystem destroyed = new GameDestroyedEventSystem(contexts);
        destroy.Initialize();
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
        Assert.Null(contexts.game.GetEntityWithID(3));
        Assert.Empty(contexts.game.GetEntities());
    }
}
