/*
 * Runs one battle. Start calls Init, which sets up the services and the Entitas GameSystems, puts
 * the game-info state entity into Battle_Init and subscribes to UI, tutorial and use-item events.
 * Update is a state machine over that entity's BattleState: each frame it decides whether the
 * systems execute and clean up, and it handles the slow-motion lose sequence. UI messages move the
 * state between running, pause, relive, win and teardown, and the BoomAllStar coroutines end a won
 * level. OnDestroy removes the same subscriptions and tears down the systems and services, so Init
 * must have run before the object is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using GameFramework.Event;
using BralaVik;

public class GameController : BaseController{
    #region GameData
    public Services services = Services.Singleton;
    private Contexts contexts;
    private Entitas.Systems _systems;
    /// <summary>
    /// Set on a loss and cleared on a win, so the PreEnd state knows whether to run the slow-motion
    /// countdown.
    /// </summary>
    private bool isDead;
    /// <summary>
    /// Makes the slow-motion tween start once per loss; Relive clears it.
    /// </summary>
    private bool isPreEnd;
    /// <summary>
    /// Lets the Init state execute the systems exactly once before the UI start message arrives.
    /// </summary>
    private bool firstUpdate;
    private GameInfoEntity GameInfoEntity;

    [Tooltip("摄像机延迟晃动时间")] public float ShakeCameraDelay = 0.5f;
    [Tooltip("摄像机晃动时间")] public float ShakeCameraTime = 0.5f;
    [Tooltip("摄像机晃动幅度")] public float ShakeCameraMagnitude = 0.75f;
    public int CurrentLvId { get; set; }

    public Camera camera;
    public Transform ShapeContainer;
    public Transform EdgeInShape;
    public Transform ObstacleInShape;
    public Transform DartInShape;
    public CreateBackGroundEffect BackGroundEffect;
    #endregion
    
    #region CycleUpdate

    public void Init() {
        isDead = false;
        isPreEnd = false;
        firstUpdate = true;
        contexts = Contexts.sharedInstance;
        services.Initialize(contexts, this);
        _systems = new GameSystems(contexts,this);
        _systems.Initialize();
        // GameInfoEntity is read from the gameInfo context only after the systems have been
        // created and initialized.
        GameInfoEntity = contexts.gameInfo.stateInfoEntity;
        //设置gameInfo状态为Init
        GameInfoEntity.ReplaceStateInfo(BattleState.Battle_Init);
        GameEntry.Event.Subscribe(UItoGameEvent.EventId, OnUIMessage);
        GameEntry.Event.Subscribe(TutorialEventArgs.EventId, OnTutorialMessage);
        GameEntry.Event.Subscribe(UseItemToGameEvent.EventId, OnUseItemMessage);
    }

    void OnDestroy() {
        GameEntry.Event.Unsubscribe(UItoGameEvent.EventId, OnUIMessage);
        GameEntry.Event.Unsubscribe(TutorialEventArgs.EventId, OnTutorialMessage);
        GameEntry.Event.Unsubscribe(UseItemToGameEvent.EventId, OnUseItemMessage);
        // Handlers are removed first so no message reaches the controller during teardown;
        // reactive systems are then deactivated before TearDown.
        _systems.DeactivateReactiveSystems();
        _systems.TearDown();
        // In editor resource mode _systems is treated as DebugSystems, and its GameObject is
        // destroyed as well.
        if (GameEntry.Base.EditorResourceMode)
        {
            Entitas.VisualDebugging.Unity.DebugSystems debugSystems = (Entitas.VisualDebugging.Unity.DebugSystems)_systems;
            if (debugSystems != null)
            Destroy(debugSystems.gameObject);
        }
        _systems = null;
        services.Destroy();
    }

    void Awake() {
    }

    void Start() {
        Init();
    }

    void Update() {
        switch (GameInfoEntity.stateInfo.State)
        {
            case BattleState.Battle_Init:
                if (firstUpdate)
                {
                    firstUpdate = false;
                    UpdateSystem();
                }
                
                break;
            case BattleState.Battle_Running:
                UpdateSystem();
                break;
            case BattleState.Battle_Lose:
                // Lose lasts one frame: it starts the delayed camera shake, records the loss and
                // moves straight to PreEnd.
                StartCoroutine(ShakeCamera());
                isDead = true;
                
                contexts.gameInfo.ReplaceStateInfo(BattleState.Battle_PreEnd);
                break;
            case BattleState.Battle_Pause:
                break;
            case BattleState.Battle_PreEnd:
                //是否是失败后的倒计时

                if (isDead)
                {
                    // On the first PreEnd frame after a loss, the time speed is tweened from its
                    // current value to 0 over one second with an InSine ease. SetUpdate(true)
                    // makes the tween independent of Unity's time scale.
                    if (!isPreEnd) {
                        isPreEnd = true;
                        //失败后对场景效果的增加
                        //时间系统慢动作效果
                        float scaleTime = services.TimeService.GetTimeSpeed();
                        DOTween.To(() => scaleTime,
                                x => scaleTime = x,0,
                                1)
                            .SetEase(Ease.InSine)
                            .SetAutoKill()
                            .SetUpdate(true)
                            .OnUpdate(() => {
                                    services.TimeService.SetTimeSpeed(scaleTime);
                                }
                            );

                    }
                    else if (services.TimeService.GetTimeSpeed() <= 0)
                    {
                        services.TimeService.SetTimeSpeed(1);

                        //可以复活
                        if (!Services.Singleton.GameService.CanReLive())
                            GameInfoEntity.ReplaceStateInfo(BattleState.Battle_End);
                        else
                            GameInfoEntity.ReplaceStateInfo(BattleState.Battle_WaitRelive);
                    }
                }
                // Systems keep executing throughout PreEnd, after both wins and losses.
                UpdateSystem();
                break;
            case BattleState.Battle_End:
                break;
            case BattleState.Battle_WaitRelive:
                break;
            case BattleState.Battle_None:
                // Battle_None flags a new input entity with isClean and runs the systems once so
                // they can act on it. It then destroys this controller, which triggers OnDestroy.
                contexts.input.CreateEntity().isClean = true;
                //销毁当前的游戏资源
                UpdateSystem();
                Destroy(gameObject);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    #endregion
    
    #region OnMessageEvent

    private void OnUseItemMessage(object sender, GameEventArgs args) {
        UseItemToGameEvent itemEvent = (UseItemToGameEvent)args;
        if (itemEvent == null)
            return;
        
        ItemInfo info = new ItemInfo();
        info.ID = itemEvent.itemID;
        
        GameContext context = Contexts.sharedInstance.game;
        // Entities are keyed as item_ plus the id, so id 3 gives item_3. Any existing entity for
        // that item is marked destroyed before a fresh one is created, so a repeated use replaces
        // the earlier entry.
        var entities = context.GetEntitiesWithItemInfo($"item_{info.ID}");
        foreach (var entity in entities)
        {
            entity.AddDestroyed(DestroyType.NormalDestroy);
        }

        var itemEntity = context.CreateEntity();
        itemEntity.AddItemInfo($"item_{info.ID}", info);
    }
    
    private void UpdateSystem()
    {
        _systems.Execute();
        _systems.Cleanup();
    }
    /// <summary>
    /// 来源于UI的消息
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void OnUIMessage(object sender, GameEventArgs e)
    {
        UItoGameEvent uiEvent = (UItoGameEvent)e;

        if (uiEvent == null)
        {
            return;
        }

        switch (uiEvent.State)
        {
            //UI发来的消息
            case BridgeState.UIStart:
                TutorialCreatorUtility.CreateTutorial(contexts, Services.Singleton.GameService,Services.Singleton.LevelDataService.GetLevelSharpesData());
                GameInfoEntity.ReplaceStateInfo(BattleState.Battle_Running);
                break;
            case BridgeState.UIPause:
                //只有正在进行时才能暂停
                if (GameInfoEntity.stateInfo.State != BattleState.Battle_Running)
                    return;
                // The current time speed is saved in the pause component so UIResume can restore
                // it. A speed of 0.5 before pausing comes back as 0.5, not 1.
                GameInfoEntity.ReplacePause(services.TimeService.GetTimeSpeed());
                services.TimeService.SetTimeSpeed(0);
                GameInfoEntity.ReplaceStateInfo(BattleState.Battle_Pause);
                break;
            case BridgeState.UIResume:
                //暂停时才能收到该消息
                if (GameInfoEntity.stateInfo.State != BattleState.Battle_Pause)
                    return;
                float timeScale = GameInfoEntity.pause.OldTimeScale;
                services.TimeService.SetTimeSpeed(timeScale);
                GameInfoEntity.ReplaceStateInfo(BattleState.Battle_Running);
                break;
            case BridgeState.UIRestart:
                // Restart and quit only switch to Battle_None; cleanup and destruction happen on
                // the next Update.
                PreFinish();
                break;
            case BridgeState.UIQuit:
                //父组件给ui发送退出消息完成之后再进行销毁操作
                PreFinish();
                break;
            case BridgeState.UIRelive:
                Relive();
                break;
            case BridgeState.UIWinner:
                // Clearing isDead makes PreEnd skip the slow-motion and revive logic and just keep
                // executing the systems while the darts explode.
                isDead = false;
                GameInfoEntity.ReplaceStateInfo(BattleState.Battle_PreEnd);
                BoomAllStar();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        // Every message that reaches this point reports the resulting state to the services.
        services.OnStateInfo(GameInfoEntity.stateInfo.State);
    }

    void OnTutorialMessage(object sender, GameEventArgs e)
    {
        TutorialEventArgs tutorialEvent = (TutorialEventArgs)e;
        if(!isTutorial())
            return;
        
        TutorialInfo info = contexts.game.tutorial.GetInfo();
        // A TutorialNext entity carrying the event's parameters is created only when the operation
        // equals the current step's event parameter.
        if (info.GetStringParam("event") == tutorialEvent.Operation)
        {
            GameEntity entity = contexts.game.CreateEntity();
            entity.AddTutorialNext(tutorialEvent.Params);
        }

        // Clicking a drop item or using an item hides the tutorial mask even when the step did not
        // match.
        if (TutorialOperation.CLICKDROPITEM == tutorialEvent.Operation || TutorialOperation.USEITEM == tutorialEvent.Operation)
        {
            Services.Singleton.GameService.HideTutorialMask(info);
        }
    }

    private void PreFinish()
    {
        //父组件点击了退出或者重新开始
        //状态改为该关卡被销毁
        GameInfoEntity.ReplaceStateInfo(BattleState.Battle_None);
    }

    private void Relive()
    {
        //玩家点击了复活
        GameInfoEntity.ReplaceStateInfo(BattleState.Battle_Running);
        // Clearing isPreEnd lets a later loss start a new slow-motion countdown.
        isPreEnd = false;
    }
    

    #endregion

    #region iController Method

    public override bool isRunning()
    {
        // Returns false until Init has set the state entity, and while that entity has no state.
        if (GameInfoEntity == null || !GameInfoEntity.hasStateInfo)
            return false;
        return GameInfoEntity.stateInfo.State == BattleState.Battle_Running;
    }

    public override bool isTutorial() {
        return contexts.game.hasTutorial;
    }

    public override int GetGameInfo(GameInfoType type) {
        // Returns 0 before contexts is set and for any type not handled below.
        if(contexts == null)
            return 0;
        switch (type)
        {
            case GameInfoType.DartCount:
                return contexts.game.GetEntities(GameMatcher.DartInfo).Length;
            case GameInfoType.ObstacleCount:
                // Obstacles are shape entities that are neither the main shape nor electric. The
                // hit count below keeps electric shapes but requires ShapeHurt.
                return contexts.game.GetEntities(GameMatcher.AllOf(GameMatcher.ShapeInfo).NoneOf(GameMatcher.MainInfo,GameMatcher.Electric)).Length;
            case GameInfoType.HitObstacleCount:
                return contexts.game.GetEntities(GameMatcher.AllOf(GameMatcher.ShapeInfo, GameMatcher.ShapeHurt)
                    .NoneOf(GameMatcher.MainInfo)).Length;
            case GameInfoType.BambooDartCount:
                 var entities =  contexts.game.GetEntities(GameMatcher.DartInfo);
                 int count = 0;
                 foreach (var entity in entities)
                 {
                     // Only darts that have a DartSlash component with CanSlash set are counted.
                     if (entity.hasDartSlash && entity.dartSlash.CanSlash)
                     {
                         count++;
                     }
                 }

                 return count;
        }

        return 0;
    }

    public override void Shake(float magnitude, float time, bool shakeBackground, float maxMagnitudeTime, bool useUnscaledTime)
    {
        // The Shake component on ShapeContainer is looked up until found and then cached; without
        // one the call does nothing.
        if (mMainShapeShake == null)
        {
            mMainShapeShake = ShapeContainer.gameObject.GetComponent<Shake>();
        }

        if (mMainShapeShake == null)
        {
            return;
        }
        
        mMainShapeShake.StartShake(magnitude,time,maxMagnitudeTime,useUnscaledTime);
    }


    public override void TriggerVibrate(Impact impact, float time)
    {
        Services.Singleton.GameService.TriggerVibrate(impact);
    }


    private Shake mMainShapeShake;
    
    /// <summary>
    /// Waits in real time, so Unity's time scale does not delay the explosion. The dart explodes
    /// only if it is still enabled and still has DartInfo. The last coroutine ends the battle 0.3
    /// seconds later even if its dart is already gone.
    /// </summary>
    private IEnumerator BoomStar(GameEntity entity,float waitTime,bool isLast) {
        
        yield return new WaitForSecondsRealtime(waitTime);
        
        if (entity.isEnabled && entity.hasDartInfo) {
            Shake(0.375f,0.4f,true,0f,false);
            entity.AddDestroyed(DestroyType.BombDestroy);
            contexts.gameInfo.CreateEntity().AddVibrate(VibreateTime.LightVibrateTime,Impact.Medium);
            Services.Singleton.SoundService.PlaySound("Effect_Battle_Item_Use_Bomb", false);
        }
        if (isLast)
        {
            yield return new WaitForSecondsRealtime(0.3f);
            GameInfoEntity.ReplaceStateInfo(BattleState.Battle_End);
            UpdateSystem();
        }
    }

    IEnumerator BattleEnd()
    {
        yield return new WaitForSecondsRealtime(0.8f);
        GameInfoEntity.ReplaceStateInfo(BattleState.Battle_End);
        UpdateSystem();
    }

    public void BoomAllStar() {
        // The parameter is in milliseconds. With 200, the darts explode at 0.8, 1.0, 1.2 seconds
        // and so on, and only the last one ends the battle.
        float intervalTime = DRParam.GetIntParam("LevelFinish_BombBall_Time") / 1000f;
        float waitTime = 0.8f;
        
        var entities = contexts.game.GetEntities(GameMatcher.DartInfo);
        int count = entities.Length;
        // With no darts, the battle ends after the same 0.8-second wait.
        if (count <= 0)
        { 
            StartCoroutine(BattleEnd());
            return;
        }
        for (int i = 0; i < count; i++) {
            StartCoroutine(BoomStar(entities[i], i * intervalTime + waitTime,(i == count - 1)));
        }
    }

    public override void ChangeSlowEffect(bool isShow)
    {
        if (isShow)
        {
            BackGroundEffect.ShowItemSlowEffect();
        }
        else
        {
            BackGroundEffect.HideItemSlowEffect();
        }
    }
    
    public override void ChangeBackgroundColor(Color topColor, Color bottomColor)
    {
        // After both colors are set, the gradient mesh is rebuilt from the CreateBackGround
        // component on the camera.
        CreateBackGround createBackGround = camera.gameObject.GetComponent<CreateBackGround>();
        createBackGround.topColor = topColor;
        createBackGround.bottomColor = bottomColor;
        createBackGround.CreateBackGroundMesh();
    }

    public IEnumerator ShakeCamera()
    {
        // The delay uses scaled WaitForSeconds, while the shake itself is started with unscaled
        // time.
        yield return new WaitForSeconds(ShakeCameraDelay);
        Shake shake = camera.gameObject.GetComponent<Shake>();
        shake.StartShake(ShakeCameraMagnitude,ShakeCameraTime,0f,true);
    }

    #endregion

    void OnApplicationQuit() {
        // On quit the clean pass runs unless Battle_None has already run it.
        if (GameInfoEntity.stateInfo.State != BattleState.Battle_None)
        {
            contexts.input.CreateEntity().isClean = true;
            //销毁当前的游戏资源
            UpdateSystem();            
        }
    }
}
