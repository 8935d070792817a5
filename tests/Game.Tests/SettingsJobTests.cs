/*
 * Drives the game through HostRun.Play with a semicolon-separated script of waits, clicks, picks,
 * touches and "screen" dumps. HostRun.Screens then splits the output so each "screen" command
 * becomes one indexed entry. Judging by the assertions, the log lines written since the previous
 * dump land in the next entry. Tests that check persistence pass the same save folder to two Play
 * calls, so the second run reads what the first saved, as a restart would. Assertions look at both
 * the dumped UI text and logged side effects tagged [sound], [sdk], [url] and [haptic].
 */
using Xunit;

/// <summary>
/// Settings, tips, the resource bar and the gift marker, each tried from the host as a player would.
/// </summary>
public class SettingsJobTests
{
    // Level 1 in screen pixels: a slash across the dart at (0,0).
    private const string AcrossTheDart = "touch 108 960 186.5 960 265.1 960 343.6 960 422.2 960 500.7 960 579.3 960 657.8 960 736.4 960 814.9 960 893.5 960 972 960";

    [Fact]
    public void SettingsTogglesAreSavedAppliedAndShownAfterARestart()
    {
        // Both runs below share this fresh folder, so the toggles saved by the first run are what
        // the second run loads.
        string folder = HostRun.NewSaveFolder();
        // Screen 0 is taken after Music is switched off, screen 1 after Sound, Notification and
        // Vibrate are switched off, and screen 2 after Help and Close.
        string[] first = HostRun.Screens(HostRun.Play("wait 2; click Button_Setting; wait 1; click Button_Music; screen; click Button_Sound; "
            + "click Button_Notification; click Button_Vibrate; screen; click Button_Help; click Button_Close; wait 1; screen", folder));
        // The second run first dumps the settings page as reloaded from the save. It then switches
        // Notification and Sound back on and plays level 1, so only Music and Vibrate stay off for
        // the battle.
        string output = HostRun.Play("wait 2; click Button_Setting; wait 1; screen; click Button_Notification; click Button_Sound; "
            + "click Button_Close; wait 1; click Button_Play; wait 5; click Button_Start; wait 2; " + AcrossTheDart + "; wait 4; screen", folder);
        string[] second = HostRun.Screens(output);

        // Once Sound is off, the later clicks (Notification, Vibrate, Help, Close) log no [sound]
        // line at all.
        Assert.DoesNotContain("[sound]", first[1] + first[2]);
        // Turning Notification off reaches the platform as closeNotify; turning it back on in the
        // second run is checked as openNotify.
        Assert.Contains("[sdk] closeNotify()", first[1]);
        Assert.Contains("[url] mailto:support@helpdesk.example", first[2]);
        // Each Off label must show right after toggling (first[1]) and again on the reloaded
        // settings page (second[0]), which proves the choices were saved and read back.
        foreach (string text in new[] { "Music: Off", "Sound: Off", "Notification: Off", "Vibrate: Off" })
        {
            Assert.Contains(text, first[1]);
            Assert.Contains(text, second[0]);
        }
        // Close removes the settings panel, so the last dump of the first run no longer lists it.
        Assert.DoesNotContain("[U_SettingUI]", first[2]);

        // Sound is still off as loaded from the save, so start-up and opening settings in the
        // second run play nothing.
        Assert.DoesNotContain("[sound]", second[0]);
        Assert.Contains("[sdk] openNotify()", second[1]);
        // With Sound back on, the next button clicks play the UI click effect.
        Assert.Contains("[sound] Effect_UI_Button (UISound)", second[1]);
        // Music and Vibrate stay off for the whole second run, battle included, so no music track
        // and no haptic line appear anywhere in its output.
        Assert.DoesNotContain("[sound] Music_", output);
        Assert.DoesNotContain("[haptic]", output);
        // The slash across the dart ends the level.
        Assert.Contains("battle: Battle_End", second[1]);
    }

    [Fact]
    public void ChoosingChineseTranslatesTheScreensAndPricesAndIsKeptUntilEnglishIsChosen()
    {
        string folder = HostRun.NewSaveFolder();
        string[] first = HostRun.Screens(HostRun.Play("wait 2; click Button_Setting; wait 1; screen; pick Dropdown_Language 2; screen; "
            + "click Button_Close; wait 1; click Button_ChooseLevel; wait 2; screen", folder));
        string[] second = HostRun.Screens(HostRun.Play("wait 2; screen; click Button_Setting; wait 1; pick Dropdown_Language 1; screen", folder));

        Assert.Contains("dropdown Dropdown_Language: English [chosen], Chinese", first[0]);
        Assert.Contains("Text_Play: 开始游戏", first[1]);
        Assert.Contains("Text_MusicOn: 音乐：开", first[1]);
        Assert.Contains("Text_Language: 中文", first[1]);
        Assert.Contains("dropdown Dropdown_Language: 英文, 中文 [chosen]", first[1]);
        // A locked stage's price in Chinese is its RmbPrice.
        Assert.Contains("Text_Title: 第 2 章\n  Text_StarNum: 5\n  Text_Cost: 6\n", first[2]);
        Assert.Contains("Text_Info: 开始", first[2]);
        Assert.Contains("Text_Play: 开始游戏", second[0]);
        Assert.Contains("Text_Play: Play", second[1]);
        Assert.Contains("Text_Language: English", second[1]);
        Assert.Contains("dropdown Dropdown_Language: English [chosen], Chinese", second[1]);
    }

    [Fact]
    public void TheShopTipShowsItsTextAndClosesItself()
    {
        string[] screens = HostRun.Screens(HostRun.Play("wait 2; click Button_Shop; wait 0.5; screen; wait 2; screen"));
        string shown = screens[0];
        string later = screens[1];

        Assert.Contains("[U_TipMessageUI]", shown);
        Assert.Contains("Text_Tip: The shop is not open yet.", shown);
        Assert.DoesNotContain("[U_TipMessageUI]", later);
        Assert.Contains("[U_StartUI]", later);
    }

    [Fact]
    public void TheResourceBarFollowsAPhaseRewardGoesBackToTheStartAndKeepsTheGold()
    {
        string folder = SaveSetup.Played(new[] { 3, 3, 3, 3, 3 });
        string output = HostRun.Play("wait 2; click Button_ChooseLevel; wait 2; screen; click Button_Reward; wait 1.5; "
            + "click Button_OpenReward; wait 2; click Button_RewardGetTxt; wait 4; screen; click Button_Back; wait 2; screen",
            folder);
        string restarted = HostRun.Play("wait 2; screen; click Button_ChooseLevel; wait 2; screen", folder);
        string[] screens = HostRun.Screens(output);
        string before = screens[0];
        string claimed = screens[1];
        string back = screens[2];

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
        string waiting = HostRun.Play("wait 2; screen", SaveSetup.Played(new[] { 3, 3, 3, 3, 3 }));
        string fresh = HostRun.Play("wait 2; screen");

        Assert.Contains("Text_Gift: Reward waiting", waiting);
        Assert.Contains("[U_StartUI]", fresh);
        Assert.DoesNotContain("Text_Gift", fresh);
    }
}
