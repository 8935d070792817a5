/*
 * On open, the level list screen parses a level id from the window data, clears login windows and
 * the loading screen, shows the resource bar and fills the phase scroll view. A level click logs
 * an analytics event and fires GameChangeToLoad.
 */
using BralaVik;
using static BralaVik.Logic;
using SlashUIFramework;
using Game.GameFramework.Extensions.UI;
using UnityEngine;
using UnityEngine.UI;

public class LevelUIForm : UGuiFormLogic
{
    private LevelPhaseUIScrollview phaseScrollview;
    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);
        // Turns pixel-perfect rendering off for this form's canvas, whatever the parent canvas
        // says.
        Canvas canvas = GetComponent<Canvas>();
        canvas.overridePixelPerfect = true;
        canvas.pixelPerfect = false;
    }

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        UIWindowData windowData = (UIWindowData)userData;
        // UserData is turned into text and parsed, so it must hold an integer id or int.Parse
        // throws.
        int levelId = int.Parse(windowData.UserData.ToString());
        LoginWindowManager.Instance.Clear();
        LoadWindowManager.Instance.CloseLoading();
        ResourceBarManager.Instance.ShowResourceBar(new ResourceBarData(BaseWindowMananger.Instance, ResourceBarBackEnum.Login, true, true));

        phaseScrollview = GetComponentInChildren<LevelPhaseUIScrollview>(true);

        ShowLevels(levelId);

        QuitMaskHandler();
    }

    public void ShowLevels(int levelId)
    {
        phaseScrollview.InitLevels(levelId);
    }

    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);
    }

    public void OnLevelClick(DRLevels l)
    {
        // Sends the level id, star result, entry source, first-battle flag and stage status before
        // switching to loading.
        GameEntry.Sdk.SendEvent(
            "level_enter",
            "level", l.Id.ToString(),
            "isPass", Logic.Level.GetLevelDataStar(l.Id),
            "isEnter", "list",
            "isFirst", Logic.Common.IsFirstBattleLevel(l.Id),
            "stagestatus", Logic.Level.GetStagestatus(l.Id)
        );

        GameEntry.Event.Fire(this, new GameChangeToLoad(l));
    }
}
