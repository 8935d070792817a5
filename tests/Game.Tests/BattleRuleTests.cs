using System.Collections.Generic;
using System.Linq;
using BralaVik;
using HedgehogTeam.EasyTouch;
using iSlash;
using UnityEngine;
using Xunit;
using static BralaVik.Logic;

/// <summary>
/// The battle's rules on the game's own classes: the touch input, the slash and cut systems on a
/// 6 x 6 square (area 36) with darts, obstacles and fences placed by hand, and the statistics that
/// decide a win and whether a loss may be relived.
/// </summary>
[Collection("game")]
public class BattleRuleTests
{
    [Fact]
    public void ACutMustStartOutsideTheShapeAndLeaveItWithinASecond()
    {
        Battle battle = new Battle(new Vector2(0, 0));

        // Put down inside the square, the finger slashes nothing, not even the dart it crosses.
        battle.Slash(-2, 0, 4.5f, 0, 10);
        Assert.Equal(BattleState.Battle_Running, battle.Info.stateInfo.State);
        // The finger inside for 66 frames: too long.
        battle.Slash(-4.5f, -1, 4.5f, -1, 100);
        Assert.Equal(36, battle.Area, 3);

        // From outside, 33 frames inside: the part below y = -1 is cut off.
        battle.Slash(-4.5f, -1, 4.5f, -1, 50);
        Assert.Equal(24, battle.Area, 3);
        Assert.Equal(BattleState.Battle_Running, battle.Info.stateInfo.State);
    }

    [Fact]
    public void TheDartsDecideTheSideKeptWhichMustBeThreePercentOfTheShape()
    {
        // A dart below the cut keeps the smaller part.
        Battle below = new Battle(new Vector2(0, -2));
        below.Slash(-4.5f, -1, 4.5f, -1, 10);
        Assert.Equal(12, below.Area, 3);

        // A dart in the corner: a cut that would keep 2.7 % of the shape around it is refused,
        // one that keeps 3.6 % is made.
        Battle corner = new Battle(new Vector2(2.8f, 2.8f));
        corner.Slash(0.6f, 4, 4, 0.6f, 10);
        Assert.Equal(36, corner.Area, 3);
        corner.Slash(0.4f, 4, 4, 0.4f, 10);
        Assert.Equal(1.28f, corner.Area, 3);

        // No dart: the larger part stays; a dart that can be slashed lying on the cut is cut with it.
        Battle free = new Battle();
        GameEntity bamboo = free.Dart(new Vector2(1, 2.85f), true);
        free.Slash(-4.5f, 2.8f, 4.5f, 2.8f, 10);
        Assert.Equal(34.8f, free.Area, 3);
        Assert.True(bamboo.hasDestroyed);
    }

    [Fact]
    public void TheFingerOnADartAFenceOrABurningObstacleLosesUnlessAShieldTakesIt()
    {
        Battle dart = new Battle(new Vector2(0, 0));
        dart.Contexts.gameInfo.SetItemShield(true, 1);
        dart.Slash(-4.5f, 0, 4.5f, 0, 10);
        Assert.Equal(BattleState.Battle_Running, dart.Info.stateInfo.State);
        Assert.Equal(0, dart.Contexts.gameInfo.itemShield.Count);
        dart.Slash(-4.5f, 0, 4.5f, 0, 10);
        Assert.Equal(BattleState.Battle_Lose, dart.Info.stateInfo.State);
        Assert.Equal(36, dart.Area, 3);

        Battle fence = new Battle();
        GameEntity pod1 = fence.Pod(1, new Vector2(-2, 1));
        GameEntity pod2 = fence.Pod(2, new Vector2(2, 1));
        fence.Contexts.game.CreateEntity().AddElectric(pod1.iD.ID, pod2.iD.ID);
        fence.Slash(0.5f, -4.5f, 0.5f, 4.5f, 10);
        Assert.Equal(BattleState.Battle_Lose, fence.Info.stateInfo.State);

        // A bar across y = 0: while it burns the finger loses, otherwise it only stops the cut.
        Battle cold = new Battle();
        GameEntity bar = cold.Bar(ObstacleStatus.Normal);
        cold.Slash(-4.5f, 0, 4.5f, 0, 10);
        Assert.Equal(BattleState.Battle_Running, cold.Info.stateInfo.State);
        Assert.Equal(36, cold.Area, 3);
        Assert.Contains("Effect_Battle_SliceFail", cold.Sounds);
        bar.shapeHurt.Status = ObstacleStatus.Hurt;
        cold.Slash(-4.5f, 0, 4.5f, 0, 10);
        Assert.Equal(BattleState.Battle_Lose, cold.Info.stateInfo.State);
    }

