using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The phases, each tried from the host as a player would: the level list with its locked phases,
/// the stage-finish screen with the phase's reward box and its review, and the phase progress
/// after a failure.
/// </summary>
public class PhaseJobTests
{
    // Level 2 (dart at (0,0.5)): a cut along y = -0.5 removes 41.7 %, a win with 3 stars.
    private static readonly string LevelTwoWin = GameScene.TouchCommand(-4.5f, -0.5f, 4.5f, -0.5f);

    private static string Saved(string folder)
    {
        return File.ReadAllText(Path.Combine(folder, "ES3SettingsFile")).Replace(" ", "").Replace("\n", "");
    }

    /// <summary>
    /// A row of level buttons as the screen prints it (newlines dropped): each level's number
    /// and a "*" for each star it has.
    /// </summary>
    private static string Row(int firstId, params int[] stars)
    {
        return string.Join("  ", stars.Select((count, i) => string.Join("  ",
            new[] { "Text_Level: " + (firstId + i).ToString("00") }.Concat(Enumerable.Repeat("Star: *", count)))));
    }

    [Fact]
    public void TheListShowsLockedPhasesAndOneReachedByStarsUnlocksAndIsSaved()
    {
        // Phase 1 passed with 8 stars: phase 2 open, phase 3 needs 10. Replaying level 2 for
        // 3 stars reaches them.
        string folder = SaveSetup.Played(new[] { 1, 1, 2, 2, 2 });
        string[] screens = HostRun.Screens(HostRun.Play("wait 2; click Button_ChooseLevel; wait 2; screen; "
            + "click Button_Level2; wait 5; click Button_Start; wait 1; " + LevelTwoWin + "; wait 6; click Button_Close; wait 6; screen", folder));
        string list = screens[0];
        string after = screens[1];

        Assert.Contains("Text_Stage: Stage 1  Text_PhaseStar: 8/15  " + Row(1, 1, 1, 2, 2, 2) + "  Text_Stage: Stage 2", list.Replace("\n", ""));
        Assert.Contains("Text_Stage: Stage 2  Text_PhaseStar: 0/15  Text_Info: START", list.Replace("\n", ""));
        Assert.Contains("Text_Title: Stage 3  Text_StarNum: 2  Text_Cost: 1000", list.Replace("\n", ""));
        Assert.Contains("Text_Title: Stage 4  Text_StarNum: 7  Text_Cost: 1500", list.Replace("\n", ""));

        Assert.Contains("[U_CheckpointUI]", after);
        Assert.Contains("Text_Stage: Stage 1  Text_PhaseStar: 10/15  " + Row(1, 1, 3, 2, 2, 2) + "  Text_Stage: Stage 2", after.Replace("\n", ""));
        Assert.Contains("Text_Stage: Stage 3  Text_PhaseStar: 0/15  Text_Info: Pass Stage 2 first", after.Replace("\n", ""));
        Assert.DoesNotContain("Text_Title: Stage 3", after);
        Assert.Contains("Text_Title: Stage 4  Text_StarNum: 5", after.Replace("\n", ""));
        Assert.Contains("\"3\":{\"Stars\":0,\"IsReward\":false,\"IsUnlock\":true}", Saved(folder));
    }

