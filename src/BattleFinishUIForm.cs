/*
 * Presents the results window after a battle level is won, filled from the level's phase. OnOpen
 * looks up the level row by the id in the window data, fills the phase's level items, sets
 * buttons, reward box and texts through InitUI, and starts two coroutines that fill the phase star
 * bar and animate the stars. IsPassPhase, which reads the level data from before the battle,
 * decides whether the view shows a phase just finished or one already passed, while the static
 * OldStars marks the stars just earned. Claiming the phase reward opens another window whose
 * finish event rebuilds the view through InitUI. Level, next and item clicks leave through CleanUp
 * and a load or refresh event.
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

/// <summary>
/// Context that opens the finish window in the battle message format.
/// </summary>
public class BattleFinishUIContext : UIContext
{
    public BattleFinishUIContext()
        : base(UINameConst.BattleFinishUI, UIContext.UIFormat.Battle_Message)
    {

    }
}


public class BattleFinishUIForm : Game.GameFramework.Extensions.UI.UGuiFormLogic
{
    [SerializeField]
    GameObject mParticleObj;
    #region Field
    [SerializeField]
    LevelItemGroup itemGroup;
    [SerializeField]
    GameObject mPassTipPanel;
    [SerializeField]
    GameObject mLevelBtnObj;

    [SerializeField]
    GameObject mGetBtnObj;

    [SerializeField]
    GameObject mNextBtnObj;

    [SerializeField]
    GameObject mRewardBoxObj;

    [SerializeField]
    GameObject mOpenRewarBoxObj;


    [SerializeField]
    GameObject mTextHintObj;

    [SerializeField]
    Slider mStarSlider;

    [SerializeField]
    TextMeshProUGUI mStarText;
    [SerializeField]
    TextMeshProUGUI mPhaseText;
    [SerializeField]
    TextMeshProUGUI mTitleText;

    [SerializeField]
    float mStarDelay = 0.2f;

    /// <summary>
    /// One star animation head per level of the phase, indexed by the level's position;
    /// PlayStarAnimation needs at least as many entries as the phase has levels.
    /// </summary>
    [SerializeField]
    GameObject[] mStarTweenAnimHead;

    DRLevels level;

    /// <summary>
    /// Star count taken as the level's stars before this battle; ShowPhaseStarSlider and
    /// PlayStarAnimation compare it with the current stars to find those just earned.
    /// </summary>
    public static int OldStars;


    /// <summary>
    /// False when the phase is not passed, and also when this is the phase's last level and the old
    /// level data had no star, which is the phase being finished by this battle. For example, a
    /// first win on the last level gives false and a replay of it gives true.
    /// </summary>
    bool IsPassPhase
    {
        get
        {
            LevelData oldData = Logic.Statistics.instance.OldLevelData;
            int maxLevelid = Logic.Level.GetPhaseMaxLevel(level.Phase);
            bool isPass = Logic.Common.IsPassPhase(level.Phase);

            if (isPass)
            {
                if (level.Id == maxLevelid && oldData.maxStars < 1)
                {
                    return false;
                }
                else
                {
                    return true;
                }

            }
            else
            {
                return false;
            }
        }
    }
    #endregion
    protected override internal void OnOpen(object userData)
    {
        base.OnOpen(userData);

        DoRestartById("uiform_over_in");

        BoxWindowData boxData = userData as BoxWindowData;
        // The window data carries the level id; ToString then int.Parse accept it whether it was
        // stored as a number or as text.
        int levelId = int.Parse(boxData.UserData.ToString());
        level = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(levelId);
        itemGroup.Init(level.Phase, Logic.Level.GetPhaseLevels(level.Phase), OnItemClick);

        mPhaseText.text = level.Phase.ToString();
        mParticleObj.SetActive(false);

        InitUI();
        StartCoroutine(ShowPhaseStarSlider());

        StartCoroutine(PlayStarAnimation());

        GameSoundManager.Instance.PlayUISound("Effect_UI_StageFinish");

        GameEntry.Event.Subscribe(GameRewardPhaseFinishEventArgs.EventId, OnRewardPhaseMessage);
    }


    void InitUI()
    {
        SetLevelButton();
        SetNextButton();
        SetGetButton();
        ShowRewardObj();
        ShowPassTip();
        ShowTextInfo();
    }


    IEnumerator PlayStarAnimation()
    {
        List<DRLevels> levels = Logic.Level.GetPhaseLevels(level.Phase);
        int index = 0;
        // For a phase not shown as passed each level's star head plays in turn, waiting maxStars
        // times mStarDelay after each; with 3 stars and 0.2 that is 0.6 seconds.
        if (!IsPassPhase)
        {
            while (index < levels.Count)
            {
                mStarTweenAnimHead[index].GetComponent<DOTweenAnimation>().DORestartById("star_scalein");
                LevelData data = Logic.Level.GetLevelData(levels[index].Id);
                yield return new WaitForSeconds(data.maxStars * mStarDelay);
                index++;
            }
        }
        else
        {
            int levelIndex = Logic.Level.GetlevelIndex(level.Id);
            LevelData data = Logic.Level.GetLevelData(level.Id);
            // childIndex is the position of the first newly earned star, or -1 when this battle
            // added none. For example, OldStars 1 and maxStars 3 give 1.
            int childIndex = -1;
            if (data.maxStars > OldStars)
            {
                childIndex = OldStars;
            }

            for (int i = 0; i < mStarTweenAnimHead.Length; i++)
            {
                Image[] childImgs = mStarTweenAnimHead[i].transform.parent.GetComponentsInChildren<Image>();
                for (int j = 0; j < childImgs.Length; j++)
                {

                    // Other levels, or this level without new stars, are lit at once. For this
                    // level, stars before childIndex are lit, the one at childIndex animates after
                    // a one-second wait, and later ones are left as they are.
                    if (i != levelIndex || (i == levelIndex && childIndex < 0))
                    {
                        childImgs[j].color = Color.white;
                        childImgs[j].transform.localScale = Vector3.one;
                    }
                    else if (j < childIndex)
                    {
                        childImgs[j].color = Color.white;
                        childImgs[j].transform.localScale = Vector3.one;
                    }
                    else if (j == childIndex)
                    {

                        yield return new WaitForSeconds(1);
                        childImgs[j].GetComponent<DOTweenAnimation>().DOPlayById("star_scalein");

                    }
                }
            }
        }
    }
    void ShowTextInfo()
    {
        if (IsPassPhase)
        {
            int phaseStar = Logic.Common.GetPhaseStars(level.Phase);
            int maxStar = Logic.Level.GetMaxPhaseStars(level.Phase);
            // The title asks for more stars while the phase total is below its maximum and
            // congratulates once it is full; nothing is set when IsPassPhase is false.
            if (phaseStar < maxStar)
            {
                GameEntry.LocalizeComponent.SetLocalizeTerm(mTitleText.gameObject, "Title_StageStatus");
                mTextHintObj.SetActive(true);
            }
            else
            {
                GameEntry.LocalizeComponent.SetLocalizeTerm(mTitleText.gameObject, "Title_Congratulation");
                mTextHintObj.SetActive(false);
            }
        }
    }


    void ShowPassTip()
    {
        // The pass tip is visible exactly when IsPassPhase is false.
        mPassTipPanel.SetActive(!IsPassPhase);
    }


    /// <summary>
    /// 关卡界面按钮
    /// </summary>
    void SetLevelButton()
    {
        // While the phase reward can be claimed the level button is hidden and SetGetButton shows
        // the get button instead.
        if (Logic.Common.CanRewardPhase(level.Phase))
        {
            SetButtonActive(mLevelBtnObj, false);
        }
        else
        {
            SetButtonActive(mLevelBtnObj, true);
        }
    }

    /// <summary>
    /// 下一关按钮
    /// </summary>
    void SetNextButton()
    {
        if (!IsPassPhase)
        {
            // Next is offered only when IsPassPhase is false, no reward is waiting and the
            // following phase is unlocked; in every other case it is hidden.
            bool isUnlockPhase = Logic.Common.IsUnlockPhase(level.Phase + 1);

            if (!Logic.Common.CanRewardPhase(level.Phase) && isUnlockPhase)
            {
                SetButtonActive(mNextBtnObj, true);
                return;
            }
        }

        SetButtonActive(mNextBtnObj, false);

    }

    /// <summary>
    /// get按钮
    /// </summary>
    void SetGetButton()
    {
        if (Logic.Common.CanRewardPhase(level.Phase))
        {
            SetButtonActive(mGetBtnObj, true);
        }
        else
        {
            SetButtonActive(mGetBtnObj, false);
        }
    }


    void SetButtonActive(GameObject obj, bool active)
    {
        obj.SetActive(active);
    }


    void ShowRewardObj()
    {
        bool hasReward = Logic.Common.IsRewardPhase(level.Phase);
        mOpenRewarBoxObj.SetActive(hasReward);
        mRewardBoxObj.gameObject.SetActive(!hasReward);

        // An unclaimed box shakes in a loop while the reward can be claimed; otherwise the shake
        // stops and its rotation is reset to identity.
        if (!hasReward)
        {
            Animation anim = mRewardBoxObj.GetComponent<Animation>();
            if (Logic.Common.CanRewardPhase(level.Phase))
            {
                anim.playAutomatically = true;
                anim.wrapMode = WrapMode.Loop;
                anim.Play("A_zhendong");
            }
            else
            {
                anim.playAutomatically = false;
                anim.Stop("A_zhendong");
                anim.transform.localRotation = Quaternion.identity;
            }
        }

    }




    IEnumerator ShowPhaseStarSlider()
    {
        int phaseStar = Logic.Level.GetPhaseStar(level.Phase);
        int phaseAllStar = Logic.Level.GetMaxPhaseStars(level.Phase);
        mStarText.text = string.Format("{0}/{1}", phaseStar, phaseAllStar);
        // The bar's target is the share of phase stars earned; 7 of 9 gives about 0.78.
        float targetProgress = phaseStar * 1f / phaseAllStar;
        LevelData data = Logic.Level.GetLevelData(level.Id);
        float lerp = 0;


        if (IsPassPhase)
        {
            // For a passed phase the fill starts from the share held before this battle: with 7 of
            // 9 stars, 3 on this level and OldStars 1, it starts at 5/9, about 0.56. Otherwise it
            // starts at zero.
            lerp = (phaseStar - (data.maxStars - OldStars)) * 1f / phaseAllStar;
        }

        mStarSlider.value = 0;
        while (mStarSlider.value < targetProgress)
        {
            // Each frame moves the value part of the way toward the target using unscaled time, so
            // it eases in and runs even when the time scale is zero; the line after the loop sets
            // the exact target.
            lerp = Mathf.Lerp(lerp, targetProgress, Time.unscaledDeltaTime);

            mStarSlider.value = lerp;
            yield return new WaitForEndOfFrame();
        }
        mStarSlider.value = targetProgress;
    }



    protected override internal void OnClose(object userData)
    {
        base.OnClose(userData);
        RewindAnimation();

        GameEntry.Event.Unsubscribe(GameRewardPhaseFinishEventArgs.EventId, OnRewardPhaseMessage);
    }

    /// <summary>
    /// Tells the game the window is being left; called first in each click that starts a load or a
    /// new battle.
    /// </summary>
    protected void CleanUp()
    {
        GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIQuit));
    }

    private void OnRewardPhaseMessage(object sender, GameFramework.Event.GameEventArgs e)
    {
        // Runs after the phase reward is claimed: closes the resource bar opened in
        // OnGetButtonClick and rebuilds buttons, box and texts for the new reward state.
        ResourceBarManager.Instance.CloseResourceBar();
        InitUI();
    }
    #region Event


    /// <summary>
    /// 点击小节当中的每一关
    /// </summary>
    private void OnItemClick(DRLevels l)
    {
        CleanUp();

        GameEntry.Sdk.SendEvent("level_enter", "level", l.Id.ToString(), "isPass", Logic.Level.GetLevelDataStar(l.Id), "isEnter", "stagefinish", "isFirst", Logic.Common.IsFirstBattleLevel(l.Id), "stagestatus", Logic.Level.GetStagestatus(l.Id));
        GameEntry.Event.Fire(this, new GameRefreshBattle(l));
    }

    //回到选关界面
    public void OnLevelButtonClick()
    {
        CleanUp();
        // Loads toward the level with the following id when it is unlocked, else toward the
        // current level.
        if (Logic.Level.IsUnlockLevel(level.Id + 1))
        {
            DRLevels nextLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(this.level.Id + 1);
            GameEntry.Event.Fire(this, new GameChangeToLoad(nextLevel));
        }
        else
        {
            GameEntry.Event.Fire(this, new GameChangeToLoad(this.level));
        }
    }

    //开启奖励
    public void OnGetButtonClick()
    {
        DRPhaseUnlock data = GameEntry.DataTable.GetDataTable<DRPhaseUnlock>().GetDataRow(level.Phase);

        BattleWindowManager.Instance.ShowMessageBox(new LevelRewardUIContext(), data);
        ResourceBarManager.Instance.ShowResourceBar(new ResourceBarData(BattleWindowManager.Instance, ResourceBarBackEnum.None));
    }

    //进入下一关
    public void OnNextButtonClick()
    {
        CleanUp();
        // Takes the row whose id follows the current level's id.
        DRLevels next = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(level.Id + 1);
        GameEntry.Sdk.SendEvent("level_enter", "level", next.Id.ToString(), "isPass", Logic.Level.GetLevelDataStar(next.Id), "isEnter", "success-next", "isFirst", Logic.Common.IsFirstBattleLevel(next.Id), "stagestatus", Logic.Level.GetStagestatus(next.Id));
        GameEntry.Event.Fire(this, new GameRefreshBattle(next));
    }


    public void OnAnimationClear(GameObject go)
    {
        // Animation callbacks play their sound only while the given object is active in the
        // hierarchy.
        if (go.activeInHierarchy)
        {
            GameSoundManager.Instance.PlayUISound("Effect_UI_StageFinish_Clear");
        }
    }

    public void OnAnimationFinish(GameObject selfObj)
    {
        if (selfObj.activeInHierarchy)
        {
            GameSoundManager.Instance.PlayUISound("Effect_UI_StageFinish_Star");
        }

    }


    public void OnParticlePlay()
    {
        // Particles and the repeating reward sound start only when IsPassPhase is false.
        if (!IsPassPhase)
        {
            mParticleObj.SetActive(true);
            StartCoroutine(PlayRewardAnimation());
        }
    }

    IEnumerator PlayRewardAnimation()
    {
        // Plays the sound, waits 1.5 seconds, then starts a fresh copy of itself, so the sound
        // repeats while the window keeps running coroutines.
        GameSoundManager.Instance.PlayUISound("Effect_UI_RewardParticle");
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(PlayRewardAnimation());
    }

    public void OnAnimationRewardFinish()
    {
        // The reward sound plays only when the phase holds all its stars.
        if (Logic.Level.GetPhaseStar(level.Phase) == Logic.Level.GetMaxPhaseStars(level.Phase))
        {
            GameSoundManager.Instance.PlayUISound("Effect_UI_Stagefinish_getreward");
        }
    }

    #endregion
}