    [Fact]
    public void DartsOnAPathOrAMotherAndBurningObstaclesKeepToTheirRules()
    {
        Battle battle = new Battle();
        GameContext game = battle.Contexts.game;

        // A path dart turning at its last point, 0.2 from the border, turns back.
        GameEntity walker = battle.Dart(new Vector2(2.8f, 0), false);
        walker.AddPathMove(1.5f, new List<Vector2> { Vector2.zero, new Vector2(2.8f, 0) }, 1, MoveFromToStatus.To);
        PathMoveSystem path = new PathMoveSystem(game);
        path.Initialize();
        for (int frame = 0; frame < 30; frame++)
        {
            Engine.Step();
            path.Execute();
        }
        Assert.InRange(walker.position.Position.x, 1, 2.6f);

        // A dragon's child 3 units behind its mother is brought back to its distance, 0.65.
        GameEntity mother = battle.Dart(Vector2.zero, false);
        mother.AddID(1);
        mother.AddVelocity(new Vector2(1, 0));
        GameEntity child = game.CreateEntity();
        child.AddPosition(new Vector2(-3, 0));
        child.AddVelocity(new Vector2(1, 0));
        child.AddDartDragonChild(1, 0.65f);
        new DartDragonChildMoveSystem(game, Services.Singleton.TimeService).Execute();
        Assert.Equal(-0.65f, child.position.Position.x, 3);

        // A doom dart bombed at the win just as it explodes bursts into nothing.
        GameEntity doom = battle.Dart(Vector2.one, false);
        doom.AddDartDoom(0, 0, DoomDartStatus.WillExplode);
        doom.AddDestroyed(DestroyType.BombDestroy);
        DartDoomSystem doomSystem = new DartDoomSystem(battle.Contexts, Services.Singleton.TimeService, new LevelDataService(null));
        doomSystem.Initialize();
        doomSystem.Execute();
        Assert.Equal(3, game.GetEntities(GameMatcher.DartInfo).Length);

        // An obstacle with no interval between its burns burns on past its 1 s.
        GameEntity bar = battle.Bar(ObstacleStatus.Normal);
        bar.AddMainShape(bar.shapeInfo.shapes);
        bar.shapeHurt.IntervalTime = 0;
        ShapeHurtSystem hurt = new ShapeHurtSystem(game);
        hurt.Initialize();
        for (int frame = 0; frame < 120; frame++)
        {
            Engine.Step();
            hurt.Execute();
            Assert.True(bar.effectStatus.Status);
            Assert.Equal(ObstacleStatus.Hurt, bar.shapeHurt.Status);
        }
    }

    [Fact]
    public void TheTargetPercentWinsAndALossNearItMayBeRelivedOnce()
    {
        GameScene.Start();
        Statistics statistics = Statistics.instance.init(new GameObject("controller").AddComponent<Controller>(), 2);
        statistics.LevelTotalPolyArea = 36;
        statistics.LevelRemainPolyArea = 36;
        GameService service = new GameService();

        // Level 2's target is 40 %, relive allowed up to 10 points short of it.
        statistics.Slash(30);
        Assert.False(statistics.isWin);
        Assert.False(service.CanReLive());
        statistics.Slash(24);
        Assert.False(statistics.isWin);
        Assert.True(service.CanReLive());
        statistics.ReliveCount = 1;
        Assert.False(service.CanReLive());
        statistics.Slash(21);
        Assert.True(statistics.isWin);
        Assert.True(statistics.isGameOver);
        Assert.True(Level.GetLevelData(2).maxStars >= 1);
        Engine.Reset();
    }

    [Fact]
    public void TheVideoRewardScreensVideoIsNeverReadySoItSaysSoAndGrantsNothing()
    {
        // Nothing opens this screen here (it follows a rewarded video): it is opened as the
        // success screen would open it.
        GameScene.Start();
        Statistics.instance.init(new GameObject("controller").AddComponent<Controller>(), 5);
        int gold = Common.Gold;
        SlashUIFramework.BattleWindowManager.Instance.ShowMessageBox(new BattleVideoRewardUIContext(), 5);
        Engine.RunSeconds(1);
        GameScene.Click("Button_Video");
        Engine.RunSeconds(1);

        Assert.Contains(GameEntry.UI.GetAllLoadedUIForms(), form => form.UIFormAssetName.Contains(UINameConst.TipMessageUI));
        Assert.Contains(GameEntry.UI.GetAllLoadedUIForms(), form => form.UIFormAssetName.Contains(UINameConst.BattleVideoRewardUI));
        Assert.Equal(gold, Common.Gold);
        Engine.Reset();
    }

