using System.Globalization;
using System.Linq;
using System.Reflection;
using BralaVik;
using SlashUIFramework;
using UnityEngine;
using UnityGameFramework.Runtime;
using Xunit;
using GameEntry = BralaVik.GameEntry;

/// <summary>
/// The start's flow on the GameFramework stand-ins: the game's window managers over the UGF UI
/// component, its data table rows under any locale, and the battle's preload through the resource
/// component.
/// </summary>
[Collection("game")]
public class FrameworkTests
{
    [Fact]
    public void PushClosesTheCoveredScreenOnlyOnceTheNewOneIsOpenAndPopReopensIt()
    {
        GameScene.Start();
        BaseWindowMananger manager = new BaseWindowMananger();
        manager.Push(new StartUIContext(), null);
        Engine.RunSeconds(2);
        int first = OpenSerial(UINameConst.StartUI);

        // Push: the start screen stays open while the level list loads and closes once the list
        // reports open.
        manager.Push(new LevelUIContext(), 1);
        int second = StepUntilOpen(UINameConst.LevelUI, first, leaving: first);

        // Pop: the start screen opens again as a new form; the list closes only then.
        manager.Pop();
        int again = StepUntilOpen(UINameConst.StartUI, second, leaving: second);

        // Pop on the one screen left keeps it open.
        manager.Pop();
        Engine.RunSeconds(1);
        Assert.True(GameEntry.UI.HasUIForm(again));

        // The reopened form's id went onto the stack: Clear closes it.
        manager.Clear();
        Assert.False(GameEntry.UI.HasUIForm(again));

        // A screen still loading when Clear runs never opens.
        manager.Push(new LevelUIContext(), 1);
        manager.Clear();
        Engine.RunSeconds(1);
        Assert.DoesNotContain(GameEntry.UI.GetAllLoadedUIForms(), form => form.UIFormAssetName.Contains(UINameConst.LevelUI));
        Engine.Reset();
    }

    [Fact]
    public void TheMaskOpensOnceAndACloseWhileItLoadsReleasesIt()
    {
        // A controller whose mask form has not opened yet.
        GameScene.Start();
        MaskUIController.Instance = (MaskUIController)System.Activator.CreateInstance(typeof(MaskUIController), nonPublic: true);
        int masks = GameEntry.UI.GetAllLoadedUIForms().Count(form => form.UIFormAssetName.Contains(UINameConst.MaskUI));
        MaskUIController.Instance.ShowMask();
        MaskUIController.Instance.ShowMask();
        MaskUIController.Instance.CloseMask();
        Engine.RunSeconds(1);

        Assert.Equal(masks + 1, GameEntry.UI.GetAllLoadedUIForms().Count(form => form.UIFormAssetName.Contains(UINameConst.MaskUI)));
        Assert.False(GameEntry.UI.GetUIForm(OpenSerial(UINameConst.MaskUI)).GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.False(MaskUIController.Instance.IsHold);
        Engine.Reset();
    }

    [Fact]
    public void AnItemRowParsesItsColumnsAndParameters()
    {
        DRItems deformation = new DRItems();
        deformation.ParseDataRow("\t4\tItem_Name_Deformation\t1\t1\t10\t1\t0\t55\tDeformation\tState_Deformation\tcount,1;ItemID,3\t3\t400\tItem_Explain_Deformation\tIcon_Deformation\tIcon_Deformation_Buy\t0\t2");

        Assert.Equal(4, deformation.Id);
        Assert.Equal("Item_Name_Deformation", deformation.Name);
        Assert.Equal(55, deformation.Unlock);
        Assert.Equal(3, deformation.GetIntParam("ItemID"));
        Assert.Equal(400, deformation.Price);
        Assert.Equal(2, deformation.VideoNum);
    }

    [Fact]
    public void TablesReadTheirDecimalPointsUnderACommaDecimalLocale()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            GameScene.Start();
            levelDartData doom = Logic.Sharpes.GetDartDatas(new[] { "4,0.5,-1.5" })[0];
            DRUISound click = new DRUISound();
            click.ParseDataRow("\t1\tClick\tEffect_UI_Button\t1\t0.5");

            Assert.Equal(new Vector2(0.5f, -1.5f), doom.DartPosition);
            Assert.Equal(0.35f, doom.DartRadius);
            Assert.Equal(1.5f, doom.GetFloatParam("ElapsedExplodeTime"));
            Assert.Equal(0.99f, GameEntry.DataTable.GetDataTable<DRShop>().GetDataRow(1).DollarPrice);
            Assert.Equal(0.7f, DRParam.GetFloatParam("Level_PlayerPercent"));
            Assert.Equal(0.5f, click.Volume);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
            Engine.Reset();
        }
    }

    [Fact]
    public void ThePreloadGoesOnPastAFailedAssetAndALevelsAssetsLoadAgainAfterItsUnload()
    {
        GameScene.Start();
        GameBattleResource resource = GameBattleResource.BattleResource;
        string levels = Utility.Asset.GetBattleLevelDataAsset("Levels");
        bool done = false;
        resource.UnloadAllLevel();
        resource.AddCurrentLevelPreloadAsset(Utility.Asset.GetBattleLevelDataAsset("Missing"));
        resource.AddCurrentLevelPreloadAsset(levels);
        resource.StartPreLoadAsset(null, () => done = true);
        Engine.RunSeconds(1);
        Assert.True(done);

        resource.UnloadLevel();
        resource.AddCurrentLevelPreloadAsset(levels);
        resource.StartPreLoadAsset(null, null);
        Engine.RunSeconds(1);
        Assert.NotNull(resource.GetAsset("Levels"));
        resource.UnloadAllLevel();
        Engine.Reset();
    }

    /// <summary>
    /// The serial id of the newest open form of that asset.
    /// </summary>
    private static int OpenSerial(string asset)
    {
        return GameEntry.UI.GetAllLoadedUIForms().Where(form => form.UIFormAssetName.Contains(asset)).Max(form => form.SerialId);
    }

    /// <summary>
    /// Runs frames until a form of that asset newer than serial `after` is open and the form
    /// `leaving` is closed, checking each frame that `leaving` does not close before the new one
    /// is open.
    /// </summary>
    private static int StepUntilOpen(string asset, int after, int leaving)
    {
        Assert.True(GameEntry.UI.HasUIForm(leaving), "closed at once");
        for (int frame = 0; frame < 120; frame++)
        {
            Engine.Step();
            UIForm opened = GameEntry.UI.GetAllLoadedUIForms()
                .FirstOrDefault(form => form.UIFormAssetName.Contains(asset) && form.SerialId > after);
            Assert.True(opened != null || GameEntry.UI.HasUIForm(leaving), "closed before the next screen opened, frame " + frame);
            if (opened != null && !GameEntry.UI.HasUIForm(leaving))
            {
                return opened.SerialId;
            }
        }

        throw new Xunit.Sdk.XunitException(asset + " did not open");
    }
}

