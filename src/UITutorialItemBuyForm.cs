/*
 * Turns the item purchase window into a free tutorial version. On open it pauses the game, shows
 * only the coin button labelled Free, hides the close button and rewires the coin button to grant
 * the item at no cost. The granted amount is the item's BuyNum added to the saved count, and
 * closing resumes the game.
 */
using GameFramework.Event;
using BralaVik;
using static BralaVik.Logic;
using I2.Loc;
using SlashUIFramework;
using UnityEngine;

/// <summary>
/// 购买道具界面的上下文
/// </summary>
public class TutorialItemBuyUIContext : UIContext
{
    public TutorialItemBuyUIContext() : base(UINameConst.TutorialBuyItemUI, UIFormat.Battle_Message)
    {
    }
}

public class TutorialItemBuyUIForm : ItemBuyUIForm
{
    public GameObject ButtonCloseWindow = null;
    public TutorialItemBuyUIForm()
    {

    }

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIPause));
        mCoinButton.gameObject.SetActive(true);
        mVideoButton.gameObject.SetActive(false);
        ButtonCloseWindow.gameObject.SetActive(false);
        mCostGoldText.text = LocalizationManager.GetTranslation("Free");
        if (mCoinButton != null)
        {
            mCoinButton.onClick.RemoveAllListeners();
            // Replacing the listeners stops the coin button from running the normal purchase.
            mCoinButton.onClick.AddListener(OnTutorialBuyButtonClick);
        }
    }

    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);
        GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIResume));
    }

    public void OnTutorialBuyButtonClick()
    {
        // Adds the item's BuyNum to the stored count: 2 owned plus a BuyNum of 3 saves 5.
        int currentNum = Items.GetItemNum(item.Id) + item.BuyNum;
        Items.SaveItemNum(item.Id, currentNum);
        // The window closes first, then success is announced with the item id.
        CloseSelf();
        GameEntry.Event.Fire(this, new BuyItemSuccessEvent(item.Id));
    }
}
