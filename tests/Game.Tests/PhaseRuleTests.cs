using System.Collections.Generic;
using System.Reflection;
using BralaVik;
using UnityEngine;
using Xunit;

/// <summary>
/// The phase rules under the level list and the phase screens, on the shipped tables: which
/// phases stars unlock, the state each phase is shown in, and the reward that can be claimed once.
/// </summary>
[Collection("game")]
public class PhaseRuleTests
{
    /// <summary>
    /// The program's scene in this process, run past its preload, then the player's progress
    /// loaded from the given saved stars (levels 1..), phases and highest level.
    /// </summary>
    private static void Load(int[] stars, Dictionary<int, PhaseSaveData> phases, int maxLevelId)
    {
        Engine.Reset();
        Application.persistentDataPath = HostRun.NewSaveFolder();
        typeof(Program).GetMethod("BuildScene", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        Engine.RunSeconds(2);
        LevelSaveData levels = new LevelSaveData();
        for (int id = 1; id <= stars.Length; id++)
        {
            levels.LevelDatas.Add(id, new LevelData { id = id, maxStars = stars[id - 1] });
        }
        Utility.SaveData.instance.Save<LevelSaveData>("params.LevelData", levels);
        Utility.SaveData.instance.Save<LevelPhaseSaveData>("params.LevelPhaseSaveData", new LevelPhaseSaveData { phaseData = phases });
        Utility.SaveData.instance.Save<int>("params.open_max_level_id", maxLevelId);
        Logic.Common.InitPlayer();
    }

    [Fact]
    public void SavingALevelUnlocksEveryPhaseItsStarsReachAndKeepsTheRestLocked()
    {
        // 14 stars: phase 3 has a locked record, phase 4 none; the 15th star reaches both.
        Load(new[] { 3, 3, 3, 3, 2 }, new Dictionary<int, PhaseSaveData>
        {
            { 1, new PhaseSaveData { Stars = 14, IsUnlock = true } },
            { 2, new PhaseSaveData { IsUnlock = true } },
            { 3, new PhaseSaveData() },
        }, 5);
        Assert.False(Logic.Level.IsUnlockLevel(16));

        Logic.Common.RefreshCurrentLevel(5);
        Logic.Level.AddPhaseStars(1, 1);
        Logic.Level.SaveLevel();

        Assert.True(Logic.Level.IsUnlockPhase(3));
        Assert.True(Logic.Level.IsUnlockPhase(4));
        Assert.False(Logic.Level.IsUnlockPhase(5));
        Assert.True(Logic.Level.IsUnlockLevel(16));
        Assert.False(Logic.Level.IsUnlockLevel(21));
        Logic.Common.InitPlayer();
        Assert.True(Logic.Level.IsUnlockPhase(4));
        Assert.Equal(15, Logic.Level.GetAllLevelStars());
    }

    [Fact]
    public void EachPhaseIsShownPassedBeingPlayedWaitingOrLocked()
    {
        // Phase 1 passed, level 7 the highest played: phase 2 is being played, phase 3 open but
        // waiting for it, phase 4 locked.
        Load(new[] { 2, 2, 2, 2, 2, 1, 1 }, new Dictionary<int, PhaseSaveData>
        {
            { 1, new PhaseSaveData { Stars = 10, IsUnlock = true } },
            { 2, new PhaseSaveData { Stars = 2, IsUnlock = true } },
            { 3, new PhaseSaveData { IsUnlock = true } },
        }, 7);
        // The level list is built on its first use, which may be a phase's bounds.
        typeof(Logic.Level).GetField("phaseLevels", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Assert.True(Logic.Level.IsFinalStageLevel(10));

        Assert.Equal(PhaseStateEnum.Pass, Logic.Level.GetPhaseState(1));
        Assert.Equal(PhaseStateEnum.Battle, Logic.Level.GetPhaseState(2));
        Assert.Equal(PhaseStateEnum.Level, Logic.Level.GetPhaseState(3));
        Assert.Equal(PhaseStateEnum.Stars, Logic.Level.GetPhaseState(4));
        Assert.Equal("unpass", Logic.Level.GetStagestatus(6));
        Assert.Equal("unreward", Logic.Level.GetStagestatus(1));
    }

    [Fact]
    public void APhaseRewardCanBeClaimedOnlyWhenItsStarsAreFullAndOnlyOnce()
    {
        Load(new[] { 3, 3, 3, 3, 3, 3, 3, 3, 3, 2 }, new Dictionary<int, PhaseSaveData>
        {
            { 1, new PhaseSaveData { Stars = 15, IsUnlock = true } },
            { 2, new PhaseSaveData { Stars = 14, IsUnlock = true } },
            { 3, new PhaseSaveData { IsUnlock = true } },
        }, 10);
        Assert.True(Logic.Common.CanRewardPhase(1));
        Assert.False(Logic.Common.CanRewardPhase(2));
        Assert.True(Logic.Common.HasPhaseReward());
        Assert.Equal("unreward", Logic.Level.GetStagestatus(1));

        Logic.Level.RewardPhase(1);

        Assert.False(Logic.Common.CanRewardPhase(1));
        Assert.False(Logic.Common.HasPhaseReward());
        Logic.Common.InitPlayer();
        Assert.True(Logic.Level.IsRewardPhase(1));
        Assert.False(Logic.Level.IsRewardPhase(2));
    }
}
