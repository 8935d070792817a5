/*
 * A pop-up form for buying one battle item, either with gold or by watching a reward video. OnOpen
 * reads the DRItems row from the BoxWindowData user data and shows the resource bar. It shows
 * either the gold button or the video button, depending on the item price, and subscribes to ad
 * results. A successful purchase saves that item's amount through Items.SaveItemNum, fires
 * BuyItemSuccessEvent and closes the form. Closing always plays the "out" animation before
 * BattleWindowManager removes the box.
 */
using Game.GameFramework.Extensions.UI;
using GameFramework.Event;
using BralaVik;
using static BralaVik.Logic;
using I2.Loc;
using SlashUIFramework;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The form casts its user data to BoxWindowData, so it expects to be opened as a box through
/// ShowMessageBox.
/// </summary>
public class ItemBuyUIContext : UIContext
{
    public ItemBuyUIContext() : base(UINameConst.BuyItemUI, UIFormat.Battle_Message)
    {
    }
}

public class ItemBuyUIForm : UGuiFormLogic
{
    public TextMeshProUGUI mCostGoldText;
    public TextMeshProUGUI mItemDesText;
    public Image mItemIconImage;
    public TextMeshProUGUI mItemNameText;
    public TextMeshProUGUI mItemNumText;

    public Button mCoinButton;
    public Button mVideoButton;

    protected DRItems item;
    protected int costGoldNum;

    public ItemBuyUIForm()
    {
    }

    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);
    }

    public void OnVideoButtonClick()
    {
        if (GameEntry.Sdk.IsRewardVideoReady() == false)
        {
            TipWindowManager.Instance.ShowTip(new TipUIContext(), "Tips_VideoUnready");
            return;
        }
        GameEntry.Sdk.ShowRewardAD();
    }

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        BoxWindowData boxWindowData = (BoxWindowData)userData;
        if (boxWindowData != null)
        {
            item = (DRItems)boxWindowData.UserData;
        }

        ResourceBarManager.Instance.ShowResourceBar(
                new ResourceBarData(null, ResourceBarBackEnum.None, true, false));

        bool canBuyByVideo = false;
        // Only the item price decides the offer. A true result hides the gold button and item
        // count and shows the video button instead.
        canBuyByVideo = Ad.instance.CheckBuyItemCoinRewardVideoAD(item.Price);

        if (canBuyByVideo)
        {
            mCoinButton.gameObject.SetActive(false);
            mItemNumText.gameObject.SetActive(false);

            mVideoButton.gameObject.SetActive(true);
        }
        else
        {
            mCoinButton.gameObject.SetActive(true);
            mItemNumText.gameObject.SetActive(true);

            mVideoButton.gameObject.SetActive(false);
        }

        //add listener for event
        GameEntry.Event.Subscribe(AdEventArgs.EventId, OnADEvent);
        if (item != null)
        {
            GameEntry.LocalizeComponent.SetLocalizeTerm(mItemNameText.gameObject, item.Name);
            mItemNumText.text = string.Format("X{0}", item.BuyNum.ToString());
            GameEntry.LocalizeComponent.SetLocalizeTerm(mItemDesText.gameObject, item.Explain);
            costGoldNum = item.Price;
            mCostGoldText.text = costGoldNum.ToString();
            mItemIconImage.sprite = GameAtalasResource.Instance.GetSprite("LoginItem", item.IconInBuy);
        }
        DoRestartById("in");
    }

    /// <summary>
    /// Unsubscribing here pairs with the subscribe in OnOpen, so ad results that arrive while the
    /// form is closed are not counted.
    /// </summary>
    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);
        ResourceBarManager.Instance.CloseResourceBar();
        GameEntry.Event.Unsubscribe(AdEventArgs.EventId, OnADEvent);
        ResourceBarManager.Instance.CloseResourceBar();
        RewindAnimation();
    }

    private void OnADEvent(object sender, GameFramework.Event.GameEventArgs e)
    {
        AdEventArgs ne = (AdEventArgs)e;
        // Results for other ad placements and failed views are ignored. A success grants VideoNum
        // items, not BuyNum.
        if (ne.type != Ad.AD_Type.Game_BuyItem || ne.isSuccess == false)
            return;
        Statistics.instance.VideoBuyItemCount++;
        GameEntry.Sdk.SendEvent("buyitem", "level", Statistics.instance.LevelData.id, "type", "ad", "buyitem", item.Id);
        GameEntry.Sdk.SendEvent("video", "level", Statistics.instance.LevelData.id, "from", "getitem");
        Items.SaveItemNum(item.Id, item.VideoNum);
        GameEntry.Event.Fire(this, new BuyItemSuccessEvent(item.Id));
        CloseSelf();
    }

    public void OnGoldBuyButtonClick()
    {
        // The price is negated into a change, so a price of 50 passes -50. A false result saves
        // nothing, keeps the form open and shows the not-enough-gold tip.
        int changeGold = costGoldNum * -1;
        bool res = Common.UpdateGold(changeGold);
        if (res)
        {
            GameEntry.Sdk.SendEvent("buyitem", "level", Statistics.instance.LevelData.id, "type", "coin", "buyitem", item.Id);
            Items.SaveItemNum(item.Id, item.BuyNum);
            GameEntry.Event.Fire(this, new BuyItemSuccessEvent(item.Id));
            CloseSelf();
        }
        else
        {
            TipWindowManager.Instance.ShowTip(new TipUIContext(), "Tips_NotGoldNoshop");
        }
    }

    public void OnCloseButtonClick()
    {
        CloseSelf();
    }

    protected void CloseSelf()
    {
        // Every close path goes through here, so the "out" animation plays before the box is
        // removed.
        DoRestartById("out");
        StartCoroutine(WaitAnimationClose());
    }

    protected IEnumerator WaitAnimationClose()
    {
        // A realtime wait keeps the 0.3 second delay even when Time.timeScale is slowed or zero.
        // After it, the mask is released and CloseMessageBox drops the box's serial id.
        yield return new WaitForSecondsRealtime(0.3f);
        QuitMaskHandler();
        BattleWindowManager.Instance.CloseMessageBox(this);
    }
}
