/*
 * Checks tutorial logic directly, without the host. CheckIntersectionSystem.IsCorrectSlice is
 * tested against a HAND hint's end points and tolerance, and against a REDLINE step.
 * TutorialNextSystem is walked through a DROPITEM tutorial. The second test swaps
 * Contexts.sharedInstance and the GameService singleton for a fresh context and a recording fake,
 * and restores both in finally. The "game" collection keeps these tests from running in parallel
 * with the other tests in that collection.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BralaVik;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial rules the level tutorials rest on: the slash check against the hint, the saved
/// flag, and how TutorialNextSystem walks the steps to the end.
/// </summary>
[Collection("game")]
public class TutorialRuleTests
{
    /// <summary>
    /// Records what the tutorial code asks of the game service; the save holds the flags.
    /// </summary>
    internal class RecordingGameService : IGameService
    {
        /// <summary>
        /// Stands in for storage. Load casts the stored object back and gives default for a missing
        /// key, so KeyExists tells whether a flag was ever saved.
        /// </summary>
        public readonly Dictionary<string, object> Saved = new Dictionary<string, object>();
        /// <summary>
        /// Every info passed to ShowTutorialMask is kept in call order, so Last() is the most
        /// recent mask.
        /// </summary>
        public readonly List<TutorialInfo> Masks = new List<TutorialInfo>();
        /// <summary>
        /// Counts calls to TutorialDone; the drop test expects exactly one.
        /// </summary>
        public int Done;

        public void Save<T>(string key, object _object) { Saved[key] = _object; }
        public T Load<T>(string key) { return Saved.TryGetValue(key, out object value) ? (T)value : default(T); }
        public bool KeyExists(string key) { return Saved.ContainsKey(key); }
        public void SliceObstacle() { }
        public bool CanReLive() { return false; }
        public void NotifyUpdateUI() { }
        public void NotifyViewMessage(GameToViewInfo info) { }
        public int CheckCreateBonus(float removePolyArea) { return -1; }
        /// <summary>
        /// Returns the key itself in place of a translation.
        /// </summary>
        public string GetLanguage(string key) { return key; }
        public void DoItemEnableStatus(int itemID, bool enable) { }
        public void LogTutorialEvent(int index) { }
        public void ShowTutorialMask(TutorialInfo info) { Masks.Add(info); }
        public void HideTutorialMask(TutorialInfo info) { }
        public void ShowTutorialText(TutorialInfo info) { }
        public void HideTutorialText(TutorialInfo info) { }
        public void TutorialDone() { Done++; }
        public void ShowTutorialBuyItem(TutorialInfo info) { }
        public void SendTutorialEvent(string operation, Dictionary<string, string> param = null) { }
        public void PauseGame() { }
        public void ResumeGame() { }
        public void TriggerVibrate(Impact impact) { }
    }

    [Fact]
    public void AGuidedSlashCountsOnlyWhenBothEndsLieWithinTheToleranceOfTheHintsEnds()
    {
        Contexts contexts = new Contexts();
        // Only IsCorrectSlice is used, and it reads the tutorial from the context, so the other
        // constructor arguments are left null.
        CheckIntersectionSystem check = new CheckIntersectionSystem(contexts, null, null, null);
        // The hint runs from (-2.5, -2.54) to (2.5, -1.59), and each slash end must lie within 1.5
        // of a hint end.
        contexts.game.ReplaceTutorial(1, 0, new List<TutorialInfo>
        {
            new TutorialInfo(TutorialType.HAND, new Dictionary<string, string>
            {
                { "fromX", "-2.5" }, { "fromY", "-2.54" }, { "toX", "2.5" }, { "toY", "-1.59" }, { "tolerance", "1.5" },
            }),
        });

        // The hint's numbers read the same on a device whose locale writes a decimal comma.
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // Under de-DE a culture-dependent parse would misread "-2.54", so this pass shows the
            // hint numbers are read independently of culture. Both ends here lie 0.285 from the
            // hint's ends.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Assert.True(check.IsCorrectSlice(new Vector2(-2.5f, -2.825f), new Vector2(2.5f, -1.875f)));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        // A slash in the reverse direction also counts. The start (2.5, -0.2) is 1.39 from the
        // hint's end, and the end (-2.5, -3) is 0.46 from the hint's start.
        Assert.True(check.IsCorrectSlice(new Vector2(2.5f, -0.2f), new Vector2(-2.5f, -3f)));
        // The start is exact, but the end (2.5, 0) is 1.59 from (2.5, -1.59), past the 1.5
        // tolerance.
        Assert.False(check.IsCorrectSlice(new Vector2(-2.5f, -2.54f), new Vector2(2.5f, 0f)));
        // The start is 1.6 from (-2.5, -2.54), past the tolerance, so the slash is refused even
        // though its end is exact.
        Assert.False(check.IsCorrectSlice(new Vector2(-0.9f, -2.54f), new Vector2(2.5f, -1.59f)));

        // A red-line step shows where not to cut: any cut goes on.
        contexts.game.ReplaceTutorial(36, 0, new List<TutorialInfo>
        {
            new TutorialInfo(TutorialType.REDLINE, new Dictionary<string, string>
            {
                { "fromX", "-2.5" }, { "fromY", "0" }, { "toX", "2.5" }, { "toY", "0" },
            }),
        });
        // A cut far from the red line still counts.
        Assert.True(check.IsCorrectSlice(new Vector2(-3, 3), new Vector2(3, 3)));
    }

    [Fact]
    public void TheDropTutorialWalksToTheTappedItemSavesItsFlagOnTheLastStepAndIsNotBuiltOnceSaved()
    {
        // Both statics are kept here so that finally can restore them for the other tests.
        Contexts shared = Contexts.sharedInstance;
        IGameService service = Services.Singleton.GameService;
        RecordingGameService recording = new RecordingGameService();
        try
        {
            Contexts contexts = new Contexts();
            Contexts.sharedInstance = contexts;
            Services.Singleton.GameService = recording;
            TutorialNextSystem next = new TutorialNextSystem(contexts.game);

            // The tutorial_5 flag is not yet saved, so level 5 gets a DROPITEM tutorial.
            TutorialCreatorUtility.CreateTutorial(contexts, recording, new LevelSharpData(5, 0, null, null, null));
            Assert.Equal(TutorialType.DROPITEM, contexts.game.tutorial.GetInfo().type);

            // Each TutorialNext entity followed by Execute moves the tutorial one step; this first
            // one carries no parameters.
            contexts.game.CreateEntity().AddTutorialNext(null);
            next.Execute();
            // The world coordinates given here come back as parameters of the UIMASK info shown
            // next.
            contexts.game.CreateEntity().AddTutorialNext(new Dictionary<string, string> { { "worldx", "1.5" }, { "worldy", "-2" } });
            next.Execute();
            TutorialInfo mask = recording.Masks.Last();
            Assert.Equal(TutorialType.UIMASK, mask.type);
            Assert.Equal("1.5", mask.GetStringParam("worldx"));
            Assert.Equal("-2", mask.GetStringParam("worldy"));
            // The flag is not saved before the last step.
            Assert.False(recording.KeyExists("tutorial_5"));

            // The third step ends the tutorial: the flag is saved as true, TutorialDone is called
            // once, and the tutorial entity and every step entity are marked destroyed.
            contexts.game.CreateEntity().AddTutorialNext(null);
            next.Execute();
            Assert.Equal(true, recording.Saved["tutorial_5"]);
            Assert.Equal(1, recording.Done);
            Assert.True(contexts.game.tutorialEntity.hasDestroyed);
            Assert.All(contexts.game.GetEntities(GameMatcher.TutorialStep), step => Assert.True(step.hasDestroyed));

            // With a fresh context but the same recording save, tutorial_5 already exists, so
            // CreateTutorial builds nothing.
            Contexts.sharedInstance = new Contexts();
            TutorialCreatorUtility.CreateTutorial(Contexts.sharedInstance, recording, new LevelSharpData(5, 0, null, null, null));
            Assert.False(Contexts.sharedInstance.game.hasTutorial);
        }
        finally
        {
            // Restores the shared context and service so later tests see the originals.
            Contexts.sharedInstance = shared;
            Services.Singleton.GameService = service;
        }
    }
}
