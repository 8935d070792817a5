using System.IO;
using System.Linq;
using static System.Linq.Enumerable;
using Xunit;

/// <summary>
/// The battle played from the host as a player would, from the ready screen to its end screens:
/// darts, cuts, refused cuts, losing, winning, pause and the stage-finish screen.
/// </summary>
public class BattleJobTests
{
    private const string Begin = "wait 2; click Button_Play; wait 5; click Button_Start; wait 0.5; ";

    [Fact]
    public void StartedDartsMoveBounceOffTheBorderAndADoomDartBurstsIntoThree()
    {
        // Level 2's dart starts at (0,0.5) going left at 1.2 units a second: after 5.5 s it has
        // bounced off the left border and is at x = 1.2, so a cut at x = 0.6 keeps the right part.
        string[] moved = HostRun.Screens(HostRun.Play(Begin + "screen; wait 5; " + GameScene.TouchCommand(0.6f, -4.5f, 0.6f, 4.5f)
            + "; wait 0.5; screen", SaveSetup.Played(Repeat(3, 5).ToArray(), 2)));
        string[] doom = HostRun.Screens(HostRun.Play(Begin + "screen; wait 9; screen", SaveSetup.Played(Repeat(3, 10).ToArray(), 10)));

        Assert.Contains("battle: Battle_Running, area left 100.0%, darts 1", moved[0]);
        Assert.Contains("area left 40.0%", moved[1]);
        Assert.Contains("Text_Level: 10", doom[0]);
        Assert.Contains("battle: Battle_Running, area left 100.0%, darts 1", doom[0]);
        Assert.Contains("battle: Battle_Running, area left 100.0%, darts 3", doom[1]);
    }

    [Fact]
    public void ASlashAcrossTheShapeCutsOffThePieceWithoutDartsAndScores()
    {
        // Level 3: darts run along y = 0.2 and y = -0.6; a cut along y = 1.2 removes 30 %.
        string[] screens = HostRun.Screens(HostRun.Play(Begin + "screen; " + GameScene.TouchCommand(-4.5f, 1.2f, 4.5f, 1.2f)
            + "; wait 2; screen", SaveSetup.Played(Repeat(3, 5).ToArray(), 3)));

        Assert.Contains("Text_Score: 0", screens[0]);
        Assert.Contains("[sound] Effect_Battle_SliceSucess", screens[1]);
        Assert.Contains("battle: Battle_Running, area left 70.0%, darts 2", screens[1]);
        Assert.Contains("Text_Feedback: Excellent!", screens[1]);
        Assert.Contains("Text_Star1: Star 1", screens[1]);
        Assert.DoesNotContain("Text_Score: 0", screens[1]);
    }

    [Fact]
    public void CutsWithDartsOnBothSidesOrAcrossAnObstacleChangeNothing()
    {
        // Level 3: y = -0.2 runs between its two darts. Level 41: its loose obstacle lies across y = 3.9.
        string between = HostRun.Play(Begin + GameScene.TouchCommand(-4.5f, -0.2f, 4.5f, -0.2f) + "; wait 0.5; screen", SaveSetup.Played(Repeat(3, 5).ToArray(), 3));
        string obstacle = HostRun.Play(Begin + GameScene.TouchCommand(-4.5f, 3.9f, 4.5f, 3.9f) + "; wait 0.5; screen", SaveSetup.Played(Repeat(3, 45).ToArray(), 41));

        Assert.Contains("[sound] Effect_Battle_SliceUnsuccess", between);
        Assert.Contains("battle: Battle_Running, area left 100.0%, darts 2", between);
        Assert.Contains("[sound] Effect_Battle_SliceFail", obstacle);
        Assert.Contains("battle: Battle_Running, area left 100.0%", obstacle);
    }