    [Fact]
    public void CompletingAPhaseShowsTheStageFinishWhoseBoxGivesTheRewardOnceThenTheReview()
    {
        // Phase 1 at 13 of 15 stars; level 2 replayed for 3 stars completes it.
        string folder = SaveSetup.Played(new[] { 3, 1, 3, 3, 3 });
        string output = HostRun.Play("wait 2; click Button_ChooseLevel; wait 2; click Button_Level2; wait 5; click Button_Start; wait 1; "
            + LevelTwoWin + "; wait 6; click Button_Continue; wait 3; screen; click Button_Get; wait 3; screen; "
            + "click Button_OpenReward; wait 2; screen; click Button_RewardVideo; wait 1; screen; click Button_RewardGetTxt; wait 4; screen; "
            + "click Button_Level; wait 6; click Button_RewardOpened; wait 2; screen", folder);
        string[] screens = HostRun.Screens(output);
        string finish = screens[0];
        string box = screens[1];
        string opened = screens[2];
        string video = screens[3];
        string got = screens[4];
        string review = screens[5];

        Assert.Contains("[U_StageFinish]", finish);
        Assert.Contains(Row(1, 3, 3, 3, 3, 3) + "  Text_Star: 15/15", finish.Replace("\n", ""));
        Assert.Contains("buttons: Button_Level1, Button_Level2, Button_Level3, Button_Level4, Button_Level5, Button_Get", finish);
        Assert.Contains("[U_OpenRewardUI]  Text_Tap: Tap to open  buttons: Button_OpenReward", box.Replace("\n", ""));
        Assert.Contains("[U_ResourceBarUI]\n", box);
        Assert.DoesNotContain("Text_Gold", box);
        Assert.Contains("Text_Num: X200", opened);
        Assert.Contains("buttons: Button_OpenReward (off), Button_RewardVideo, Button_RewardGetTxt", opened);
        // The video stand-in is never ready: a tip, and the amount stays.
        Assert.Contains("Text_Tip: The video is not ready. Please try again later.", video);
        Assert.Contains("Text_Num: X200", video);

        Assert.Contains("[sdk] sendEvent(stageReward_get, {\"stage\":\"1\",\"level\":\"5\",\"star\":\"15\"})", output);
        Assert.DoesNotContain("[U_OpenRewardUI]", got);
        Assert.Contains("buttons: Button_Level1, Button_Level2, Button_Level3, Button_Level4, Button_Level5, Button_Level", got);
        Assert.Contains("\"params.Gold\":800", Saved(folder));
        Assert.Contains("\"1\":{\"Stars\":15,\"IsReward\":true,\"IsUnlock\":true}", Saved(folder));

        // Back in the list the claimed box is open and shows what it gave.
        Assert.Contains("[U_ReviewRewadUI]  Text_Num: 200  buttons: Button_Close", review.Replace("\n", ""));
        Assert.DoesNotContain("[U_OpenRewardUI]", review);

        // Phase 2's box, opened from the list, holds two shields.
        string items = SaveSetup.Played(Enumerable.Repeat(3, 10).ToArray(), rewarded: new[] { 1 });
        string[] claimed = HostRun.Screens(HostRun.Play("wait 2; click Button_ChooseLevel; wait 2; click Button_Reward; wait 3; click Button_OpenReward; wait 2; screen; "
            + "click Button_RewardGetTxt; wait 4; screen", items));
        Assert.Contains("Text_Num: X2", claimed[0]);
        Assert.Contains("[sdk] setUserProperty(guard, 2)", claimed[0] + claimed[1]);
        Assert.Contains("Text_Gold: 500", claimed[1]);
        Assert.Contains("\"Item.num_1\":2", Saved(items));
        Assert.Contains("\"2\":{\"Stars\":15,\"IsReward\":true,\"IsUnlock\":true}", Saved(items));
    }

    [Fact]
    public void FailingInAnUnpassedPhaseShowsItsProgressWhoseButtonsRestartThePhaseOrLeave()
    {
        // Level 1 (its tutorial done) won with one cut for 3 stars, then level 2 cut across its dart.
        string output = HostRun.Play("wait 2; click Button_Play; wait 5; click Button_Start; wait 0.5; " + GameScene.TouchCommand(-4, -0.9f, 4, -0.9f)
            + "; wait 4; click Button_Next; wait 5; click Button_Start; wait 1; " + GameScene.TouchCommand(-4.5f, 0.5f, 4.5f, 0.5f)
            + "; wait 7; screen; click Button_Restart; wait 6; screen", SaveSetup.Played(new int[0], more: file => file.Save<bool>("tutorial_1", true)));
        string[] screens = HostRun.Screens(output);
        string progress = screens[0];
        string restart = screens[1];
        string ticks = progress.Substring(progress.IndexOf("Effect_UI_Failure"));

        Assert.Contains("[U_StageFailUI]  Text_Level: 1  Text_Level: 2  Text_Level: 3  Text_Level: 4  Text_Level: 5  buttons: Button_Level, Button_Restart, Button_Close",
            progress.Replace("\n", ""));
        Assert.DoesNotContain("[U_BattleFailUI]", progress);
        // Level 1 ticked, level 2 crossed.
        Assert.Single(ticks.Split('\n'), line => line == "[sound] Effect_UI_Check (UISound)");
        Assert.Contains("[sound] Effect_UI_Cross (UISound)", ticks);

        Assert.Contains("[sdk] sendEvent(level_enter, {\"level\":\"1\",\"isPass\":3,\"isEnter\":\"fail-re\"", output);
        Assert.Contains("Text_Level: 1", restart);
        Assert.Contains("Text_Slice: Stage 1 1/5", restart);
        Assert.DoesNotContain("[U_StageFailUI]", restart);

        // Level 1 cut across its dart: Close leaves for the level list.
        string closed = HostRun.Play("wait 2; click Button_Play; wait 5; click Button_Start; wait 2; " + GameScene.TouchCommand(-4.5f, 0, 4.5f, 0)
            + "; wait 7; click Button_Close; wait 6; screen");
        Assert.Contains("[U_CheckpointUI]  Text_Stage: Stage 1  Text_PhaseStar: 0/15  Text_Info: START", closed.Replace("\n", ""));
        Assert.DoesNotContain("[U_BattleUI]", HostRun.Screens(closed)[0]);
    }
}
