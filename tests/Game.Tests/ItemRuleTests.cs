using System.Collections.Generic;
using System.Linq;
using BralaVik;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules under the battle items, on the shipped tables: the drop roll after a cut, when an
/// item can be used, the slow time and the effect strip.
/// </summary>
[Collection("game")]
public class ItemRuleTests
{
    /// <summary>
    /// A battle board for the item rules: it answers the counts Statistics.CanUseItem asks for,
    /// and keeps whether the slow effect shows and the shield counts it heard.
    /// </summary>
    private class Board : BaseController, IItemShieldListener
    {
        public readonly Dictionary<GameInfoType, int> Counts = new Dictionary<GameInfoType, int>();
        public readonly List<int> Shields = new List<int>();
        public bool SlowEffect;

        public override bool isRunning() { return true; }
        public override bool isTutorial() { return false; }
        public override int GetGameInfo(GameInfoType type) { return Counts.TryGetValue(type, out int n) ? n : 0; }
        public override void ChangeBackgroundColor(Color topColor, Color bottomColor) { }
        public override void Shake(float magnitude, float time, bool shakeBackground, float maxMagnitudeTime, bool useUnscaledTime) { }
        public override void TriggerVibrate(Impact impact, float time) { }
        public override void ChangeSlowEffect(bool isShow) { SlowEffect = isShow; }
        public void OnItemShield(GameInfoEntity entity, bool Add, int Count) { Shields.Add(Count); }
    }

    /// <summary>
    /// The program's scene in this process with a new save holding the player's highest level;
    /// then a battle of `level` on a board with `darts` darts.
    /// </summary>
    private static Board Battle(int level, int maxLevelId, int darts)
    {
        GameScene.Start();
        Utility.SaveData.instance.Save<int>("params.open_max_level_id", maxLevelId);
        Logic.Common.InitPlayer();
        Board board = new GameObject("board").AddComponent<Board>();
        board.Counts[GameInfoType.DartCount] = darts;
        Logic.Statistics.instance.init(board, level);
        return board;
    }

    /// <summary>
    /// The items that `rolls` rolls of a cut taking `ratio` of the shape dropped (0 for none).
    /// </summary>
    private static List<int> Roll(float ratio, int rolls)
    {
        return Enumerable.Range(0, rolls).Select(i => Logic.Statistics.instance.checkFallDownItem(ratio)?.Id ?? 0).ToList();
    }

    [Fact]
    public void SmallCutsNeverDropBigOnesSoonDoAndTheWinningCutNever()
    {
        Battle(12, 11, 2);
        Assert.All(Roll(0.015f, 100), id => Assert.Equal(0, id));
        // Each miss raises the next chance, so a big cut drops within a few.
        Assert.Contains(Roll(0.6f, 10), id => id != 0);

        // Level 12 is won at 65 %: a cut that gets there leaves nothing to collect.
        Logic.Statistics.instance.LevelTotalPolyArea = 100;
        Logic.Statistics.instance.LevelRemainPolyArea = 100;
        GameService game = new GameService();
        Assert.All(Enumerable.Range(0, 20), i => Assert.Equal(-1, game.CheckCreateBonus(70)));
        Assert.Contains(Enumerable.Range(0, 20), i => game.CheckCreateBonus(60) != -1);
    }

    [Fact]
    public void DropsAreUsableUnlockedItemsOfTheLevelAndCoinsStopAtTheLevelsCap()
    {
        // Levels 11-15 drop coins and bombs only; three coins a level, counted in its record.
        Board board = Battle(12, 11, 2);
        List<int> drops = Roll(0.6f, 200).Where(id => id != 0).ToList();
        Assert.All(drops, id => Assert.Contains(id, new[] { 2, 6 }));
        Assert.Equal(3, drops.Count(id => id == 6));
        Assert.Equal(3, Logic.Level.GetLevelData(12).dropdownCoinCount);
        // With the coins used up and no dart left to bomb, nothing drops.
        board.Counts[GameInfoType.DartCount] = 0;
        Assert.All(Roll(0.6f, 50), id => Assert.Equal(0, id));

        // Elsewhere any dropping item can come, but only the unlocked ones (level 19 played:
        // shield, bomb and coin; power blade opens at 40) and only usable ones (no obstacles).
        Battle(20, 19, 1);
        drops = Roll(0.6f, 300).Where(id => id != 0).ToList();
        Assert.Equal(new[] { 1, 2, 6 }, drops.Distinct().OrderBy(id => id));
        board = Battle(20, 40, 1);
        board.Counts[GameInfoType.ObstacleCount] = 1;
        Assert.Contains(3, Roll(0.6f, 300));
    }

    [Fact]
    public void AnItemCanBeUsedOnlyOnWhatItActsOnAndFromItsUnlockLevel()
    {
        Board board = Battle(41, 40, 0);
        Logic.Statistics statistics = Logic.Statistics.instance;
        // Nothing to act on: shield, bomb, blade and transform are off; slow time and coin never are.
        Assert.Equal(new[] { false, false, false, false, true, true }, Enumerable.Range(1, 6).Select(statistics.CanUseItem));

        board.Counts[GameInfoType.HitObstacleCount] = 1;
        board.Counts[GameInfoType.ObstacleCount] = 1;
        Assert.Equal(new[] { true, false, true, false }, Enumerable.Range(1, 4).Select(statistics.CanUseItem));

        board.Counts[GameInfoType.HitObstacleCount] = 0;
        board.Counts[GameInfoType.DartCount] = 2;
        board.Counts[GameInfoType.BambooDartCount] = 1;
        Assert.True(statistics.CanUseItem(1));
        Assert.True(statistics.CanUseItem(2));
        Assert.True(statistics.CanUseItem(4));
        board.Counts[GameInfoType.BambooDartCount] = 2;
        Assert.False(statistics.CanUseItem(4));

        // Level 40 played: the power blade (from 40) is open, the transform (from 55) is not.
        Assert.True(Logic.Items.IsUnlockItem(3));
        Assert.False(Logic.Items.IsUnlockItem(4));
    }