    [Fact]
    public void CrossingADartLosesInSlowMotionAndTheFailScreensRestartOrLeave()
    {
        // Level 2 (target 40 %): after a 35 % cut a loss may be relived; the finger then crosses
        // the dart on y = 0.5. The relive video is never ready; restart plays the level again, and
        // after a second loss Close leads to the level list.
        string cut = GameScene.TouchCommand(-4.5f, -0.9f, 4.5f, -0.9f);
        string death = GameScene.TouchCommand(-4.5f, 0.5f, 4.5f, 0.5f);
        string[] screens = HostRun.Screens(HostRun.Play(Begin + cut + "; wait 0.5; " + death + "; screen; wait 0.4; screen; wait 2; screen; "
            + "click Button_Continue; wait 0.5; screen; click Button_Restart; wait 5; screen; click Button_Start; wait 0.5; "
            + death + "; wait 3; screen; click Button_Close; wait 3; screen", SaveSetup.Played(Repeat(3, 5).ToArray(), 2)));
        // A new player's phase is not passed: the phase's fail screen.
        string stage = HostRun.Play(Begin + GameScene.TouchCommand(-4, 0, 4, 0) + "; wait 3; screen", SaveSetup.Played(new int[0], more: file => file.Save<bool>("tutorial_1", true)));

        Assert.Contains("battle: Battle_PreEnd, area left 65.0%", screens[0]);
        Assert.Contains("battle: Battle_PreEnd", screens[1]);
        Assert.DoesNotContain("[U_BattleFailUI]", screens[1]);
        Assert.Contains("[U_BattleFailUI]", screens[2]);
        Assert.Contains("Button_Continue, Button_Restart, Button_Close", screens[2]);
        Assert.Contains("battle: Battle_WaitRelive, area left 65.0%", screens[2]);
        Assert.Contains("Text_Tip: The video is not ready. Please try again later.", screens[3]);
        Assert.Contains("battle: Battle_WaitRelive, area left 65.0%", screens[3]);
        Assert.DoesNotContain("[U_ReadyUI]", screens[3]);
        Assert.Contains("[U_ReadyUI]", screens[4]);
        Assert.Contains("battle: Battle_Init, area left 100.0%, darts 1", screens[4]);
        Assert.Contains("[U_BattleFailUI]", screens[5]);
        Assert.Contains("battle: Battle_End, area left 100.0%", screens[5]);
        Assert.Contains("[U_CheckpointUI]", screens[6]);
        Assert.DoesNotContain("battle:", screens[6]);
        Assert.Contains("[U_StageFailUI]", stage);
        Assert.Contains("battle: Battle_End, area left 100.0%, darts 1", stage);
    }

    [Fact]
    public void ReachingTheTargetWinsSavesTheStarsAndGoldAndTheSuccessScreenLeadsOn()
    {
        // Level 2 once won with 1 star: three small cuts give 2 stars (Restart is offered), then
        // one cut of 41.7 % wins again and Close returns to the level list.
        string folder = SaveSetup.Played(Repeat(1, 5).ToArray(), 2);
        string[] again = HostRun.Screens(HostRun.Play(Begin + GameScene.TouchCommand(-4.5f, -1.8f, 4.5f, -1.8f) + "; wait 0.3; "
            + GameScene.TouchCommand(-4.5f, 2, 4.5f, 2) + "; wait 0.3; " + GameScene.TouchCommand(-4.5f, -1.3f, 4.5f, -1.3f)
            + "; wait 5; screen; click Button_Restart; wait 5; screen; click Button_Start; wait 0.5; "
            + GameScene.TouchCommand(-4.5f, -0.5f, 4.5f, -0.5f) + "; wait 5; screen; click Button_Close; wait 3; screen",
            folder));
        string saved = File.ReadAllText(Path.Combine(folder, "ES3SettingsFile"));

        Assert.Contains("battle: Battle_End, area left 55.0%, darts 0", again[0]);
        Assert.Contains("Star2: Star 2", again[0]);
        Assert.Contains("Button_Restart", again[0]);
        Assert.Contains("Text_Level: 2", again[1]);
        Assert.Contains("battle: Battle_Init, area left 100.0%", again[1]);
        Assert.Contains("[U_BattleSuccessUI]", again[2]);
        Assert.Contains("Text_Gold: 30", again[2]);
        Assert.Matches("\"params.Gold\":\\s*600", saved);
        Assert.Matches("\"maxStars\":\\s*3", saved);
        Assert.Contains("[U_CheckpointUI]", again[3]);
    }

