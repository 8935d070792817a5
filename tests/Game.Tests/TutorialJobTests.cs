/*
 * Plays level tutorials end to end, then runs again with the same save folder to check that the
 * tutorial is not shown a second time. GameScene.TouchCommand builds a touch command from world
 * start and end points. The script echoes each command into the output, which lets one test cut
 * the output at a command. The level 41 test starts from a save with 40 levels passed, so Play
 * opens level 41.
 */
using System.Linq;
using Xunit;

/// <summary>
/// The level tutorials played from the host: the hint, doing what it asks, finishing the level,
/// the progress kept and no tutorial on the next start of the same level.
/// </summary>
public class TutorialJobTests
{
    [Fact]
    public void LevelOneGuidesTwoSlashesRefusesOneAwayFromTheHintAndIsGoneOnTheNextStart()
    {
        // This slash lies away from the first hint and must be refused. The same coordinates are
        // used later as the second, guided slash.
        string wrong = GameScene.TouchCommand(-4, 2.8f, 4, 1.2f);
        // This slash follows the first hint.
        string first = GameScene.TouchCommand(-4, -2.825f, 4, -1.305f);
        string folder = HostRun.NewSaveFolder();
        // The five dumps are: after Start, after the refused slash, after the first guided slash,
        // after tapping UIFullMask, and after the second slash.
        string output = HostRun.Play("wait 2; click Button_Play; wait 5; click Button_Start; wait 1; screen; "
            + wrong + "; wait 1; screen; " + first + "; wait 1; screen; click UIFullMask; wait 1; screen; "
            + GameScene.TouchCommand(-4, 2.8f, 4, 1.2f) + "; wait 4; screen", folder);
        string[] screens = HostRun.Screens(output);
        // The progress survives a restart with the same save folder: 2 stars and 30 gold.
        string[] again = HostRun.Screens(HostRun.Play("wait 2; click Button_ChooseLevel; wait 2; screen; click Button_Back; wait 2; "
            + "click Button_Play; wait 5; click Button_Start; wait 1; screen", folder));

        Assert.Contains("Text_Tutorial: Swipe along the line to slice!", screens[0]);
        // The refused slash removes nothing, and the same hint stays up.
        Assert.Contains("area left 100.0%", screens[1]);
        Assert.Contains("Text_Tutorial: Swipe along the line to slice!", screens[1]);
        // The accepted slash removes part of the shape and brings up the full mask that must be
        // tapped.
        Assert.Contains("area left 84.4%", screens[2]);
        Assert.Contains("UIFullMask", screens[2]);
        Assert.Contains("sendEvent(guide, {\"level\":\"1\",\"step\":\"2\"})", screens[1] + screens[2]);
        // Everything before the echoed first slash command must lack the step 2 event, so the
        // refused slash cannot have advanced the tutorial.
        Assert.DoesNotContain("step\":\"2\"", output.Substring(0, output.IndexOf(first)));
        Assert.Contains("Text_Tutorial: Swipe along the line to slice!", screens[3]);
        Assert.Contains("[U_BattleSuccessUI]", screens[4]);
        Assert.Contains("Text_PhaseStar: 2/15", again[0]);
        Assert.Contains("Text_Gold: 530", again[0]);
        Assert.Contains("Text_Star: 2", again[0]);
        // On the replay the play event carries the saved pass and isFirst false.
        Assert.Contains("\"isPass\":2,\"isEnter\":\"play\",\"isFirst\":false", again[1]);
        Assert.Contains("Text_Level: 1", again[1]);
        Assert.DoesNotContain("Text_Tutorial", again[1]);
        Assert.DoesNotContain("sendEvent(guide", again[1]);
    }

    [Fact]
    public void LevelFortyOneGivesTheFireBladeForFreeItsUseLeadsToTheGuidedSlashAndItIsGoneOnTheNextStart()
    {
        // Each of the 40 entries is 3, so level 41 is next when Play is clicked.
        string folder = SaveSetup.Played(Enumerable.Repeat(3, 40).ToArray());
        // The four dumps are: after Start (hint, mask, paused battle), after tapping the mask (buy
        // panel), after buying and using Button_Prop3, and after the two slashes.
        string output = HostRun.Play("wait 2; click Button_Play; wait 5; click Button_Start; wait 1; screen; "
            + "click UIMask; wait 1; screen; click Button_Buy; wait 3; click Button_Prop3; wait 2; screen; "
            + GameScene.TouchCommand(-3.5f, 3.9f, 3.5f, 3.9f) + "; wait 0.5; "
            + GameScene.TouchCommand(-3.5f, 1, 3.5f, 1) + "; wait 4; screen", folder);
        string[] screens = HostRun.Screens(output);
        // A single dump, so the raw output is checked without splitting.
        string again = HostRun.Play("wait 2; click Button_Play; wait 5; click Button_Start; wait 1; screen", folder);

        Assert.Contains("Text_Tutorial: Fire Blade unlocked! Tap to get it.", screens[0]);
        Assert.Contains("UIMask", screens[0]);
        Assert.Contains("battle: Battle_Pause", screens[0]);
        Assert.Contains("[U_TutorialBuyItemUI]", screens[1]);
        Assert.Contains("Text_Cost: Free", screens[1]);
        Assert.Contains("[sound] Effect_Battle_Item_Use_FireSlade", output);
        Assert.Contains("Text_Tutorial: Slice through the obstacle!", screens[2]);
        Assert.Contains("Text_Num: 2", screens[2]);
        // Using the item resumes the paused battle for the guided slash.
        Assert.Contains("battle: Battle_Running", screens[2]);
        Assert.Contains("[U_BattleSuccessUI]", screens[3]);
        Assert.Contains("Text_Level: 41", again);
        // On the replay, level 41 starts running directly, with no hint, no mask and no pause.
        Assert.DoesNotContain("Text_Tutorial", again);
        Assert.DoesNotContain("UIMask", again);
        Assert.Contains("battle: Battle_Running", again);
    }
}
