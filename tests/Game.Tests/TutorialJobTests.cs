using System.Collections.Generic;
using BralaVik;
using Xunit;

/// <summary>
/// The level tutorials played from the host: the hint, doing what it asks, finishing the level,
/// and no tutorial on the next start of the same level.
/// </summary>
public class TutorialJobTests
{
    [Fact]
    public void LevelOneGuidesTwoSlashesRefusesOneAwayFromTheHintAndIsGoneOnTheNextStart()
    {
        string wrong = GameScene.TouchCommand(-4, 2.8f, 4, 1.2f);
        string first = GameScene.TouchCommand(-4, -2.825f, 4, -1.305f);
        string folder = HostRun.NewSaveFolder();
        string output = HostRun.Play("wait 2; click Button_Play; wait 5; click Button_Start; wait 1; screen; "
            + wrong + "; wait 1; screen; " + first + "; wait 1; screen; click UIFullMask; wait 1; screen; "
            + GameScene.TouchCommand(-4, 2.8f, 4, 1.2f) + "; wait 4; screen", folder);
        string again = HostRun.Play("wait 2; click Button_Play; wait 5; click Button_Start; wait 1; screen", folder);

        Assert.Contains("Text_Tutorial: Swipe along the line to slice!", Screen(output, 1));
        Assert.Contains("area left 100.0%", Screen(output, 2));
        Assert.Contains("Text_Tutorial: Swipe along the line to slice!", Screen(output, 2));
        Assert.Contains("area left 84.4%", Screen(output, 3));
        Assert.Contains("UIFullMask", Screen(output, 3));
        Assert.Contains("sendEvent(guide, {\"level\":\"1\",\"step\":\"2\"})", Screen(output, 2) + Screen(output, 3));
        Assert.DoesNotContain("step\":\"2\"", output.Substring(0, output.IndexOf(first)));
        Assert.Contains("Text_Tutorial: Swipe along the line to slice!", Screen(output, 4));
        Assert.Contains("[U_BattleSuccessUI]", Screen(output, 5));
        Assert.Contains("Text_Level: 1", again);
        Assert.DoesNotContain("Text_Tutorial", again);
        Assert.DoesNotContain("sendEvent(guide", again);
    }

    [Fact]
    public void LevelFortyOneGivesTheFireBladeForFreeItsUseLeadsToTheGuidedSlashAndItIsGoneOnTheNextStart()
    {
        string folder = SaveSetup.Folder(file =>
        {
            LevelSaveData levels = new LevelSaveData();
            Dictionary<int, PhaseSaveData> phases = new Dictionary<int, PhaseSaveData>();
            for (int id = 1; id <= 40; id++)
            {
                levels.LevelDatas.Add(id, new LevelData { id = id, maxScore = 20000, maxStars = 3, minSlashNum = 1 });
            }
            for (int phase = 1; phase <= 9; phase++)
            {
                phases.Add(phase, new PhaseSaveData { Stars = phase < 9 ? 15 : 0, IsUnlock = true });
            }
            file.Save<LevelSaveData>("params.LevelData", levels);
            file.Save<LevelPhaseSaveData>("params.LevelPhaseSaveData", new LevelPhaseSaveData { phaseData = phases });
            file.Save<int>("params.open_max_level_id", 40);
        });
        string output = HostRun.Play("wait 2; click Button_Play; wait 5; click Button_Start; wait 1; screen; "
            + "click UIMask; wait 1; screen; click Button_Buy; wait 3; click Button_Prop3; wait 2; screen; "
            + GameScene.TouchCommand(-3.5f, 3.9f, 3.5f, 3.9f) + "; wait 0.5; "
            + GameScene.TouchCommand(-3.5f, 1, 3.5f, 1) + "; wait 4; screen", folder);
        string again = HostRun.Play("wait 2; click Button_Play; wait 5; click Button_Start; wait 1; screen", folder);

        Assert.Contains("Text_Tutorial: Fire Blade unlocked! Tap to get it.", Screen(output, 1));
        Assert.Contains("UIMask", Screen(output, 1));
        Assert.Contains("battle: Battle_Pause", Screen(output, 1));
        Assert.Contains("[U_TutorialBuyItemUI]", Screen(output, 2));
        Assert.Contains("Text_Cost: Free", Screen(output, 2));
        Assert.Contains("[sound] Effect_Battle_Item_Use_FireSlade", output);
        Assert.Contains("Text_Tutorial: Slice through the obstacle!", Screen(output, 3));
        Assert.Contains("Text_Num: 2", Screen(output, 3));
        Assert.Contains("battle: Battle_Running", Screen(output, 3));
        Assert.Contains("[U_BattleSuccessUI]", Screen(output, 4));
        Assert.Contains("Text_Level: 41", again);
        Assert.DoesNotContain("Text_Tutorial", again);
        Assert.DoesNotContain("UIMask", again);
        Assert.Contains("battle: Battle_Running", again);
    }

    /// <summary>
    /// What the host printed from the n-th screen command (1-based) up to the next one.
    /// </summary>
    private static string Screen(string output, int n)
    {
        int start = -1;
        for (int i = 0; i < n; i++)
        {
            start = output.IndexOf("> screen", start + 1);
        }
        int end = output.IndexOf("> screen", start + 1);
        return end < 0 ? output.Substring(start) : output.Substring(start, end - start);
    }
}