    [Fact]
    public void ACutOffPieceAndABombedDartBurstWhereTheyLieWhileTheShapeShakes()
    {
        // Level 1's hint cut while the shape's container stands 0.15 to the right, as a shake
        // leaves it: the particles start in the container where the piece is, at the shape's place;
        // then its dart is bombed: the burst starts in the dart's container where the dart is.
        GameScene.Start();
        GameScene.Click("Button_Play");
        Engine.RunSeconds(5);
        GameScene.Click("Button_Start");
        Engine.RunSeconds(0.5f);
        GameObject.Find("ShapeContainer").transform.position = new Vector3(0.15f, 0, 0);
        GameScene.Touch(-4, -2.825f, 4, -1.305f);
        Engine.Step();

        Transform particles = GameObject.Find("P_MoveEffect(Clone)").transform;
        Assert.Equal(GameObject.Find("ShapeContainer").transform, particles.parent);
        Assert.Equal(GameObject.Find("MainShape1(Clone)").transform.localPosition, particles.localPosition);

        Transform dart = GameObject.Find("P_Dart(Clone)").transform;
        Transform darts = dart.parent;
        Contexts.sharedInstance.game.GetGroup(GameMatcher.DartInfo).GetSingleEntity().AddDestroyed(DestroyType.BombDestroy);
        Engine.Step();
        Vector3 burst = GameObject.Find("P_DartSplitEffect(Clone)").transform.localPosition;
        Assert.Equal(new Vector2(dart.localPosition.x, dart.localPosition.y), new Vector2(burst.x, burst.y));
        // Beside the burst, its four pieces fall bare: no dart view, spin or trail goes with them.
        Assert.Equal(5, darts.childCount);
        Assert.Empty(darts.GetComponentsInChildren<DartView>());
        Assert.Empty(darts.GetComponentsInChildren<NodeAutoRotate>());
        Assert.Empty(darts.GetComponentsInChildren<PigeonCoopToolkit.Effects.Trails.SmoothTrail>());
        Engine.Reset();
    }

    [Fact]
    public void TheReliveOffersVideoSaysItIsNotReadyOnEachTap()
    {
        // Nothing opens the relive offer here, and its video button shows only when a video is
        // ready: it is opened as a box and its button's handler called, as on a device whose
        // video was ready when the box opened.
        GameScene.Start();
        Statistics.instance.init(new GameObject("controller").AddComponent<Controller>(), 5);
        SlashUIFramework.BattleWindowManager.Instance.ShowMessageBox(new BattleReliveUIContext(), GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(5));
        Engine.RunSeconds(1);
        BattleReliveUIForm relive = (BattleReliveUIForm)GameEntry.UI.GetAllLoadedUIForms().Single(form => form.UIFormAssetName.Contains(UINameConst.LifeItemsUI)).Logic;
        relive.OnVideoButtonClick();
        relive.OnVideoButtonClick();
        Engine.RunSeconds(0.5f);

        Assert.Equal(2, GameEntry.UI.GetAllLoadedUIForms().Count(form => form.UIFormAssetName.Contains(UINameConst.TipMessageUI)));
        Engine.Reset();
    }

    /// <summary>
    /// The battle systems that take the finger, on their own contexts: the real touch input (the
    /// battle camera 96 pixels a unit), the slash and the cut systems, the square and its darts.
    /// </summary>
    private class Battle
    {
        public readonly Contexts Contexts = new Contexts();
        public readonly List<string> Sounds = new List<string>();
        public readonly GameInfoEntity Info;
        private readonly GameEntity main;
        private readonly CheckSlashInfoSystem slash;
        private readonly CheckIntersectionSystem cut;

