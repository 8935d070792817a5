/*
 * Reward-video offer in the shop. It shows the coin amount the ad grants and lets the player start
 * the SDK reward ad. It credits that amount when a successful ad event of the leave-shop type
 * arrives. The subscription to ad events lasts only from open to close. The close button and every
 * ad event received run the same coroutine, which plays "out", waits 0.3 seconds, then closes the
 * message box and pops the base window manager.
 */
using Game.GameFramework.Extensions.UI;
using GameFramework.Event;
using static BralaVik.Logic;
using SlashUIFramework;
using UnityEngine;
using UnityEngine.UI;

namespace BralaVik
{
    public class ShopAdUIFrom : UGuiFormLogic
    {
        private Button mCloseBtn;
        private Button mWatchBtn;
        private Text mCoinText;
        private int coinNum;

        protected internal override void OnInit(object userData)
        {
            base.OnInit(userData);
            mCloseBtn = this.GetChildComponent<Button>("Button_close");
            mWatchBtn = this.GetChildComponent<Button>("Button_BuyVideo");
            mCoinText = this.GetChildComponent<Text>("Text_CoinNum");
            
            mCloseBtn.onClick.AddListener(OnCloseBtnClick);
            mWatchBtn.onClick.AddListener(OnWatchBtnClick);
        }

        protected internal override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // The amount is fixed at open time and reused when the reward arrives, so the coins
            // credited match the number displayed.
            coinNum = Ad.instance.PlayRewardVideoADGetCoin();
            mCoinText.text = coinNum.ToString();
            GameEntry.Event.Subscribe(AdEventArgs.EventId,OnRewardVideoComplete);
            DoPlay("in");
        }

        protected internal override void OnClose(object userData)
        {
            base.OnClose(userData);
            RewindAnimation();
            GameEntry.Event.Unsubscribe(AdEventArgs.EventId,OnRewardVideoComplete);
        }

        private void OnCloseBtnClick()
        {
            StartCoroutine(CloseSelf());
        }

        private void OnWatchBtnClick()
        {
            GameEntry.Sdk.ShowRewardAD();
        }

        private void OnRewardVideoComplete(object sender, GameEventArgs e)
        {
            AdEventArgs args = (AdEventArgs) e;
            if (args.type == Ad.AD_Type.Game_LeaveShop && args.isSuccess)
            {
                Common.UpdateGold(coinNum); 
                GameEntry.Sdk.SendEvent("buyitem", "level",
                    Common.IsInBattle ? Statistics.instance.LevelData.id.ToString() : "-1", "from", "shop_getcoin");
            }
            StartCoroutine(CloseSelf());
        }

        private System.Collections.IEnumerator CloseSelf()
        {
            DoPlay("out");
            yield return new WaitForSeconds(0.3f);
            BaseWindowMananger.Instance.CloseMessageBox(this);
            BaseWindowMananger.Instance.Pop();
        }
    }
}
