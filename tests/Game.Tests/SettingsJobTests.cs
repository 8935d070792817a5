using System.Collections.Generic;
using BralaVik;
using Xunit;

/// <summary>
/// Settings, tips, the resource bar, saved progress, the gift marker and the SDK's answers, each
/// tried from the host as a player would.
/// </summary>
public class SettingsJobTests
{
    // Level 1 in screen pixels: the tutorial's two hand lines, and a slash across the dart at (0,0).
    private const string FirstHandLine = "touch 156 688.8 241.3 705 326.7 721.2 412 737.4 497.3 753.7 582.7 769.9 668 786.1 753.3 802.3 838.7 818.5 924 834.7";
    private const string SecondHandLine = "touch 156 1228.8 241.3 1211.7 326.7 1194.7 412 1177.6 497.3 1160.5 582.7 1143.5 668 1126.4 753.3 1109.3 838.7 1092.3 924 1075.2";
    private const string AcrossTheDart = "touch 108 960 186.5 960 265.1 960 343.6 960 422.2 960 500.7 960 579.3 960 657.8 960 736.4 960 814.9 960 893.5 960 972 960";

    /// <summary>
    /// Phase 1 played through with the given stars on each level (tutorials done), phase 2 open.
    /// </summary>
    private static string PhaseOnePlayed(int stars)
    {
        return SaveSetup.Folder(file =>
        {
            LevelSaveData levels = new LevelSaveData();
            for (int id = 1; id <= 5; id++)
            {
                levels.LevelDatas.Add(id, new LevelData { id = id, maxScore = 5000 * stars, maxStars = stars, minSlashNum = 1 });
                file.Save<bool>("tutorial_" + id, true);
            }
            file.Save<LevelSaveData>("params.LevelData", levels);
            file.Save<LevelPhaseSaveData>("params.LevelPhaseSaveData", new LevelPhaseSaveData
            {
                phaseData = new Dictionary<int, PhaseSaveData>
                {
                    { 1, new PhaseSaveData { Stars = 5 * stars, IsUnlock = true } },
                    { 2, new PhaseSaveData { IsUnlock = true } },
                },
            });
            file.Save<int>("params.open_max_level_id", 5);
        });
    }

    private static string After(string output, string command)
    {
        return output.Substring(output.IndexOf("> " + command));
    }

    private static string Between(string output, string from, string to)
    {
        int start = output.IndexOf("> " + from);
        return output.Substring(start, output.IndexOf("> " + to, start) - start);
    }

    [Fact]
    public void SettingsTogglesAreSavedAppliedAndShownAfterARestart()
    {
        string folder = HostRun.NewSaveFolder();
        string first = HostRun.Play("wait 2; click Button_Setting; wait 1; click Button_Music; click Button_Sound; "
            + "click Button_Notification; click Button_Vibrate; screen; click Button_Help; click Button_Close; wait 1; screen", folder);
        string second = HostRun.Play("wait 2; click Button_Setting; wait 1; screen; click Button_Notification; click Button_Sound; "
            + "click Button_Close; wait 1; click Button_Play; wait 5; click Button_Start; wait 2; " + AcrossTheDart + "; wait 4; screen", folder);

        string toggledOff = Between(first, "screen", "click Button_Help");
        Assert.DoesNotContain("[sound]", After(first, "click Button_Sound"));
        Assert.Contains("[sdk] closeNotify()", first);
        Assert.Contains("[url] mailto:support@helpdesk.example", first);
        foreach (string text in new[] { "Music: Off", "Sound: Off", "Notification: Off", "Vibrate: Off" })
        {
            Assert.Contains(text, toggledOff);
            Assert.Contains(text, Between(second, "screen", "click Button_Notification"));
        }
        Assert.DoesNotContain("[U_SettingUI]", first.Substring(first.LastIndexOf("> screen")));

        Assert.DoesNotContain("[sound]", Between(second, "wait 2", "click Button_Notification"));
        Assert.Contains("[sdk] openNotify()", second);
        Assert.Contains("[sound] Effect_UI_Button (UISound)", After(second, "click Button_Sound"));
        Assert.DoesNotContain("[sound] Music_", second);
        Assert.DoesNotContain("[haptic]", second);
        Assert.Contains("battle: Battle_End", second);
    }

    [Fact]
    public void TheShopTipShowsItsTextAndClosesItself()
    {
        string output = HostRun.Play("wait 2; click Button_Shop; wait 0.5; screen; wait 2; screen");
        string shown = Between(output, "screen", "wait 2");
        string later = output.Substring(output.LastIndexOf("> screen"));

        Assert.Contains("[U_TipMessageUI]", shown);
        Assert.Contains("Text_Tip: The shop is not open yet.", shown);
        Assert.DoesNotContain("[U_TipMessageUI]", later);
        Assert.Contains("[U_StartUI]", later);
    }

