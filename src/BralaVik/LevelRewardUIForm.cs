/*
 * Runs a phase reward popup that shows a gold or item reward from a DRPhaseUnlock row, lets the
 * player open a box, offers up to two reward ads that each double the amount, and then collects
 * the reward. OnOpen resets state, plays the intro and subscribes to ad events.
 * OnOpenRewardBtnClick reveals the reward and, after a delay, the buttons. OnADEvent raises adNum
 * on each successful phase ad. OnGetButtonClick flies the reward out, and SaveReward credits
 * Reward[1] times 2^adNum before the form closes itself. Coroutines with fixed delays order the
 * animations, and OnClose removes the ad subscription and the tracked particle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Rendering;
using static BralaVik.Logic;
using SlashUIFramework;
using Game.GameFramework.Extensions.UI;
using GameFramework.Resource;

namespace BralaVik
{
    public class LevelRewardUIForm : UGuiFormLogic
    {
        [SerializeField]
        private GameObject mBoxObj;
        [SerializeField]
        private Image mGoldIcon;
        [SerializeField]
        private Image mItemIcon;
        [SerializeField]
        private TextMeshProUGUI mNumText;
        [SerializeField]
        private GameObject mTextTapObj;
        [SerializeField]
        private Transform target;
        [SerializeField]
        private GameObject mVideoBtnObj;
        [SerializeField]
        private GameObject mGetTxtBtnObj;
        [SerializeField]
        private GameObject mRewardCountObj;
        [SerializeField]
        private Button mOpenRewardBtn;
        [SerializeField]
        private Button mGetBtnObj;
        [SerializeField]
        private GameObject mParticleRewardObj;

        /// <summary>
        /// Seconds waited before each step: releasing the intro mask, showing buttons after the box
        /// opens, the gold flight tween, the item fade, and closing.
        /// </summary>
        [SerializeField]
        private float delayUI = 1.5f;
        [SerializeField]
        private float delayRewardOut = 0.5f;
        [SerializeField]
        private float delayFlyGold = 1f;
        [SerializeField]
        private float delayFlyItem = 1f;
        [SerializeField]
        private float delayClose = 1f;

        /// <summary>
        /// The row being rewarded: Reward[0] is the item id, where 0 means gold, and Reward[1] is
        /// the base amount.
        /// </summary>
        private DRPhaseUnlock phaseReward;
        /// <summary>
        /// Successful reward ads in this opening; the amount is multiplied by 2^adNum, and the
        /// buttons switch to plain collect once it reaches 2.
        /// </summary>
        private int adNum;
        /// <summary>
        /// False while OnOpen runs, so its ShowButtonActive call hides every button; set true
        /// afterwards so later calls show them.
        /// </summary>
        private bool isInit = false;
        /// <summary>
        /// The last particle made by LoadRewardParticelSuccess; it is replaced on each load and
        /// destroyed on close.
        /// </summary>
        private GameObject particleObj;

        protected internal override void OnInit(object userData)
        {
            base.OnInit(userData);
        }

        protected internal override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // userData must be a BoxWindowData whose UserData is the DRPhaseUnlock row; any other
            // type throws on the cast.
            BoxWindowData boxData = (BoxWindowData)userData;
            phaseReward = (DRPhaseUnlock)boxData.UserData;
            mNumText.text = string.Empty;
            adNum = 0;
            isInit = false;
            mOpenRewardBtn.interactable = true;

            OpenUIAnimation();

            ShowButtonActive();
            ShowVideoRewardCount();

            // Paired with the Unsubscribe in OnClose, so each opening has one handler.
            GameEntry.Event.Subscribe(AdEventArgs.EventId, OnADEvent);
            isInit = true;
        }

        /// <summary>
        /// With isInit false, hides every button. Otherwise, below 2 ads it shows the video button
        /// and its get-text option; at 2 ads only the plain get button remains.
        /// </summary>
        private void ShowButtonActive()
        {
            if (!isInit)
            {
                mVideoBtnObj.SetActive(false);
                mGetTxtBtnObj.SetActive(false);
                mGetBtnObj.gameObject.SetActive(false);
                return;
            }

            if(adNum < 2)
            {
                mVideoBtnObj.SetActive(true);
                mGetTxtBtnObj.SetActive(true);
                mGetBtnObj.gameObject.SetActive(false);
            }
            else
            {
                mVideoBtnObj.SetActive(false);
                mGetTxtBtnObj.SetActive(false);
                mGetBtnObj.gameObject.SetActive(true);
            }
        }

        private void ShowVideoRewardCount()
        {
            // With 0 ads the label is hidden. With 1 ad it shows the X2 term and the ray effect.
            // With 2 ads it shows the X4 term, the reward particles and a repeating sound. The
            // label's tween restarts in every case.
            ShowRewardCountActive(adNum > 0 ? true : false);

            if( adNum == 1)
            {
                GameEntry.LocalizeComponent.SetLocalizeTerm(mRewardCountObj, "Reward_X2");
                DoRestartById("Ray_Show");
            }
            else if(adNum == 2)
            {
                GameEntry.LocalizeComponent.SetLocalizeTerm(mRewardCountObj, "Reward_X4");
                ShowParticleRewardActive(true);
                // PlayRewardAnimation plays the particle sound, then starts itself again every 1.5
                // seconds while the form's coroutines run.
                StartCoroutine(PlayRewardAnimation());
            }

            DOTweenAnimation animation = mRewardCountObj.GetComponent<DOTweenAnimation>();
            animation.DORestart(false);
        }

        private void ShowRewardCountActive(bool active)
        {
            mRewardCountObj.SetActive(active);
        }

        private void ShowParticleRewardActive(bool active)
        {
            mParticleRewardObj.SetActive(active);
        }

        private void OpenUIAnimation()
        {
            DoRestartById("Reward_In");

            // Releases the input mask after delayUI seconds, so the intro cannot be cut short.
            StartCoroutine(PlayAnimationComplete(delayUI, () =>
            {
                QuitMaskHandler();
            }));
        }

        /// <summary>
        /// Stops the box shake, hides the tap hint, plays the opening move, then shows the buttons
        /// after delayRewardOut; the item version below runs the same steps.
        /// </summary>
        private void OpenGoldRewardAnimation()
        {
            PauseAnimationById("Box_Shake");
            mTextTapObj.SetActive(false);
            DoRestartById("Box_readyOpenMove");

            StartCoroutine(PlayAnimationComplete(delayRewardOut, () =>
            {
                ShowButtonActive();
            }));
        }

        private void OpenItemRewardAnimation()
        {
            PauseAnimationById("Box_Shake");
            mTextTapObj.SetActive(false);
            DoRestartById("Box_readyOpenMove");

            StartCoroutine(PlayAnimationComplete(delayRewardOut, () =>
            {
                ShowButtonActive();
            }));
        }

        private void CloseUIAnimation()
        {
            StartCoroutine(PlayAnimationComplete(delayClose, () =>
            {
                CloseSelf();
            }));
        }

        /// <summary>
        /// Waits in scaled game time, then runs the callback if one is given.
        /// </summary>
        IEnumerator PlayAnimationComplete(float time, System.Action callback)
        {
            yield return new WaitForSeconds(time);
            callback?.Invoke();
        }
        
        private void FlyGold()
        {
            // Moves the gold icon in world space to target over delayFlyGold seconds. On arrival
            // it fades the coin, loads the coin burst (whose load handler starts closing) and
            // saves the reward.
            DOTween.To(() => mGoldIcon.transform.position, y => mGoldIcon.transform.position = y, target.transform.position, delayFlyGold)
                .OnComplete(() =>
                {
                    DoRestartById("Coin_fadeout");
                    OpenGoldParticle();
                    SaveReward();
                });
        }

        private void FlyItem()
        {
            // Items do not fly: the icon fades, and after delayFlyItem the reward is saved and
            // closing begins.
            DoRestartById("Item_fadeout");

            StartCoroutine(PlayAnimationComplete(delayFlyItem, () =>
            {
                SaveReward();
                CloseUIAnimation();
            }));
        }

        private void OpenGoldParticle()
        {
            GameEntry.Resource.LoadAsset(Utility.Asset.GetUIItemsAsset("RewardMoney"), new LoadAssetCallbacks(LoadAssetSuccess));
        }

        private void ShowNumText()
        {
            // Example: a base of 50 with 2 ads gives 50 * 2^2 = 200, shown as "X200". Mathf.Pow
            // returns a float, which is cast back to int.
            int num = phaseReward.Reward[1];
            num *= (int)Mathf.Pow(2, adNum);
            mNumText.text = string.Format("X{0}", num);
        }

        /// <summary>
        /// Fills the amount text and the icon before the box opens; item rewards take their sprite
        /// from the LoginItem atlas by the row's IconInBuy name.
        /// </summary>
        private void AwardPhase()
        {
            int itemId = phaseReward.Reward[0];
            ShowNumText();
            ShowRewardIcon();

            if (!IsGoldReward())
            {
                DRItems dItem = GameEntry.DataTable.GetDataTable<DRItems>().GetDataRow(itemId);
                mItemIcon.sprite = GameAtalasResource.Instance.GetSprite("LoginItem", dItem.IconInBuy);
            }
        }

        /// <summary>
        /// Uses the same formula as ShowNumText, so the saved amount matches the one shown. Gold is
        /// added directly; items read the current count, add the amount and write it back. The
        /// phase is then marked rewarded and two events announce it.
        /// </summary>
        private void SaveReward()
        {
            int num = phaseReward.Reward[1] * (int)Mathf.Pow(2, adNum);
            if (IsGoldReward())
            {
                Logic.Common.UpdateGold(num);
            }
            else
            {
                DRItems dItem = GameEntry.DataTable.GetDataTable<DRItems>().GetDataRow(phaseReward.Reward[0]);
                int curNum = Logic.Items.GetItemNum(dItem.Id) + num;
                Logic.Items.SaveItemNum(dItem.Id, curNum);
            }
            Logic.Level.RewardPhase(phaseReward.Id);
            GameEntry.Event.Fire(this, new OpenPhaseEventArgs(phaseReward.Id));
            GameEntry.Event.Fire(this, new Game.GameRewardPhaseFinishEventArgs());
        }

        private void ShowRewardIcon()
        {
            if (IsGoldReward())
            {
                mGoldIcon.gameObject.SetActive(true);
                mItemIcon.gameObject.SetActive(false);
            }
            else
            {
                mGoldIcon.gameObject.SetActive(false);
                mItemIcon.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// An item id of 0 in Reward[0] marks a gold reward.
        /// </summary>
        private bool IsGoldReward()
        {
            return phaseReward.Reward[0] == 0;
        }

        public void OnVideoButtonClick()
        {
            // When an ad is ready, its result returns through OnADEvent; otherwise a tip says the
            // video is not ready.
            if (Logic.Ad.instance.CheckPhaseRewardVideoAD())
            {
                GameEntry.Sdk.ShowRewardAD();
            }
            else
            {
                TipWindowManager.Instance.ShowTip(new TipUIContext(), "Tips_VideoUnready");
            }
        }

        public void OnOpenRewardBtnClick()
        {
            // Disabled first, so the box can be opened only once per opening.
            mOpenRewardBtn.interactable = false;
            AwardPhase();
            // Resets the rotation of the box's parent, so the opening move starts from an
            // unrotated pose.
            mBoxObj.transform.parent.localRotation = Quaternion.identity;
            if (IsGoldReward())
            {
                // Gold also plays a coin sound; the tap sound below plays for both kinds.
                GameSoundManager.Instance.PlayUISound("Effect_UI_GetCoin", false);
                OpenGoldRewardAnimation();
            }
            else
            {
                OpenItemRewardAnimation();
            }
            GameSoundManager.Instance.PlayUISound("Effect_UI_StageReward_Tap", false);
        }

        public void OnGetButtonClick()
        {
            DoRestartById("Ray_Out");

            if (IsGoldReward())
            {
                DoRestartById("Reward_Out");
                FlyGold();
            }
            else
            {
                DoRestartById("Reward_Out");
                FlyItem();
            }
            // Hides the multiplier, the particles and both collect buttons, so collecting cannot
            // start twice.
            ShowRewardCountActive(false);
            ShowParticleRewardActive(false);
            mGetTxtBtnObj.SetActive(false);
            mGetBtnObj.gameObject.SetActive(false);
        }

        /// <summary>
        /// Spawns the coin burst under target, plays its particle system and starts the delayed
        /// close; this instance is not kept in particleObj.
        /// </summary>
        private void LoadAssetSuccess(string assetName, object asset, float duration, object userData)
        {
            GameObject obj = (GameObject)Instantiate((UnityEngine.Object)asset, target);
            obj.SetActive(true);
            obj.GetComponentInChildren<ParticleSystem>().Play();
            CloseUIAnimation();
        }

        /// <summary>
        /// Restores the box, the tap hint, the gold icon's position (moved by FlyGold) and both
        /// icons, so the next opening starts from the first layout, then asks the window manager to
        /// close this message box.
        /// </summary>
        private void CloseSelf()
        {

            mBoxObj.SetActive(true);
            mTextTapObj.SetActive(true);
            mGoldIcon.transform.localPosition = new Vector3(0, 0, 0);

            mGoldIcon.gameObject.SetActive(true);
            mItemIcon.gameObject.SetActive(true);
            
            SlashUIFramework.BaseWindowMananger.Instance.CloseMessageBox(this);
        }

        /// <summary>
        /// Rewinds the animations, clears the mask, destroys the tracked particle and drops the ad
        /// handler added in OnOpen.
        /// </summary>
        protected internal override void OnClose(object userData)
        {
            base.OnClose(userData);
            RewindAnimation();
            QuitMaskHandler();
            if (particleObj != null)
            {
                Destroy(particleObj);
            }
            GameEntry.Event.Unsubscribe(AdEventArgs.EventId, OnADEvent);
        }

        private void OnADEvent(object sender, GameFramework.Event.GameEventArgs e)
        {
            AdEventArgs args = e as AdEventArgs;
            // The mask is cleared for every ad event, including failed ones and other ad types,
            // before the filter below.
            QuitMaskHandler();
            if (!args.isSuccess || args.type != Logic.Ad.AD_Type.Game_PhaseExtraReward)
                return;
            ShowRewardParticle();
            // After the count rises, the text, buttons and multiplier label are refreshed to match
            // it.
            adNum++;
            ShowNumText();
            ShowButtonActive();
            ShowVideoRewardCount();
            QuitMaskHandler();
        }

        public void OnAnimationRewardShow()
        {
            GameSoundManager.Instance.PlayUISound("Effect_UI_StageReward_RewardShow", false);
        }

        IEnumerator GiftShowSoundEffect()
        {
            // A real-time wait, so the 0.2-second delay ignores timeScale.
            yield return new WaitForSecondsRealtime(0.2f);
            GameSoundManager.Instance.PlayUISound("Effect_UI_StageReward_GiftShow", false);
        }

        public void OnAnimationGiftShow()
        {
            StartCoroutine(GiftShowSoundEffect());
        }

        IEnumerator PlayRewardAnimation()
        {
            GameSoundManager.Instance.PlayUISound("Effect_UI_RewardParticle", false);
            yield return new WaitForSeconds(1.5f);
            StartCoroutine(PlayRewardAnimation());
        }

        public void OnPlayParticle()
        {
            ShowRewardParticle();
        }

        private void ShowRewardParticle()
        {
            if(IsGoldReward())
            {
                GameEntry.Resource.LoadAsset(Utility.Asset.GetUIItemsAsset("OpenRewardParticle_Coin"), new LoadAssetCallbacks(LoadRewardParticelSuccess));
            }
            else
            {
                GameEntry.Resource.LoadAsset(Utility.Asset.GetUIItemsAsset("OpenRewardParticle_Item"), new LoadAssetCallbacks(LoadRewardParticelSuccess));
            }
        }

        /// <summary>
        /// Destroys the previous particle at once, so only one tracked particle exists, then
        /// parents the new one to this form.
        /// </summary>
        private void LoadRewardParticelSuccess(string assetName, object asset, float duration, object userData)
        {
            if (particleObj != null)
            {
                DestroyImmediate(particleObj);
            }
            particleObj = (GameObject)Instantiate((UnityEngine.Object)asset, transform);
        }
    }
}
