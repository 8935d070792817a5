/*
 * Assembles the battle feature in a fixed order: level setup, asset loading and per-frame gameplay
 * first, then the clean and destroy systems, then the tutorial reactions, and the generated event
 * systems last. An Entitas feature runs its children in the order they were added. Moving an entry
 * therefore changes what it sees of entities created or flagged by the others in the same frame.
 */
using UnityEngine;

public sealed class GameSystems : Feature
{
    public GameSystems(Contexts contexts,BaseController controller) : base()
    {
        // Must stay first, so the controller singleton and the main shape exist before
        // ItemHandleSystem and PathMoveSystem read them in their Initialize.
        Add(new GameInitSystem(contexts, controller));
        Add(new LoadAssetSystem(contexts, Services.Singleton.ResourceService));
        Add(new DartSystems(contexts));
        Add(new ObstacleSystems(contexts));
        Add(new ShapeRotateSystem(contexts, Services.Singleton.TimeService));
   

        Add(new CheckSlashInfoSystem(contexts));
        Add(new CheckIntersectionSystem(contexts
            , Services.Singleton.InputService,Services.Singleton.SoundService,
            Services.Singleton.TimeService));

        Add(new ItemHandleSystem(contexts,
            Services.Singleton.LevelDataService,
            Services.Singleton.RandomService,
            Services.Singleton.TimeService,
            Services.Singleton.LogService,
            Services.Singleton.SoundService,
            Services.Singleton.GameService));
        Add(new DartFissionChildDestorySystem(contexts.game));
        
        
        Add(new PathMoveSystem(contexts.game));
        Add(new CollectDestroySystem(contexts.game));

        Add(new GameCleanSystem(contexts,Services.Singleton.LogService));
        Add(new DestroyEntitySystem(contexts));
        //特殊的销毁系统
        Add(new TutorialNextSystem(contexts.game));
        Add(new TutorialDelaySystem(contexts.game));
        //广播创建或删除实体
        //action事件优化

        Add(new GameEventSystems(contexts));
        Add(new RenderEventSystems(contexts));
        Add(new InputEventSystems(contexts));
        Add(new GameInfoEventSystems(contexts));
    }
}