/// <summary>
/// The program's scene in this process, through the host's own code: its scene, clicks and touches.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Builds the scene and runs it to the start screen. The game's singletons keep what the
    /// first scene in this process gave them (its event component, save file, atlases, parameters),
    /// so they start afresh here, with a new save folder.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        DRParam.Params.Clear();
        Application.persistentDataPath = HostRun.NewSaveFolder();
        typeof(Utility.SaveData).GetField("file", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Utility.SaveData.instance,
            new ES3File("ES3SettingsFile", new ES3Settings(ES3.EncryptionType.AES, "ENCRYPTION_PASSWORD_PLACEHOLDER")));
        Host("BuildScene");
        Engine.Step();
        foreach (System.Type single in new[] { typeof(MaskUIController), typeof(GameAtalasResource) })
        {
            single.GetField("Instance").SetValue(null, System.Activator.CreateInstance(single, nonPublic: true));
        }

        foreach (System.Type manager in new[] { typeof(LoginWindowManager), typeof(BaseWindowMananger),
            typeof(BattleWindowManager), typeof(TipWindowManager), typeof(LoadWindowManager) })
        {
            manager.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        Engine.RunSeconds(3);
        Assert.False(MaskUIController.Instance.IsHold);
    }

    public static void Click(string button)
    {
        Host("Click", button, 1);
    }

    /// <summary>
    /// A finger moved across ten points, one a frame, from one world point to another.
    /// </summary>
    public static void Touch(float x0, float y0, float x1, float y1)
    {
        Host("Touch", (object)Slash(x0, y0, x1, y1));
    }

    public static string TouchCommand(float x0, float y0, float x1, float y1)
    {
        return "touch " + string.Join(" ", Slash(x0, y0, x1, y1).Select(v => v.ToString(System.Globalization.CultureInfo.InvariantCulture)));
    }

    /// <summary>
    /// Ten screen points from one world point to another (battle camera: 96 pixels a unit, the
    /// world origin at the screen's centre).
    /// </summary>
    private static float[] Slash(float x0, float y0, float x1, float y1)
    {
        return Enumerable.Range(0, 10).SelectMany(i => new[] { 540 + 96 * (x0 + (x1 - x0) * i / 9), 960 + 96 * (y0 + (y1 - y0) * i / 9) }).ToArray();
    }

    private static void Host(string method, params object[] arguments)
    {
        typeof(Program).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, arguments);
    }
}
