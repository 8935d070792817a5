/*
 * Shows the end-of-level extra gold reward, lets the player watch rewarded ads to raise it, and
 * credits the gold when they confirm. OnOpen loads the current level's row, starts in the doubled
 * state and subscribes to ad events. Each successful ad of the level-extra-gold type advances the
 * state, and SetExtraGold then redraws the text, particles, amount and buttons. The subscription
 * made in OnOpen is released in OnClose. OnClose also destroys the lazily loaded coin particle, so
 * the next open loads it again.
 */
using DG.Tweening;
using Game.GameFramework.Extensions.UI;
using GameFramework.Event;
using GameFramework.Resource;
using BralaVik;
using static BralaVik.Logic;
using I2.Loc;
using SlashUIFramework;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleVideoRewardUIContext : UIContext
{
    public BattleVideoRewardUIContext() : base(UINameConst.BattleVideoRewardUI, UIFormat.Battle_Message)
    {
    }
}

public class BattleVideoRewardUI : UGuiFormLogic
{
    [SerializeField] private TextMeshProUGUI mInfoText;
    [SerializeField] private TextMeshProUGUI mNumText;
    [SerializeField] private Button mVideoButton;
    [SerializeField] private Button mConfirmTxtButton;
    [SerializeField] private Button mConfirmButton;

    [SerializeField] private GameObject mRewardParticleObj;
    /// <summary>
    /// Sets the multiplier: its integer value is the power of two applied to the level's
    /// ExtraReward, and reaching Max replaces the video and text buttons with the single confirm
    /// button.
    /// </summary>
    private ExtraRewardState extraRewardState;
    private DRLevels level;
    private int goldNum;

    private GameObject goldParticleObj;

    public BattleVideoRewardUI()
    {
    }

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        // QuitMaskHandler runs half a second after opening, and OnClose calls it again so it still
        // runs if the form closes sooner.
        StartCoroutine(WaitAimationComplete());

        int levelId = Statistics.instance.LevelData.id;
        this.level = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(levelId);
        this.goldNum = 0;
        // Opening starts at Double, so the first successful ad moves straight to Max.
        this.extraRewardState = ExtraRewardState.Double;
        this.SetExtraGold();
        GameEntry.Event.Subscribe(AdEventArgs.EventId, OnADEvent);
    }
    private IEnumerator WaitAimationComplete()
    {
        yield return new WaitForSeconds(0.5f);
        QuitMaskHandler();
    }

    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);
        if (goldParticleObj != null)
        {
            UnityEngine.Object.Destroy(goldParticleObj);
            goldParticleObj = null;
        }
        QuitMaskHandler();

        GameEntry.Event.Unsubscribe(AdEventArgs.EventId, OnADEvent);
    }

    private void SetButtonActive()
    {
        if (extraRewardState == ExtraRewardState.Max)
        {
            mVideoButton.gameObject.SetActive(false);
            mConfirmTxtButton.gameObject.SetActive(false);
            mConfirmButton.gameObject.SetActive(true);
        }
        else
        {
            mVideoButton.gameObject.SetActive(true);
            mConfirmTxtButton.gameObject.SetActive(true);
            mConfirmButton.gameObject.SetActive(false);
        }
    }

    private void SetExtraGold()
    {
        // The info label shows only for states above None.
        mInfoText.gameObject.SetActive(extraRewardState > ExtraRewardState.None);
        // Hiding the coin particle first lets Double and Max turn it back on through
        // ShowGoldParticle, while None leaves it hidden.
        if (goldParticleObj != null)
        {
            goldParticleObj.SetActive(false);
        }
        switch (extraRewardState)
        {
            case ExtraRewardState.None:
                ShowParticleObj(false);
                break;
            case ExtraRewardState.Double:
                GameEntry.LocalizeComponent.SetLocalizeTerm(mInfoText.gameObject, "LevelEnd_Rewardx2");
                DoRestartById("scale_in");
                ShowParticleObj(false);
                ShowGoldParticle();
                break;
            case ExtraRewardState.Max:
                GameEntry.LocalizeComponent.SetLocalizeTerm(mInfoText.gameObject, "LevelEnd_Rewardx4");
                DoRestartById("scale_in");
                ShowParticleObj(true);
                ShowGoldParticle();
                GameSoundManager.Instance.PlayUISound("Effect_UI_RewardParticle", false);
                break;
            default:
                break;
        }
        // The amount is ExtraReward × 2^n for the state's integer value n; with n = 1 and
        // ExtraReward 50 this gives 100.
        goldNum = level.ExtraReward * (int)Math.Pow(2, (int)extraRewardState);
        mNumText.text = goldNum.ToString();
        SetButtonActive();
    }

    public void ShowGoldParticle()
    {
        // The first call loads the coin particle asynchronously, and the object appears only when
        // LoadRewardParticelSuccess instantiates it under this form; later calls just re-enable
        // it.
        if (goldParticleObj == null)
        {
            //特效
            GameEntry.Resource.LoadAsset(Utility.Asset.GetUIItemsAsset("OpenRewardParticle_Coin"), new LoadAssetCallbacks(LoadRewardParticelSuccess));
        }
        else
        {
            goldParticleObj.SetActive(true);
        }
    }

    private void LoadRewardParticelSuccess(string assetName, object asset, float duration, object userData)
    {
        goldParticleObj = GameObject.Instantiate(asset as GameObject, transform);
    }

    private void ShowParticleObj(bool active)
    {
        mRewardParticleObj.SetActive(active);
    }

    private void OnADEvent(object sender, GameEventArgs e)
    {
        AdEventArgs ne = (AdEventArgs)e;
        // Failed ads and ads of any other type leave the state unchanged.
        if (ne.isSuccess == false || ne.type != Ad.AD_Type.Game_LevelExtraGold)
            return;
        if (extraRewardState == ExtraRewardState.None)
            extraRewardState = ExtraRewardState.Double;
        else
            extraRewardState = ExtraRewardState.Max;

        SetExtraGold();
    }

    private void PlayVideo()
    {
        if (GameEntry.Sdk.IsRewardVideoReady() == false)
        {
            TipWindowManager.Instance.ShowTip(new TipUIContext(), "Tips_VideoUnready");
            return;
        }
        // The analytics tag names the multiplier the video is meant to reach.
        string extra = extraRewardState == ExtraRewardState.None ? "3starsx2" : "3starsx4";
        GameEntry.Sdk.SendEvent("Interstitial", "level", level.Id.ToString(), "from", extra);
        GameEntry.Sdk.ShowRewardAD();
    }
    private void CloseSelf()
    {
        BattleWindowManager.Instance.CloseMessageBox(this);
    }
    public void OnVideoButtonClick()
    {
        PlayVideo();
    }
    public void OnGetButtonOnClick()
    {
        // One base reward is subtracted before crediting: with goldNum 100 and ExtraReward 50,
        // UpdateGold receives 50.
        goldNum -= level.ExtraReward;
        Common.UpdateGold(goldNum);
        // The battle flow is notified before the form closes itself.
        GameEntry.Event.Fire(this, new Game.GameBattleVideoRewardEventArgs());
        this.CloseSelf();
    }
}
