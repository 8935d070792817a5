/*
 * Checks the path from launch to a battle: the start screen and its music, the level list and its
 * Back button, Play through the loading screen, and picking a level from the list. Each test runs
 * a host script and reads the indexed screen dumps. The last test starts from SaveSetup.Played, so
 * stages are already passed.
 */
using System.Linq;
using Xunit;

/// <summary>
/// The start: launch to the start screen, the level list and back, and the way into a battle.
/// </summary>
public class StartJobTests
{
    [Fact]
    public void LaunchShowsTheStartScreenWithItsMusic()
    {
        string output = HostRun.Play("wait 3; screen");

        // Launch starts the music track on the Music channel.
        Assert.Contains("[sound] Music_ChooseLevel (Music)", output);
        Assert.Contains("[U_StartUI]", output);
        Assert.Contains("Text_Play: Play", output);
        Assert.Contains("buttons: Button_Play, Button_ChooseLevel, Button_Setting, Button_Shop", output);
    }

    [Fact]
    public void ChoosingALevelShowsThePhasesAndBackReturnsToTheStart()
    {
        // Two dumps: the level list, then the start screen after Back.
        string output = HostRun.Play("wait 2; click Button_ChooseLevel; wait 2; screen; click Button_Back; wait 2; screen");
        string[] screens = HostRun.Screens(output);
        string list = screens[0];
        string back = screens[1];

        Assert.Contains("[U_CheckpointUI]", list);
        Assert.Contains("Text_Stage: Stage 1", list);
        Assert.Contains("Text_Info: START", list);
        Assert.Contains("Text_Title: Stage 2", list);
        Assert.Contains("Text_StarNum: 5", list);
        Assert.Contains("[U_StartUI]", back);
        Assert.DoesNotContain("[U_CheckpointUI]", back);
    }

    [Fact]
    public void PlayGoesThroughLoadingToTheReadyScreen()
    {
        // Half a second catches the loading screen still up; four more seconds let it give way to
        // the battle screen.
        string output = HostRun.Play("wait 2; click Button_Play; wait 0.5; screen; wait 4; screen");
        string[] screens = HostRun.Screens(output);
        string loading = screens[0];
        string battle = screens[1];

        Assert.Contains("[U_LoadUI]", loading);
        Assert.Contains("[U_BattleUI]", battle);
        Assert.Contains("Text_Slice: Stage 1 1/5", battle);
        // A new battle starts with the whole shape still there.
        Assert.Contains("battle: Battle_Init, area left 100.0%", battle);
    }

    [Fact]
    public void PickingALevelOfAPassedStageFromTheListOpensItsBattle()
    {
        // Stages 1 and 2 passed: each lists its five levels; the second Button_Level2 is level 7.
        string output = HostRun.Play("wait 2; click Button_ChooseLevel; wait 2; click Button_Level2 2; wait 5; screen",
            SaveSetup.Played(Enumerable.Repeat(3, 10).ToArray()));
        // There is only one "screen" command, so the battle is entry 0.
        string battle = HostRun.Screens(output)[0];

        Assert.Contains("[U_BattleUI]", battle);
        Assert.Contains("Text_Level: 7", battle);
        Assert.Contains("[U_ReadyUI]", battle);
    }
}