    [Fact]
    public void PauseHoldsTheBattleResumeGoesOnAndRestartOrLeavingDoNotKeepItFrozen()
    {
        // Level 2's timed cut (see the first test) still keeps the right part after a pause of
        // 4 s within 6 s of play; had the dart moved on in the pause, it would keep the left part.
        string timed = GameScene.TouchCommand(0.6f, -4.5f, 0.6f, 4.5f);
        string[] paused = HostRun.Screens(HostRun.Play(Begin + "wait 2.5; click Button_Pause; wait 4; screen; click Button_Resume; wait 3.3; "
            + timed + "; wait 0.5; screen", SaveSetup.Played(Repeat(3, 5).ToArray(), 2)));
        string[] left = HostRun.Screens(HostRun.Play(Begin + "click Button_Pause; wait 1; click Button_Restart; wait 5; screen; "
            + "click Button_Start; wait 0.5; click Button_Pause; wait 1; click Button_ChooseLevel; wait 3; screen; "
            + "click Button_Level2; wait 5; click Button_Start; wait 5.5; " + timed + "; wait 0.5; screen", SaveSetup.Played(Repeat(3, 5).ToArray(), 2)));
        // An unpassed phase's third level asks before leaving; its fail screen then leads to the list.
        string[] asked = HostRun.Screens(HostRun.Play(Begin + GameScene.TouchCommand(-4, -0.9f, 4, -0.9f) + "; wait 4; click Button_Next; wait 5; "
            + "click Button_Start; wait 0.5; " + GameScene.TouchCommand(-4.5f, -0.5f, 4.5f, -0.5f) + "; wait 4; click Button_Next; wait 5; "
            + "click Button_Start; wait 0.5; click Button_Pause; wait 1; click Button_ExitLevel; wait 1; screen; click Button_Ok; wait 1; screen; "
            + "click Button_Level; wait 3; screen", SaveSetup.Played(new int[0], more: file => file.Save<bool>("tutorial_1", true))));

        Assert.Contains("[U_BattlePauseUI]", paused[0]);
        Assert.Contains("battle: Battle_Pause, area left 100.0%", paused[0]);
        Assert.Contains("area left 40.0%", paused[1]);
        Assert.Contains("[U_ReadyUI]", left[0]);
        Assert.Contains("Text_Level: 2", left[0]);
        Assert.Contains("[U_CheckpointUI]", left[1]);
        Assert.Contains("area left 40.0%", left[2]);
        Assert.Contains("Text_Tip: This stage is not cleared yet. Quit the level now?", asked[0]);
        Assert.Contains("battle: Battle_Pause", asked[0]);
        Assert.Contains("[U_StageFailUI]", asked[1]);
        Assert.Contains("[U_CheckpointUI]", asked[2]);
    }

    [Fact]
    public void ThreeStarsOnAPhasesLastLevelLeadOnToTheStageFinishScreen()
    {
        // Level 5 (target 55 %, 3 stars from 27500): three cuts made while its dart is still near
        // the centre remove 30 %, 17.5 % and 12.5 %.
        string[] screens = HostRun.Screens(HostRun.Play("wait 2; click Button_Play; wait 5; click Button_Start; wait 0.2; "
            + GameScene.TouchCommand(-4.5f, -1.2f, 4.5f, -1.2f) + "; " + GameScene.TouchCommand(1.5f, -4.5f, 1.5f, 4.5f) + "; "
            + GameScene.TouchCommand(-4.5f, 2, 4.5f, 2) + "; wait 5; screen; click Button_Continue; wait 2; screen", SaveSetup.Played(Repeat(3, 5).ToArray(), 5)));

        Assert.Contains("Star3: Star 3", screens[0]);
        Assert.Contains("Button_Continue", screens[0]);
        Assert.DoesNotContain("Button_Video", screens[0]);
        Assert.Contains("[U_StageFinish]", screens[1]);
        Assert.Contains("Text_Star: 15/15", screens[1]);
        Assert.DoesNotContain("[U_BattleSuccessUI]", screens[1]);
    }
}
