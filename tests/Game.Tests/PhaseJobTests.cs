using System.Collections.Generic;
using System.IO;
using System.Linq;
using BralaVik;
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

    /// <summary>
    /// A save with the given stars on levels 1.. (their tutorials done), the phases' stars, the
    /// phases unlocked that the stars reach (5 a phase), and the phases already rewarded.
    /// </summary>
    private static string Played(int[] stars, params int[] rewarded)
    {
        return SaveSetup.Folder(file =>
        {
            LevelSaveData levels = new LevelSaveData();
            Dictionary<int, PhaseSaveData> phases = new Dictionary<int, PhaseSaveData>();
            for (int id = 1; id <= stars.Length; id++)
            {
                levels.LevelDatas.Add(id, new LevelData { id = id, maxScore = 5000 * stars[id - 1], maxStars = stars[id - 1], minSlashNum = 1, IsGetExtraReward = stars[id - 1] / 3 });
                file.Save<bool>("tutorial_" + id, true);
                int phase = (id - 1) / 5 + 1;
                if (!phases.ContainsKey(phase))
                {
                    phases.Add(phase, new PhaseSaveData { IsReward = rewarded.Contains(phase) });
                }
                phases[phase].Stars += stars[id - 1];
            }
            for (int phase = 1; (phase - 1) * 5 <= stars.Sum(); phase++)
            {
                if (!phases.ContainsKey(phase))
                {
                    phases.Add(phase, new PhaseSaveData());
                }
                phases[phase].IsUnlock = true;
            }
            file.Save<LevelSaveData>("params.LevelData", levels);
            file.Save<LevelPhaseSaveData>("params.LevelPhaseSaveData", new LevelPhaseSaveData { phaseData = phases });
            file.Save<int>("params.open_max_level_id", stars.Length);
        });
    }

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

    /// <summary>
    /// What the screen command printed after the given command (up to the next screen).
    /// </summary>
    private static string ScreenAfter(string output, string command)
    {
        int start = output.IndexOf("> screen", output.IndexOf("> " + command));
        int end = output.IndexOf("> screen", start + 1);
        return end < 0 ? output.Substring(start) : output.Substring(start, end - start);
    }

    [Fact]
    public void TheListShowsLockedPhasesAndOneReachedByStarsUnlocksAndIsSaved()
    {
        // Phase 1 passed with 8 stars: phase 2 open, phase 3 needs 10. Replaying level 2 for
        // 3 stars reaches them.
        string folder = Played(new[] { 1, 1, 2, 2, 2 });
        string output = HostRun.Play("wait 2; click Button_ChooseLevel; wait 2; screen; click Button_Unlock; wait 1; screen; "
            + "click Button_Level2; wait 5; click Button_Start; wait 1; " + LevelTwoWin + "; wait 6; click Button_Close; wait 6; screen", folder);
        string list = ScreenAfter(output, "click Button_ChooseLevel");
        string unpaid = ScreenAfter(output, "click Button_Unlock");
        string after = ScreenAfter(output, "click Button_Close");

        Assert.Contains("Text_Stage: Stage 1  Text_PhaseStar: 8/15  " + Row(1, 1, 1, 2, 2, 2) + "  Text_Stage: Stage 2", list.Replace("\n", ""));
        Assert.Contains("Text_Stage: Stage 2  Text_PhaseStar: 0/15  Text_Info: START", list.Replace("\n", ""));
        Assert.Contains("Text_Title: Stage 3  Text_StarNum: 2  Text_Cost: 1000", list.Replace("\n", ""));
        Assert.Contains("Text_Title: Stage 4  Text_StarNum: 7  Text_Cost: 1500", list.Replace("\n", ""));
        // The price is a purchase that nothing answers: the phase stays locked.
        Assert.Contains("Text_Title: Stage 3  Text_StarNum: 2", unpaid.Replace("\n", ""));
        Assert.DoesNotContain("Text_Stage: Stage 3", unpaid);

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
        string folder = Played(new[] { 3, 1, 3, 3, 3 });
        string output = HostRun.Play("wait 2; click Button_ChooseLevel; wait 2; click Button_Level2; wait 5; click Button_Start; wait 1; "
            + LevelTwoWin + "; wait 6; click Button_Continue; wait 3; screen; click Button_Get; wait 3; screen; "
            + "click Button_OpenReward; wait 2; screen; click Button_RewardVideo; wait 1; screen; click Button_RewardGetTxt; wait 4; screen; "
            + "click Button_Level; wait 6; click Button_RewardOpened; wait 2; screen", folder);
        string finish = ScreenAfter(output, "click Button_Continue");
        string box = ScreenAfter(output, "click Button_Get");
        string opened = ScreenAfter(output, "click Button_OpenReward");
        string video = ScreenAfter(output, "click Button_RewardVideo");
        string got = ScreenAfter(output, "click Button_RewardGetTxt");
        string review = ScreenAfter(output, "click Button_RewardOpened");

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
        string items = Played(Enumerable.Repeat(3, 10).ToArray(), 1);
        string claimed = HostRun.Play("wait 2; click Button_ChooseLevel; wait 2; click Button_Reward; wait 3; click Button_OpenReward; wait 2; screen; "
            + "click Button_RewardGetTxt; wait 4; screen", items);
        Assert.Contains("Text_Num: X2", ScreenAfter(claimed, "click Button_OpenReward"));
        Assert.Contains("[sdk] setUserProperty(guard, 2)", claimed);
        Assert.Contains("Text_Gold: 500", ScreenAfter(claimed, "click Button_RewardGetTxt"));
        Assert.Contains("\"Item.num_1\":2", Saved(items));
        Assert.Contains("\"2\":{\"Stars\":15,\"IsReward\":true,\"IsUnlock\":true}", Saved(items));
    }

    [Fact]
    public void FailingInAnUnpassedPhaseShowsItsProgressWhoseButtonsRestartThePhaseOrLeave()
    {
        // Level 1 won with the tutorial's two hand lines, then level 2 cut across its dart.
        string output = HostRun.Play("wait 2; click Button_Play; wait 5; click Button_Start; wait 2; " + GameScene.TouchCommand(-4, -2.825f, 4, -1.305f)
            + "; wait 2; " + GameScene.TouchCommand(-4, 2.8f, 4, 1.2f) + "; wait 6; click Button_Next; wait 5; click Button_Start; wait 1; "
            + GameScene.TouchCommand(-4.5f, 0.5f, 4.5f, 0.5f) + "; wait 7; screen; click Button_Restart; wait 6; screen");
        string progress = ScreenAfter(output, "click Button_Next");
        string restart = ScreenAfter(output, "click Button_Restart");
        string ticks = output.Substring(output.IndexOf("Effect_UI_Failure"), output.IndexOf("> screen", output.IndexOf("Effect_UI_Failure")) - output.IndexOf("Effect_UI_Failure"));

        Assert.Contains("[U_StageFailUI]  Text_Level: 1  Text_Level: 2  Text_Level: 3  Text_Level: 4  Text_Level: 5  buttons: Button_Level, Button_Restart, Button_Close",
            progress.Replace("\n", ""));
        Assert.DoesNotContain("[U_BattleFailUI]", progress);
        // Level 1 ticked, level 2 crossed.
        Assert.Single(ticks.Split('\n'), line => line == "[sound] Effect_UI_Check (UISound)");
        Assert.Contains("[sound] Effect_UI_Cross (UISound)", ticks);

        Assert.Contains("[sdk] sendEvent(level_enter, {\"level\":\"1\",\"isPass\":2,\"isEnter\":\"fail-re\"", output);
        Assert.Contains("Text_Level: 1", restart);
        Assert.Contains("Text_Slice: Stage 1 1/5", restart);
        Assert.DoesNotContain("[U_StageFailUI]", restart);

        // Level 1 cut across its dart: Close leaves for the level list.
        string closed = HostRun.Play("wait 2; click Button_Play; wait 5; click Button_Start; wait 2; " + GameScene.TouchCommand(-4.5f, 0, 4.5f, 0)
            + "; wait 7; click Button_Close; wait 6; screen");
        Assert.Contains("[U_CheckpointUI]  Text_Stage: Stage 1  Text_PhaseStar: 0/15  Text_Info: START", ScreenAfter(closed, "click Button_Close").Replace("\n", ""));
        Assert.DoesNotContain("[U_BattleUI]", ScreenAfter(closed, "click Button_Close"));
    }
}
