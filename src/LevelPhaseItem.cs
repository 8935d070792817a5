/*
 * Shows one phase entry in a SuperScrollView list, either as a header with stage text, star count
 * and slider, or as a lock panel, and resizes itself to the height of the part shown. InitPhase
 * reads unlock and star state from Logic.Level and then tells the parent list view that this
 * item's size changed, so the list lays out again. The reward button's look depends on whether all
 * stars are earned and whether the phase reward was claimed. It is refreshed on init, on click,
 * and on each OpenPhaseEventArgs event, which Awake subscribes to and OnDestroy unsubscribes from.
 */
using BralaVik;
using static BralaVik.Logic;
using SlashUIFramework;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelPhaseItem : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI phaseText;
    [SerializeField]
    private TextMeshProUGUI starText;

    [SerializeField]
    private GameObject mLockContent;
    [SerializeField]
    private GameObject mHeadContent;

    [SerializeField]
    private Button RewardBtn;
    [SerializeField]
    private GameObject RewardOpenBtnObj;

    private bool unlocked;  //已解锁
    private bool isFullStar;  //满星
    private RectTransform mRectTransform;
    private Slider mStarSlider;

    private PhaseLockUI lockUI;

    /// <summary>
    /// Phase id set by InitPhase, used for reward checks and the data table lookup.
    /// </summary>
    private int phase;
    private float headContentHeight;    //头部高
    private float lockContentHeight;    //锁高

    private void Awake()
    {
        mRectTransform = GetComponent<RectTransform>();
        mStarSlider = GetComponentInChildren<Slider>(true);
        lockUI = this.gameObject.GetComponentInChildren<PhaseLockUI>(true);
        GameEntry.Event.Subscribe(OpenPhaseEventArgs.EventId, OnRewardPhaseSuccess);
    }

    //解锁奖励成功
    private void OnRewardPhaseSuccess(object sender, GameFramework.Event.GameEventArgs e)
    {
        RefreshRewardState();
    }

    public void SetUnlockPhaseHandler(Action unlockPhaseAction)
    {
        lockUI.SetBuyClickHandler(unlockPhaseAction);
    }

    private void OnDestroy()
    {
        GameEntry.Event.Unsubscribe(OpenPhaseEventArgs.EventId, OnRewardPhaseSuccess);
    }

    private void InitComponent()
    {
        // Heights come from each part's current sizeDelta, so the layout must set them before
        // InitPhase resizes this item to one of them.
        headContentHeight = mHeadContent.GetComponent<RectTransform>().sizeDelta.y;
        lockContentHeight = mLockContent.GetComponent<RectTransform>().sizeDelta.y;
    }

    public void InitPhase(int id)
    {
        phase = id;
        InitComponent();
        unlocked = Logic.Level.IsUnlockPhase(id);
        mHeadContent.SetActive(unlocked);
        mLockContent.SetActive(!unlocked);
        // Needs a LoopListViewItem2 on the same object, because its ItemIndex is reported to the
        // parent list at the end of InitPhase.
        var loopItemPool = this.gameObject.GetComponent<SuperScrollView.LoopListViewItem2>();

        if (unlocked)
        {
            var stars = Logic.Level.GetPhaseStar(phase);
            var maxStars = Logic.Level.GetMaxPhaseStars(phase);
            // isFullStar is only updated for unlocked phases, so a locked phase keeps whatever
            // value the field held before.
            isFullStar = stars >= maxStars;
            GameEntry.LocalizeComponent.SetParam(phaseText, "STAGE", id.ToString());
            SetPhaseStar(stars, maxStars);
            ShowContent();
            mRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, headContentHeight);
        }
        else
        {
            mRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, lockContentHeight);
            lockUI.InitUI(id);
        }

        loopItemPool.ParentListView.OnItemSizeChanged(loopItemPool.ItemIndex);
        RefreshRewardState();
    }

    /// <summary>
    /// 刷新领奖按钮状态
    /// </summary>
    private void RefreshRewardState()
    {
        var anim = this.RewardBtn.GetComponent<Animation>();

        // Not full star shows a still button, full star and unclaimed loops the A_zhendong shake,
        // and full star and claimed hides the button; rotation is reset after stopping so it rests
        // unrotated.
        if (!isFullStar)
        {
            anim.playAutomatically = false;
            anim.Stop("A_zhendong");
            anim.transform.localRotation = Quaternion.identity;
            ShowRewardButton(true);
        }
        else
        {
            if (!Logic.Level.IsRewardPhase(phase) && isFullStar)
            {
                anim.playAutomatically = true;
                anim.wrapMode = WrapMode.Loop;
                anim.Play("A_zhendong");
                 ShowRewardButton(true);
            }
            else
            {
                anim.playAutomatically = false;
                anim.Stop();
                anim.transform.localRotation = Quaternion.identity;
                ShowRewardButton(false);
            }
        }
    }

    private void ShowRewardButton(bool isReward)
    {
        RewardBtn.gameObject.SetActive(isReward);
        // The two objects are exclusive: RewardOpenBtnObj shows exactly when the reward button is
        // hidden.
        RewardOpenBtnObj.SetActive(!isReward);
    }

    private void ShowContent()
    {
        mHeadContent.SetActive(unlocked);
        mLockContent.SetActive(!unlocked);
    }

    //表现
    private void SetPhaseStar(int stars, int maxStars)
    {
        starText.text = string.Format("{0}/{1}", stars, maxStars);
        // For example, 7 of 10 stars gives the text 7/10 and a slider value of 0.7; the float cast
        // keeps integer division from giving 0.
        mStarSlider.value = (float)stars / maxStars;
    }

    //领取奖励
    public void OnRewardBtnClick()
    {
        var phaseData = GameEntry.DataTable.GetDataTable<DRPhaseUnlock>().GetDataRow(phase);
        // Full star and unclaimed opens the claim window with this phase's DRPhaseUnlock row; in
        // every other case the same row goes to a review window.
        if (isFullStar && !Logic.Level.IsRewardPhase(phase))
        {
            BaseWindowMananger.Instance.ShowMessageBox(new LevelRewardUIContext(), phaseData);
            RefreshRewardState();
        }
        else
        {
            BaseWindowMananger.Instance.ShowMessageBox(new RewardReviewUIContext(), phaseData);
        }
    }
}