    [Fact]
    public void SlowTimeHalvesTheGameSpeedForItsTimeAndThenRestoresIt()
    {
        Board board = Battle(31, 30, 1);
        Contexts contexts = new Contexts();
        contexts.game.SetMainContrller(board);
        ItemHandleSystem items = new ItemHandleSystem(contexts, new LevelDataService(null), new RandomService(),
            new UnityTimeService(), new LogService(), new SoundService(), new GameService());
        items.Initialize();
        GameEntity sandglass = contexts.game.CreateEntity();
        sandglass.AddItemInfo("item_5", new ItemInfo { ID = 5 });

        List<float> speeds = new List<float>();
        for (int frame = 0; frame < 9 * 60; frame++)
        {
            Engine.Step();
            items.Execute();
            speeds.Add(Time.timeScale);
        }

        // Sandglass: time 8 s (unscaled), speed 0.5.
        Assert.All(speeds.Take(7 * 60), speed => Assert.Equal(0.5f, speed));
        Assert.All(speeds.Skip(8 * 60 + 2), speed => Assert.Equal(1f, speed));
        Assert.True(sandglass.hasDestroyed);
        Assert.False(board.SlowEffect);
    }

    [Fact]
    public void ASecondShieldRaisesTheCountItsListenersHear()
    {
        Board board = Battle(41, 40, 1);
        Contexts contexts = new Contexts();
        contexts.game.SetMainContrller(board);
        contexts.gameInfo.CreateEntity().AddItemShieldListener(board);
        ItemHandleSystem items = new ItemHandleSystem(contexts, new LevelDataService(null), new RandomService(),
            new UnityTimeService(), new LogService(), new SoundService(), new GameService());
        ItemShieldEventSystem shields = new ItemShieldEventSystem(contexts);
        items.Initialize();
        for (int used = 0; used < 2; used++)
        {
            contexts.game.CreateEntity().AddItemInfo("item_1", new ItemInfo { ID = 1 });
            items.Execute();
            shields.Execute();
        }

        Assert.Equal(new[] { 1, 2 }, board.Shields);
    }

    [Fact]
    public void TheStripCountsShieldsAndDrainsTimedItemsAndDropsThemWhenDone()
    {
        Board board = Battle(41, 40, 1);
        DRItems shield = Logic.Items.GetDrItems(1);
        DRItems blade = Logic.Items.GetDrItems(3);

        Logic.Items.CleanPermanentItem();
        // Two shields in use show 2; a shield broken before its slot came shows no slot.
        Logic.Items.AddPermanentItemCount(1);
        Logic.Items.AddPermanentItemCount(1);
        PermanentItemEffect shields = new PermanentItemEffect(board, Slot(), shield);
        Assert.Equal("2", shields.mItemObj.GetComponentInChildren<TextMeshProUGUI>().text);
        Logic.Items.UsePermanentItem(1, 0);
        PermanentItemEffect broken = new PermanentItemEffect(board, Slot(), shield);
        Assert.False(broken.IsActive);

        // The power blade's slot drains over its time less 2 s (10 - 2), then is done.
        TimeItemEffect power = new TimeItemEffect(board, Slot(), blade);
        int frames = 0;
        for (; power.IsActive && frames < 10 * 60; frames++)
        {
            Engine.Step();
            power.Update(Time.deltaTime);
            if (frames == 4 * 60 - 1)
            {
                Assert.Equal(0.5f, power.mItemObj.GetComponent<Image>().fillAmount, 2);
            }
        }
        Assert.InRange(frames, 8 * 60 - 1, 8 * 60 + 1);
    }

    [Fact]
    public void TheStripRedrawsASlotWhoseItemIsDoneAndAnItemWithNoSlotLeftFliesToTheLast()
    {
        Board board = Battle(41, 40, 1);
        Logic.Items.CleanPermanentItem();

        // A broken shield's slot is redrawn, as the strip does when another slot goes.
        PermanentItemEffect broken = new PermanentItemEffect(board, Slot(), Logic.Items.GetDrItems(1));
        broken.RefreshItemObject(Slot());

        // A strip of one slot, held by the power blade: a shield's effect flies to that slot.
        GameObject strip = new GameObject("ItemEffects");
        Slot().transform.SetParent(strip.transform);
        strip.transform.GetChild(0).position = new Vector3(1, 2, 0);
        BattleItemUIEffects effects = strip.AddComponent<BattleItemUIEffects>();
        Engine.Step();
        effects.TakeEffectItem(board, Logic.Items.GetDrItems(3));
        Assert.Equal(new Vector3(1, 2, 0), effects.GetItemEffectPosition(1));
    }

    /// <summary>
    /// One slot of the effect strip: its fill image, the icon and the count.
    /// </summary>
    private static GameObject Slot()
    {
        GameObject slot = new GameObject("Slot");
        slot.AddComponent<Image>();
        new GameObject("Icon_Buff").AddComponent<Image>().transform.SetParent(slot.transform);
        new GameObject("Text_Num").AddComponent<TextMeshProUGUI>().transform.SetParent(slot.transform);
        return slot;
    }
}