        public Battle(params Vector2[] darts)
        {
            Engine.Reset();
            GameObject camera = new GameObject("Camera") { tag = "MainCamera" };
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>().orthographic = true;
            camera.GetComponent<Camera>().orthographicSize = 10;
            (Services.Singleton.InputService as AbsService)?.Destroy();
            InputServerice input = new InputServerice();
            Services.Singleton.InputService = input;
            Services.Singleton.TimeService = new UnityTimeService();
            Services.Singleton.LogService = new LogService();
            Services.Singleton.SoundService = new Sound(Sounds);
            Services.Singleton.GameService = new TutorialRuleTests.RecordingGameService();

            Contexts.game.SetMainContrller(new GameObject("controller").AddComponent<Controller>());
            Contexts.game.SetSlashInfo(SlashStatus.Normal, 0);
            Contexts.input.SetIntersection(new List<IntersectionPoint>(), default(IntersectionPoint));
            Contexts.render.CreateEntity().AddPosition(Vector2.zero);
            Info = Contexts.gameInfo.CreateEntity();
            Info.AddSliceInfo(0, 0);
            Info.AddStateInfo(BattleState.Battle_Running);
            ShapePoint[] square = Square(0, 0, 3, 3);
            main = Contexts.game.CreateEntity();
            main.isMainInfo = true;
            main.AddShapeInfo(square, square, 36, 36);
            // No view on the shape: its mesh is not asked whether it allows the cut.
            main.AddGameDestroyedListener((IGameDestroyedListener)null);
            foreach (Vector2 position in darts)
            {
                Dart(position, false);
            }

            slash = new CheckSlashInfoSystem(Contexts);
            cut = new CheckIntersectionSystem(Contexts, input, Services.Singleton.SoundService, Services.Singleton.TimeService);
            slash.Initialize();
            cut.Initialize();
            input.OnStateInfo(BattleState.Battle_Running);
        }

        public float Area
        {
            get { return main.shapeInfo.currentArea; }
        }

        public GameEntity Dart(Vector2 position, bool canSlash)
        {
            GameEntity dart = Contexts.game.CreateEntity();
            dart.AddPosition(position);
            dart.AddDartInfo(1, 0, 0.3f, 1);
            dart.AddDartSlash(canSlash);
            return dart;
        }

        public GameEntity Pod(int id, Vector2 position)
        {
            GameEntity pod = Contexts.game.CreateEntity();
            pod.AddID(id);
            pod.AddPosition(position);
            return pod;
        }

        public GameEntity Bar(ObstacleStatus status)
        {
            GameEntity bar = Contexts.game.CreateEntity();
            ShapePoint[] shape = Square(0, 0, 1.5f, 0.3f);
            bar.AddPosition(Vector2.zero);
            bar.AddShapeInfo(shape, shape, 1.8f, 1.8f);
            bar.AddObstacleInfo(new ObstacleInfo(ObstacleType.Obstacle, true));
            bar.AddShapeHurt(0, 1, 2, status);
            return bar;
        }

        /// <summary>
        /// A finger from one world point to another over `points` frames, then up; the systems
        /// run after each frame as the battle runs them.
        /// </summary>
        public void Slash(float x0, float y0, float x1, float y1, int points)
        {
            Vector2 screen = Vector2.zero;
            for (int i = 0; i < points; i++)
            {
                float t = i / (points - 1f);
                screen = new Vector2(540 + 96 * (x0 + (x1 - x0) * t), 960 + 96 * (y0 + (y1 - y0) * t));
                EasyTouch.SimulateTouch(i == 0 ? TouchPhase.Began : TouchPhase.Moved, screen);
                Frame();
            }

            EasyTouch.SimulateTouch(TouchPhase.Ended, screen);
            Frame();
        }

        private void Frame()
        {
            Engine.Step();
            slash.Execute();
            cut.Execute();
        }

        private static ShapePoint[] Square(float x, float y, float halfWidth, float halfHeight)
        {
            return new[]
            {
                new ShapePoint(x - halfWidth, y + halfHeight, ShapePointType.Normal), new ShapePoint(x + halfWidth, y + halfHeight, ShapePointType.Normal),
                new ShapePoint(x + halfWidth, y - halfHeight, ShapePointType.Normal), new ShapePoint(x - halfWidth, y - halfHeight, ShapePointType.Normal),
            };
        }
    }

    private class Controller : BaseController
    {
        public override bool isRunning() { return true; }
        public override bool isTutorial() { return false; }
        public override int GetGameInfo(GameInfoType type) { return 0; }
        public override void ChangeBackgroundColor(Color topColor, Color bottomColor) { }
        public override void Shake(float magnitude, float time, bool shakeBackground, float maxMagnitudeTime, bool useUnscaledTime) { }
        public override void TriggerVibrate(Impact impact, float time) { }
        public override void ChangeSlowEffect(bool isShow) { }
    }

    private class Sound : ISoundService
    {
        private readonly List<string> played;
        public Sound(List<string> played) { this.played = played; }
        public int PlaySound(string asset, bool loop = false) { played.Add(asset); return played.Count; }
        public bool StopSound(int serialId) { return true; }
    }
}