    [Fact]
    public void TheResourceBarFollowsAPhaseRewardGoesBackToTheStartAndKeepsTheGold()
    {
        string folder = PhaseOnePlayed(3);
        string output = HostRun.Play("wait 2; click Button_ChooseLevel; wait 2; screen; click Button_Reward; wait 1.5; "
            + "click Button_OpenReward; wait 2; click Button_RewardGetTxt; wait 4; screen; click Button_Back; wait 2; screen",
            folder);
        string restarted = HostRun.Play("wait 2; screen; click Button_ChooseLevel; wait 2; screen", folder);
        string before = Between(output, "screen", "click Button_Reward");
        string claimed = Between(output, "wait 4", "click Button_Back");
        string back = After(output, "click Button_Back");

        Assert.Contains("[U_ResourceBarUI]", before);
        Assert.Contains("Text_Gold: 500", before);
        Assert.Contains("Text_Star: 15", before);
        Assert.Contains("Text_Gold: 700", claimed);
        Assert.Contains("[U_StartUI]", back);
        Assert.DoesNotContain("[U_ResourceBarUI]", back);
        Assert.DoesNotContain("[U_CheckpointUI]", back);
        Assert.DoesNotContain("Text_Gift", restarted);
        Assert.Contains("Text_Gold: 700", restarted);
    }

    [Fact]
    public void TheGiftMarkerShowsOnlyWhileAPhaseRewardWaits()
    {
        string waiting = HostRun.Play("wait 2; screen", PhaseOnePlayed(3));
        string fresh = HostRun.Play("wait 2; screen");

        Assert.Contains("Text_Gift: Reward waiting", waiting);
        Assert.Contains("[U_StartUI]", fresh);
        Assert.DoesNotContain("Text_Gift", fresh);
    }

    [Fact]
    public void ProgressSurvivesARestartWithTheSameSaveFolder()
    {
        string folder = HostRun.NewSaveFolder();
        string first = HostRun.Play("wait 2; click Button_Play; wait 5; click Button_Start; wait 2; screen; " + FirstHandLine
            + "; wait 2; click UIFullMask; wait 1; " + SecondHandLine + "; wait 3; screen", folder);
        string second = HostRun.Play("wait 2; click Button_ChooseLevel; wait 2; screen; click Button_Back; wait 2; "
            + "click Button_Play; wait 5; click Button_Start; wait 2; screen", folder);
        string list = Between(second, "screen", "click Button_Back");
        string replay = second.Substring(second.LastIndexOf("> screen"));

        Assert.Contains("Text_Tutorial", Between(first, "screen", "touch"));
        Assert.Contains("[U_BattleSuccessUI]", first.Substring(first.LastIndexOf("> screen")));
        Assert.Contains("Text_PhaseStar: 2/15", list);
        Assert.Contains("Text_Gold: 530", list);
        Assert.Contains("Text_Star: 2", list);
        Assert.Contains("\"isPass\":2,\"isEnter\":\"play\",\"isFirst\":false", second);
        Assert.Contains("Text_Level: 1", replay);
        Assert.DoesNotContain("Text_Tutorial", replay);
    }

    [Fact]
    public void AdButtonsFindNothingReadyAndTheGameGoesOn()
    {
        string output = HostRun.Play("wait 2; click Button_ChooseLevel; wait 2; click Button_Level5; wait 5; click Button_Start; "
            + AcrossTheDart + "; wait 4; screen; click Button_Continue; wait 0.5; screen; click Button_Restart; wait 5; screen",
            PhaseOnePlayed(1));
        string failed = Between(output, "wait 4", "click Button_Continue");
        string tip = Between(output, "click Button_Continue", "click Button_Restart");
        string restarted = After(output, "click Button_Restart");

        Assert.Contains("[U_BattleFailUI]", failed);
        Assert.Contains("[sdk] sendEvent(level_complete, {\"level\":\"5\"", failed);
        Assert.Contains("Text_Tip: The video is not ready. Please try again later.", tip);
        Assert.Contains("[sdk] sendEvent(level_end, {\"level\":\"5\",\"to\":\"restart\"", restarted);
        Assert.Contains("[U_ReadyUI]", restarted);
        Assert.Contains("Text_Slice: Stage 1 Level 5", restarted);
        Assert.DoesNotContain("showAD", output);
        Assert.DoesNotContain("showRewardAd", output);
    }
}
