/*
 * Shows the failure screen for a level as a progress bar across the levels of its phase. OnOpen
 * reads the level id from the window data, then labels and places one node per child. A coroutine
 * then animates the slider up to the failed level, checking off each passed node and crossing out
 * the failed one. The level and restart buttons both play the out animation, fire a UI-quit event,
 * wait, run their action and then close the window through BattleWindowManager.
 */
using DG.Tweening;
using Game.GameFramework.Extensions.UI;
using BralaVik;
using SlashUIFramework;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class BattleFailPhaseProgressUIForm : UGuiFormLogic
{
    [SerializeField]
    private Slider stageSlider;
    [SerializeField]
    private Transform stageNodesObj;

    private DRLevels level;

    [SerializeField]
    private float waitSliderTime = 2f;
    [SerializeField]
    private float stageSliderSpeed = 2f;
    /// <summary>
    /// Slider fraction between neighbouring level nodes; both node placement and the slider
    /// animation use it, so node positions and slider values line up.
    /// </summary>
    private float eachProgress = 0.25f;

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);

        DoRestartById("uiform_over_in");
        BoxWindowData boxWindowData = userData as BoxWindowData;
        // UserData must be a BoxWindowData whose UserData prints as the level id; int.Parse throws
        // otherwise.
        int id = int.Parse(boxWindowData.UserData.ToString());
        level = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(id);
        InitSlider();

        GameSoundManager.Instance.PlayUISound("Effect_UI_Failure");
    }

    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);
        RewindAnimation();
    }

    /// <summary>
    /// 返回当前关卡在阶段中的索引
    /// </summary>
    private int GetlevelIndex()
    {
        var levelList = Logic.Level.GetPhaseLevels(level.Phase);
        // Linear search over the phase list; returns -1 when the level is not found in it.
        for (int i = 0; i < levelList.Count; i++)
        {
            if (levelList[i].Id == level.Id)
            {
                return i;
            }
        }
        return -1;
    }

    private void InitSlider()
    {
        int index = GetlevelIndex();
        
        var levelList = Logic.Level.GetPhaseLevels(level.Phase);
        
        var rect = stageNodesObj.rectTransform();
        for (int i = 0; i < stageNodesObj.childCount; i++)
        {
            var child = stageNodesObj.GetChild(i).rectTransform();
            
            var currentLevel = child.GetComponentInChildren<TextMeshProUGUI>();
            // Child i is labelled with the i-th level of the phase, so the phase list must hold at
            // least as many levels as there are child nodes.
            currentLevel.text = levelList[i].Id.ToString();
            
            // Example: in a 600-wide container, child 2 goes to x = 600 * 2 * 0.25 = 300, which
            // matches slider value 0.5 when the slider spans the same width.
            child.anchoredPosition3D = new Vector3(rect.rect.width * i * eachProgress, 0, 0);
        }
        // 0%
        stageSlider.value = 0;
        StartCoroutine(SliderProgressEnumer());
    }

    /// <summary>
    /// 协程表现Slider值
    /// </summary>
    private IEnumerator SliderProgressEnumer()
    {
        // The realtime wait here and SetUpdate(true) on the tween let the animation play even
        // while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(waitSliderTime);

        int target = Logic.Level.GetlevelIndex(level.Id);
        float targetProgress = target * eachProgress;
        
        int progress = 0;

        // The duration grows with distance, so a target of 2 gives a progress of 0.5 over 2 * 2 =
        // 4 seconds. Each update that passes progress * 0.25 checks off one node. Because the
        // value ends exactly at 0.5, nodes 0 and 1 get checked, and node 2, the failed level,
        // receives the cross in OnComplete.
        DOTween.To(() => stageSlider.value, y => stageSlider.value = y, targetProgress, stageSliderSpeed * target).SetUpdate(true).OnUpdate(() => {
            if (stageSlider.value > progress * eachProgress)
            {
                stageNodesObj.GetChild(progress).GetComponent<DOTweenAnimation>().DORestartById("Slider_colorchange");
                stageNodesObj.GetChild(progress).Find("Image_Check").GetComponent<DOTweenAnimation>().DORestartById("Slider_Check");
                GameSoundManager.Instance.PlayUISound("Effect_UI_Check");
                progress++;
            }
        }).OnComplete( () => stageNodesObj.GetChild(target).Find("Image_Cross").GetComponent<DOTweenAnimation>().DORestartById("Slider_Cross"));
    }

    /// <summary>
    /// 退出战斗
    /// </summary>
    private void QuitBattle()
    {
        GameEntry.Sdk.SendEvent("level_end", "level", level.Id.ToString(), "to", "complete-close", "video_x2", false, "video_x4", false);
        GameEntry.Event.Fire(this, new GameChangeToLoad(level));
    }

    /// <summary>
    /// 重启游戏
    /// </summary>
    private void OnRestart()
    {
        // A restart goes back to the first level of the phase, not to the failed level;
        // level_enter is sent for that start level before level_end records the restart of the
        // failed level.
        int startLevelId = Logic.Level.GetPhaseMinLevel(level.Phase);
        var startLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(startLevelId);
        GameEntry.Sdk.SendEvent("level_enter", "level", startLevel.Id.ToString()
             , "isPass", Logic.Level.GetLevelDataStar(startLevel.Id)
             , "isEnter", "fail-re"
             , "isFirst", Logic.Common.IsFirstBattleLevel(startLevel.Id)
             , "stagestatus", Logic.Level.GetStagestatus(startLevel.Id));
        GameEntry.Sdk.SendEvent("level_end", "level", level.Id.ToString(), "to", "restart", "video_x2", false, "video_x4", false);
        GameEntry.Event.Fire(this, new GameRefreshBattle(startLevel));
    }

    private IEnumerator WaitOutAnimComplete(Action callback)
    {
        // The quit event fires before the 0.3 s wait, so the game side can react while the out
        // animation plays; the callback runs before the window is closed.
        GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIQuit));

        yield return new WaitForSeconds(0.3f);
        if (callback != null)
            callback();

        CloseSelf();
    }

    private void CloseSelf()
    {
        BattleWindowManager.Instance.CloseMessageBox(this);
    }


    #region 按钮回调


    /// <summary>
    /// 返回关卡界面
    /// </summary>
    public void OnLevelButtonClick()
    {
        DoRestartById("uiform_over_out");
        StartCoroutine(WaitOutAnimComplete(QuitBattle));
    }
    /// <summary>
    /// 重新开始
    /// </summary>
    public void OnRestartButtonClick()
    {
        DoRestartById("uiform_over_out");
        StartCoroutine(WaitOutAnimComplete(OnRestart));
    }
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public void OnCloseButtonClick()
    {
        // Closing behaves exactly like going back to the level screen.
        OnLevelButtonClick();
    }
    #endregion

    #region 动画回调

    public void OnPlayCrossSound()
    {
        GameSoundManager.Instance.PlayUISound("Effect_UI_Cross");
    }
    #endregion
}
