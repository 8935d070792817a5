/*
 * Shows the defeat window for a battle level and turns the player's choice into the next step.
 * OnOpen reads the level row from the window data, picks the level or continue button, sets a
 * localized hint and subscribes to confirm and ad events that OnClose unsubscribes. Restart and
 * quit may first hide the panel and ask for confirmation, and the answer comes back through
 * BattleFailRestartMessage. Continue shows a rewarded ad whose result reaches OnADEvent and leads
 * to OnRelive. Quit and restart play the out animation, then 0.3 seconds later load the level menu
 * or start a new battle.
 */
using DG.Tweening;
using Game;
using BralaVik;
using SlashUIFramework;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleFailUIForm : Game.GameFramework.Extensions.UI.UGuiFormLogic
{
    #region Field
    [SerializeField]
    private GameObject mContentPanel;

    [SerializeField]
    private Button mLevelBtn;

    [SerializeField]
    private Button mRestarBtn;

    [SerializeField]
    private Button mContinueBtn;


    [SerializeField]
    private TextMeshProUGUI mTipsText;

    /// <summary>
    /// Level row of the failed battle, set in OnOpen from the window data and read by later steps
    /// for ids, phase and analytics.
    /// </summary>
    private DRLevels level;

    /// <summary>
    /// True while the statistics record no relive yet (ReliveCount 0). A successful rewarded relive
    /// raises the count, so any later defeat shows the level button instead of continue.
    /// </summary>
    bool HasReliveCount { get { return Logic.Statistics.instance.ReliveCount < 1; } }
    #endregion


    #region lifecycle

    protected override internal void OnInit(object userData)
    {
        base.OnInit(userData);
    }

    protected override internal void OnOpen(object userData)
    {
        base.OnOpen(userData);
        Logic.Statistics.instance.LogEvent();
        DoRestartById("uiform_over_in");
        // When userData is null the cast gives null and level keeps whatever it held before;
        // ShowTip below reads level.Id either way.
        var bData = (BoxWindowData)userData;
        if (bData != null)
        {
            level = (DRLevels)bData.UserData;
        }
        InitButton();
        ShowTip();
        GameSoundManager.Instance.PlayUISound("Effect_UI_Failure");
        // Both subscriptions live only while the window is open; any confirm event fired meanwhile
        // reaches BattleFailRestartMessage.
        GameEntry.Event.Subscribe(Game.GameConfirmEventArgs.EventId, BattleFailRestartMessage);
        GameEntry.Event.Subscribe(AdEventArgs.EventId, OnADEvent);
    }

    void InitButton()
    {
        bool isAd = Logic.Ad.instance.CheckReliveRewardVideoAD();
        // Only one of the two buttons is visible: continue while no relive has been used, the
        // level button after that.
        if (!HasReliveCount)
        {
            SetButtonActive(mLevelBtn, true);
            SetButtonActive(mContinueBtn, false);
        }
        else
        {
            SetButtonActive(mLevelBtn, false);
            SetButtonActive(mContinueBtn, true);
        }

    }

    void SetContentPanelActive(bool active)
    {
        mContentPanel.SetActive(active);
    }

    void SetButtonActive(Button btn, bool active)
    {
        btn.gameObject.SetActive(active);
    }


    protected override internal void OnClose(object userData)
    {
        base.OnClose(userData);
        RewindAnimation();
        // Re-shows the panel that CheckRestart or CheckQuit may have hidden, so the next open
        // starts with it visible.
        SetContentPanelActive(true);

        GameEntry.Event.Unsubscribe(Game.GameConfirmEventArgs.EventId, BattleFailRestartMessage);
        GameEntry.Event.Unsubscribe(AdEventArgs.EventId, OnADEvent);

    }


    /// <summary>
    /// Waits 0.3 seconds, the time given to the out animation started in OnQuit and OnRestart,
    /// before running the callback.
    /// </summary>
    IEnumerator WaitOutAnimComplete(Action callback)
    {
        yield return new WaitForSeconds(0.3f);
        callback?.Invoke();
    }
    #endregion
    void ShowTip()
    {

        bool isShieldUnlocked = Logic.Items.IsUnlockItem((int)ItemType.Shield);
        bool isBombUnlocked = Logic.Items.IsUnlockItem((int)ItemType.DartBomb);
        bool isSuperSlashUnlocked = Logic.Items.IsUnlockItem((int)ItemType.SuperSlash);
        // Candidate hint ids for DRHints: 1 to 3 are always offered, 4 needs the bomb unlocked, 5
        // the shield, and 6 the super slash plus at least one obstacle in the level's XML data.
        // For example, with only the bomb unlocked the list is 1, 2, 3, 4.
        List<int> items = new List<int>();
        items.AddRange(new int[] { 1, 2, 3 });

        if (isBombUnlocked)
        {
            items.Add(4);
        }
        if (isShieldUnlocked)
        {
            items.Add(5);
        }


        var xmlLevel = Logic.Common.GetLevelXmlData(level.Id);
        if (isSuperSlashUnlocked && xmlLevel.Obstacles != null && xmlLevel.Obstacles.Count > 0)
        {
            items.Add(6);
        }
        string hintKey = DRHints.GetHintKey(items.ToArray());
        GameEntry.LocalizeComponent.SetLocalizeTerm(mTipsText.gameObject, hintKey);
    }


    void CloseSelf()
    {
        BattleWindowManager.Instance.CloseMessageBox(this);
    }

    //关闭战斗场景
    void QuitBattle()
    {
        GameEntry.Sdk.SendEvent("level_end", "level", level.Id.ToString(), "to", "complete-close", "video_x2", false, "video_x4", false);
        GameEntry.Event.Fire(this, new GameChangeToLoad(level));
        CloseSelf();
    }

    void RestartBattle()
    {
        if (Logic.Ad.instance.CheckRestartInterstitialAD())
        {
            GameEntry.Sdk.ShowInterstitialAD();

            GameEntry.Sdk.SendEvent("Interstitial", "level", level.Id.ToString(), "from", "restart");
        }

        DRLevels restartLevel = this.level;
        // If the phase is not passed, the retry starts from the phase's lowest level id instead of
        // the failed level.
        if (!Logic.Common.IsPassPhase(level.Phase))
        {
            int minLevelId = Logic.Level.GetPhaseMinLevel(level.Phase);
            restartLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(minLevelId);
        }
        // The enter event reports the level actually started; the end event below still reports
        // the failed level.
        GameEntry.Sdk.SendEvent("level_enter", "level", restartLevel.Id.ToString(), "isPass", Logic.Level.GetLevelDataStar(restartLevel.Id), "isEnter", "fail-re", "isFirst", Logic.Common.IsFirstBattleLevel(restartLevel.Id), "stagestatus", Logic.Level.GetStagestatus(restartLevel.Id));
        GameEntry.Sdk.SendEvent("level_end", "level", level.Id.ToString(), "to", "restart", "video_x2", false, "video_x4", false);
        GameEntry.Event.Fire(this, new GameRefreshBattle(restartLevel));
        CloseSelf();
    }

    void BattleFailRestartMessage(object sender, GameFramework.Event.GameEventArgs e)
    {
        Game.GameConfirmEventArgs gArgs = e as Game.GameConfirmEventArgs;
        // On OK the phase progress box opens for the failed level after the 0.3-second wait,
        // whether restart or quit was confirmed. Any other answer re-shows the hidden panel.
        if (gArgs.IsOk)
        {
            StartCoroutine(WaitOutAnimComplete(() =>
            {
                BattleWindowManager.Instance.ShowMessageBox(new BattleFailPhaseProgressUIContext(), level.Id);
            }));
        }
        else
        {
            SetContentPanelActive(true);
        }

    }

    bool IsNeedConfirmUI()
    {
        // The index is incremented before the lookup, so index 2 is matched against "3" in the
        // Unpass_Attention parameter. Confirmation is asked only while the phase is not passed.
        int levelIndex = Logic.Level.GetlevelIndex(level.Id);
        levelIndex++;

        if (!Logic.Common.IsPassPhase(level.Phase) && DRParam.ContainsVal("Unpass_Attention", levelIndex.ToString()))
        {
            return true;
        }
        return false;
    }

    void CheckRestart()
    {
        if (IsNeedConfirmUI())
        {
            SetContentPanelActive(false);
            // The player's answer does not come back here; it arrives as GameConfirmEventArgs in
            // BattleFailRestartMessage.
            BattleWindowManager.Instance.ShowMessageBox(new GameConfirmUIContext(), new ConfirmParam(string.Empty, "Attention_Fail_RestartStage"));
        }
        else
        {
            OnRestart();
        }
    }

    void CheckQuit()
    {
        if (IsNeedConfirmUI())
        {
            SetContentPanelActive(false);
            BattleWindowManager.Instance.ShowMessageBox(new GameConfirmUIContext(), new ConfirmParam(string.Empty, "Attention_Fail_QuitStage"));
        }
        else
        {
            OnQuit();
        }
    }
    /// <summary>
    /// 复活
    /// </summary>
    public void OnRelive()
    {
        GameEntry.Sdk.SendEvent("video", "level", Logic.Statistics.instance.LevelData.id, "from", "relive");
        CloseSelf();
        BattleWindowManager.Instance.ShowMessageBox(new ReadyUIContext(), BridgeState.UIRelive);

    }

    private void OnADEvent(object sender, GameFramework.Event.GameEventArgs e)
    {
        var data = (AdEventArgs)e;
        // Only results of the Game_BuyItem ad type are handled here; other ad results are ignored.
        if (data.type != Logic.Ad.AD_Type.Game_BuyItem)
        {
            return;
        }
        QuitMaskHandler();
        if (!data.isSuccess)
        {
            TipWindowManager.Instance.ShowTip(new TipUIContext(), "Tips_VideoUnready");
            return;
        }
        // Both counters rise before OnRelive, so HasReliveCount turns false for any later defeat.
        Logic.Statistics.instance.ReliveCount++;
        Logic.Statistics.instance.VideoReliveCount++;
        OnRelive();


    }

    void OnQuit()
    {
        // Out animation, quit notice to the game, then the delayed QuitBattle; OnRestart follows
        // the same order.
        DoRestartById("uiform_over_out");
        GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIQuit));
        StartCoroutine(WaitOutAnimComplete(QuitBattle));
    }

    void OnRestart()
    {
        DoRestartById("uiform_over_out");
        GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIQuit));
        StartCoroutine(WaitOutAnimComplete(RestartBattle));
    }

    #region Event

    public void OnChooseLevelButtonClick()
    {
        OnQuit();
    }

    public void OnRestarButtonClick()
    {
        CheckRestart();
    }

    public void OnContinueButtonClick()
    {
        if (Logic.Ad.instance.CheckReliveRewardVideoAD())
        {
            // The outcome is not handled here; it arrives later as an AdEventArgs in OnADEvent,
            // which performs the relive.
            GameEntry.Sdk.ShowRewardAD();
            GameEntry.Sdk.SendEvent("Interstitial", "level", level.Id.ToString(), "from", "relive");
        }
        else
        {
            TipWindowManager.Instance.ShowTip(new TipUIContext(), "Tips_VideoUnready");
        }
    }
    public void OnCloseButtonClick()
    {
        CheckQuit();
    }


    #endregion
}
