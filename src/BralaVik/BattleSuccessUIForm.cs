/*
 * Drives the level-won result window. OnOpen reads the new and old level records from
 * Logic.Statistics, works out the phase, and decides whether the phase counts as passed. That
 * flag, the star count and whether the extra reward was taken before this run then decide which
 * buttons, panels, slider, score counter and tip text appear. The three-or-more-star extra gold is
 * granted at once, and rewarded-ad events then raise extraRewardState for display and SDK events.
 * Most button handlers play the out animation, wait 0.3 s in WaitAnimationComplete, fire a game
 * event and close the window. OnClose undoes the per-opening state and event subscriptions.
 */
using UnityEngine;
using DG.Tweening;

namespace BralaVik
{
    /// <summary>
    /// 结算时调用的win界面
    /// </summary>
    public class BattleSuccessUIForm : Game.GameFramework.Extensions.UI.UGuiFormLogic
    {
        #region Editor Param

        [SerializeField]
        TMPro.TextMeshProUGUI scoreText;

        [SerializeField]
        TMPro.TextMeshProUGUI mLeftNum1;
        [SerializeField]
        TMPro.TextMeshProUGUI mLeftNum2;
        [SerializeField]
        TMPro.TextMeshProUGUI mTimeNum1;
        [SerializeField]
        TMPro.TextMeshProUGUI mTimeNum2;
        [SerializeField]
        TMPro.TextMeshProUGUI mSlashNum1;
        [SerializeField]
        TMPro.TextMeshProUGUI mSlashNum2;
        [SerializeField]
        TMPro.TextMeshProUGUI mSlashMaxNum1;
        [SerializeField]
        TMPro.TextMeshProUGUI mMaxScoreText;
        [SerializeField]
        TMPro.TextMeshProUGUI mGoldNumText;
        [SerializeField]
        TMPro.TextMeshProUGUI mTextTipsText;
        [SerializeField]
        UnityEngine.UI.Image mDetailBtnImage;

        [SerializeField]
        GameObject mScoreContentObj;
        [SerializeField]
        UnityEngine.UI.Button mVideoBtn;
        [SerializeField]
        UnityEngine.UI.Button mContinueBtn;
        [SerializeField]
        UnityEngine.UI.Button mLevelBtn;
        [SerializeField]
        UnityEngine.UI.Button mRestartBtn;
        [SerializeField]
        UnityEngine.UI.Button mNextBtn;

        /// <summary>
        /// Star objects in order; SetStars shows the first maxStars of them, and star particles are
        /// parented under the entry picked by starIndex.
        /// </summary>
        [SerializeField]
        GameObject[] starsObjects = new GameObject[3];
        [SerializeField]
        GameObject newScoreObj;
        [SerializeField]
        GameObject mDetailContent;
        [SerializeField]
        Transform GoldContenTrans;

        /// <summary>
        /// Scales the per-frame step in RefreshScore: each frame adds ceil(maxScore * 0.02 *
        /// scoreLerpSpeed), so with 1 a 1000 score grows by 20 per frame and finishes in about 50
        /// frames.
        /// </summary>
        [SerializeField]
        float scoreLerpSpeed = 1f;
        [SerializeField]
        UnityEngine.UI.Slider stageSlider;
        [SerializeField]
        Transform stageNodesObj;
        /// <summary>
        /// Passed to DOTween.To as the tween duration in seconds, so a larger value makes the
        /// slider move slower.
        /// </summary>
        [SerializeField]
        float stageSliderSpeed = 2f;
        /// <summary>
        /// Seconds (scaled time) SliderProgressEnumer waits before it moves the slider.
        /// </summary>
        [SerializeField]
        float waitSliderTime = 2f;

        [SerializeField]
        GameObject extraGoldObj;

        [SerializeField]
        TMPro.TextMeshProUGUI extraGoldText;

        [SerializeField]
        GameObject extraGoldTipObj;

        [SerializeField]
        GameObject mInfoPanel;

        [SerializeField]
        GameObject mCloseButtonObj;
        #endregion

        /// <summary>
        /// Value RefreshScore is counting up to level.maxScore; OnClose resets it to 0.
        /// </summary>
        private int currentScore = 0;

        /// <summary>
        /// Handle of the looping number sound; -1 means none is playing.
        /// </summary>
        private int currScoreSoundID = -1;
        private bool isShowDetail = false;
        /// <summary>
        /// Index of the star whose particle is being created; starts at -1 so the first
        /// CreateStarParticle call targets star 0, and OnClose resets it.
        /// </summary>
        private int starIndex = -1;
        /// <summary>
        /// Result of Logic.Common.IsPassPhase for this level's phase, possibly cleared in OnOpen;
        /// it picks between the score view and the stage slider view and gates most buttons.
        /// </summary>
        private bool isPassPhase;
        private int phase;
        protected LevelData level;
        /// <summary>
        /// Rises from None to Double on the first successful extra-gold ad and to Max on the next;
        /// it sets the shown multiplier and the video_x2/video_x4 flags in SDK events.
        /// </summary>
        private ExtraRewardState extraRewardState;
        private bool isLastLevel;

        /// <summary>
        /// Star particle instances created in LoadAssetSuccess, destroyed and cleared in OnClose.
        /// </summary>
        private System.Collections.Generic.List<GameObject> particleObjects = new System.Collections.Generic.List<GameObject>();

        protected internal override void OnInit(object userData)
        {
            base.OnInit(userData);

            // overridePixelPerfect with pixelPerfect false turns off pixel snapping for this
            // canvas whatever its parent canvas uses.
            Canvas canvas = this.GetComponent<Canvas>();
            canvas.overridePixelPerfect = true;
            canvas.pixelPerfect = false;
        }

        protected internal override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // The ad and confirm flows hide the info panel, so every opening shows it again.
            this.SetInfoPanelActive(true);

            Logic.Statistics.instance.LogEvent();

            // The handlers that close the window play the matching "uiform_over_out" id.
            DoRestartById("uiform_over_in");

            this.isShowDetail = false;
            //设置胜利时获得的星级
            this.level = Logic.Statistics.instance.NewLevelData;
            var oldLevelData = Logic.Statistics.instance.OldLevelData;
            this.phase = Logic.Level.GetLevelPhase(this.level.id);

            var maxlevelid = Logic.Level.GetPhaseMaxLevel(phase);

            this.isPassPhase = Logic.Common.IsPassPhase(this.phase);
            // On the phase's last level, if that level had no stars before this run the phase
            // isn't treated as passed yet. Example: phase max level 20, level 20 with old maxStars
            // 0 gives isPassPhase false, so the slider shows instead of the score.
            if (this.isPassPhase && maxlevelid == this.level.id && oldLevelData.maxStars < 1)
            {
                this.isPassPhase = false;
            }
            // Used by OnNextButtonClick to skip the interstitial ad after a phase's last level.
            this.isLastLevel = maxlevelid == this.level.id;

            //主界面的opendata数据更新
            Logic.Common.UpdateMaxLevelId(this.level.id);

            // Must run after level, phase and isPassPhase are set, since every Init step reads
            // them.
            this.InitUI();

            this.SetStars();
            this.SetDetailScore();
            this.SetGoldText();
            this.ShowEndInfo();
            this.IsNewRecord();

            // Each subscription is paired with an Unsubscribe in OnClose; without those the
            // handlers would stay registered after the window closes.
            GameEntry.Event.Subscribe(AdEventArgs.EventId, OnADEvent);
            GameEntry.Event.Subscribe(Game.GameBattleVideoRewardEventArgs.EventId, OnBattleRewardMessage);
            GameEntry.Event.Subscribe(Game.GameConfirmEventArgs.EventId, OnConfirmMessage);

            // Grants the ExtraReward gold once, the first time the level reaches three stars, and
            // stores the flag on LevelData. The buttons and extra-gold panel set up above read the
            // flag from OldLevelData instead. This grant is not part of the number SetGoldText put
            // in mGoldNumText.
            var levelData = Logic.Statistics.instance.LevelData;
            if (levelData.IsGetExtraReward < 1 && this.level.maxStars >= 3)
            {
                levelData.IsGetExtraReward = 1;
                var drLevels = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(this.level.id);
                Logic.Common.UpdateGold(drLevels.ExtraReward);
                Logic.Level.saveNewLevel(levelData);
            }

            // Saves the level state after the star gold, the extra reward and the max level id
            // have been updated.
            Logic.Level.SaveLevel();
        }

        private void InitUI()
        {
            // The counting score runs only in the pass-phase view; the other view shows the stage
            // slider.
            if (this.isPassPhase)
            {
                StartCoroutine(this.RefreshScore());
            }
            // Reset before the buttons and extra gold are set up, because SetVideoButtonActive
            // needs None and SetExtraGold shows the multiplier from this state.
            this.extraRewardState = ExtraRewardState.None;

            this.InitButton();
            this.InitSlider(this.isPassPhase);
            this.InitScoreActive(this.isPassPhase);
            this.SetExtraGold();

            this.ShowTips();
        }

        private void InitButton()
        {
            SetLevelButtonActive();
            SetVideoButtonActive();
            this.SetContinueButtonActive();
            this.SetRestartButtonActive();
            this.SetNextButtonActive();
            this.SetCloseButtonActive();
        }

        private void ShowTips()
        {
            string term = string.Empty;
            float per = 0.0f;
            // Three stars in a passed phase use hint ids 11, plus 12 and 13 when the phase after
            // the highest level id is unlocked, plus 14 when the phase's stars are below its
            // maximum. Three stars without a passed phase leave term empty. Fewer stars use 7, 8
            // and 9, plus 10 once the DartBomb item is unlocked.
            if (level.maxStars >= 3)
            {
                if (this.isPassPhase)
                {
                    System.Collections.Generic.List<int> hints = new System.Collections.Generic.List<int>() { 11 };
                    var maxId = Logic.Level.GetMaxId();
                    var nextPhase = Logic.Level.GetLevelPhase(maxId + 1);

                    if (Logic.Level.IsUnlockPhase(nextPhase))
                    {
                        hints.Add(12);
                        hints.Add(13);
                    }

                    var levelMax = DRParam.GetIntParam("Level_MaxPoint");
                    DRLevels drLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(level.id);
                    var starPoint = drLevel.StarPoint[2];

                    // The * 1.0f forces float division. per = (maxScore - thirdStarPoint) /
                    // (Level_MaxPoint - thirdStarPoint) * 0.25 + Level_PlayerPercent. Example:
                    // star point 1000, max point 3000, score 2000 gives 0.125; with a player
                    // percent of 0.7 that makes 0.825, shown as 82.
                    per = (((level.maxScore - starPoint) * 1.0f) / (levelMax - starPoint)) * 0.25f + DRParam.GetFloatParam("Level_PlayerPercent");
                    per *= 100;

                    var currPhase = Logic.Level.GetLevelPhase(level.id);
                    var phaseStar = Logic.Level.GetPhaseStar(currPhase);
                    var phaseMaxStar = Logic.Level.GetMaxPhaseStars(currPhase);
                    if (phaseStar < phaseMaxStar)
                    {
                        hints.Add(14);
                    }

                    term = DRHints.GetHintKey(hints.ToArray());
                }
            }
            else
            {
                bool exist = Logic.Items.IsUnlockItem((int)ItemType.DartBomb);
                if (exist)
                {
                    term = DRHints.GetHintKey(new int[] { 7, 8, 9, 10 });
                }
                else
                {
                    term = DRHints.GetHintKey(new int[] { 7, 8, 9 });
                }
            }

            GameEntry.LocalizeComponent.SetLocalizeTerm(mTextTipsText.gameObject, term);
            // The localized text holds a "{}" slot that gets the truncated percent; outside the
            // three-star pass branch per stays 0, so it reads 0.
            this.mTextTipsText.text = this.mTextTipsText.text.Replace("{}", ((int)per).ToString());
        }

        private void SetLevelButtonActive()
        {
            var oldLevelData = Logic.Statistics.instance.OldLevelData;
            // Shown in a passed phase when the level has fewer than three stars, or has three,
            // took the extra reward before this run, and Logic.Level.IsRewardPhase holds; hidden
            // otherwise.
            if (this.isPassPhase)
            {
                if (this.level.maxStars >= 3)
                {
                    if (oldLevelData.IsGetExtraReward > 0 && Logic.Level.IsRewardPhase(this.phase))
                    {
                        this.SetButtonActive(this.mLevelBtn, true);

                        return;
                    }
                }
                else
                {
                    this.SetButtonActive(this.mLevelBtn, true);

                    return;
                }
            }
            this.SetButtonActive(this.mLevelBtn, false);
        }

        private void SetVideoButtonActive()
        {
            var oldLevelData = Logic.Statistics.instance.OldLevelData;
            // The last condition matters after a video: OnBattleRewardMessage calls this again
            // once the state is Double, which hides the button.
            if (oldLevelData.IsGetExtraReward < 1 && this.level.maxStars >= 3 && Logic.Ad.instance.CheckLevelExtraRewardVideoAD() && this.extraRewardState == ExtraRewardState.None)
            {
                this.SetButtonActive(this.mVideoBtn, true);

                return;
            }

            this.SetButtonActive(this.mVideoBtn, false);
        }

        private void SetRestartButtonActive()
        {
            // Shown only in a passed phase, when the level still has under three stars or took the
            // extra reward before this run.
            if (this.isPassPhase)
            {
                var oldLevelData = Logic.Statistics.instance.OldLevelData;
                var newLevelData = Logic.Statistics.instance.NewLevelData;
                if (newLevelData.maxStars < 3)
                {
                    this.SetButtonActive(this.mRestartBtn, true);

                    return;
                }
                else if (oldLevelData.IsGetExtraReward > 0)
                {
                    this.SetButtonActive(this.mRestartBtn, true);

                    return;
                }
            }

            this.SetButtonActive(this.mRestartBtn, false);
        }

        private void SetContinueButtonActive()
        {
            var oldLevelData = Logic.Statistics.instance.OldLevelData;
            // In a passed phase it needs three stars, plus either an untaken extra reward or a
            // phase that Logic.Common.IsRewardPhase rejects. Outside a passed phase it shows only
            // on the phase's last level, where Next is hidden.
            if (this.isPassPhase)
            {
                if (this.level.maxStars >= 3)
                {
                    if (oldLevelData.IsGetExtraReward < 1)
                    {
                        this.SetButtonActive(this.mContinueBtn, true);

                        return;
                    }
                    if (!Logic.Common.IsRewardPhase(this.phase))
                    {
                        this.SetButtonActive(this.mContinueBtn, true);

                        return;
                    }
                }
            }
            else if (this.level.id == Logic.Level.GetPhaseMaxLevel(this.phase))
            {
                this.SetButtonActive(this.mContinueBtn, true);

                return;
            }

            this.SetButtonActive(this.mContinueBtn, false);
        }

        private void SetCloseButtonActive()
        {
            // The close button exists only in the pass-phase view.
            mCloseButtonObj.SetActive(isPassPhase);
        }

        private void SetNextButtonActive()
        {
            // Example: phase max level 20, level 18 shows Next; level 20 hides it, and Continue
            // shows instead.
            if (!this.isPassPhase)
            {
                int phaseMaxLevel = Logic.Level.GetPhaseMaxLevel(this.phase);

                if (this.level.id < phaseMaxLevel)
                {
                    this.SetButtonActive(this.mNextBtn, true);

                    return;
                }
            }
            this.SetButtonActive(this.mNextBtn, false);
        }

        private void SetInfoPanelActive(bool active)
        {
            this.mInfoPanel.SetActive(active);
        }

        private void DoPlayExtraRewardAnimation()
        {
            // DORestart(false) replays the tip tween from its start.
            this.extraGoldTipObj.GetComponent<DG.Tweening.DOTweenAnimation>().DORestart(false);
        }

        private void InitScoreActive(bool isPass)
        {
            if (isPass)
            {
                this.mScoreContentObj.SetActive(true);
            }
            else
            {
                this.mScoreContentObj.SetActive(false);
            }
        }

        /// <summary>
        /// Fraction of the slider for one level step; node spacing and slider values both use it,
        /// so five nodes sit at 0, 25, 50, 75 and 100 percent of the width.
        /// </summary>
        private float eachProgress = 0.25f;

        private void InitSlider(bool isPass)
        {
            // The slider's parent is the whole progress panel, hidden in the pass-phase view.
            GameObject powerPanel = this.stageSlider.gameObject.transform.parent.gameObject;
            if (isPass)
            {
                powerPanel.gameObject.SetActive(false);
            }
            else
            {
                powerPanel.SetActive(true);

                var levelIndex = Logic.Level.GetlevelIndex(this.level.id);

                var drlevelList = Logic.Level.GetPhaseLevels(this.phase);
                // Each node is placed by width * i * eachProgress and labelled with the level id
                // at the same index, so the phase level list needs at least as many entries as
                // there are nodes.
                var sliderWidth = this.stageNodesObj.rectTransform().rect.width;
                for (int i = 0; i < stageNodesObj.childCount; i++)
                {
                    var child = this.stageNodesObj.GetChild(i).rectTransform();
                    var image = child.GetComponent<UnityEngine.UI.Image>();
                    var text = child.GetComponentInChildren<TMPro.TextMeshProUGUI>();
                    var icon = child.Find("Image_Check").GetComponent<UnityEngine.UI.Image>();
                    // Nodes before the current level replay their colour-change and check
                    // animations to show them as done.
                    if (i < levelIndex)
                    {
                        child.GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("Slider_colorchange");
                        icon.GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("Slider_Check");
                    }
                    text.text = drlevelList[i].Id.ToString();
                    child.anchoredPosition3D = new Vector3(sliderWidth * i * eachProgress, 0, 0);
                }

                // Starts one step behind the current level, with index 0 clamped to 0. Example:
                // index 2 starts at 0.25 and SliderProgressEnumer moves it to 0.5.
                this.stageSlider.value = ((levelIndex > 0 ? levelIndex - 1 : 0)) * eachProgress;

                StartCoroutine(SliderProgressEnumer());
            }
        }

        private System.Collections.IEnumerator SliderProgressEnumer()
        {
            yield return new WaitForSeconds(waitSliderTime);

            int target = Logic.Level.GetlevelIndex(this.level.id);
            float targetProgress = target * eachProgress;
            // SetUpdate(true) makes the tween ignore Time.timeScale, though the wait above still
            // uses scaled time.
            DG.Tweening.DOTween.To(() =>
            {
                return stageSlider.value;
            }, y =>
            {
                stageSlider.value = y;
            }, targetProgress, stageSliderSpeed).SetUpdate(true).OnComplete(() =>
            {
                // When the tween ends, the current node's check image is enabled, the value is
                // snapped to the exact target, and its animations and the check sound play.
                var mask = stageNodesObj.GetChild(target).Find("Image_Check").GetComponent<UnityEngine.UI.Image>();
                mask.enabled = true;
                stageSlider.value = targetProgress;
                stageNodesObj.GetChild(target).GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("Slider_colorchange");
                mask.GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("Slider_Check");
                GameSoundManager.Instance.PlayUISound("Effect_UI_Check", false);
            });
        }

        private void SetExtraGold()
        {
            var oldLevelData = Logic.Statistics.instance.OldLevelData;
            // Hidden below three stars, or when the extra reward was taken before this run.
            if (this.level.maxStars < 3 || oldLevelData.IsGetExtraReward > 0)
            {
                this.extraGoldObj.SetActive(false);

                return;
            }
            this.extraGoldObj.SetActive(true);

            DRLevels drLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(this.level.id);

            // The multiplier tip appears only after a rewarded video has raised the state.
            this.extraGoldTipObj.SetActive(this.extraRewardState != ExtraRewardState.None);
            // Display only: with ExtraReward 50 the text reads 50, 100 or 200 for None, Double or
            // Max. The method adds no gold.
            switch (extraRewardState)
            {
                case ExtraRewardState.None:
                    this.extraGoldText.text = drLevel.ExtraReward.ToString();
                    break;
                case ExtraRewardState.Double:
                    this.extraGoldText.text = (drLevel.ExtraReward * 2).ToString();
                    GameEntry.LocalizeComponent.SetLocalizeTerm(this.extraGoldTipObj, "LevelEnd_Rewardx2");
                    break;
                case ExtraRewardState.Max:
                    this.extraGoldText.text = (drLevel.ExtraReward * 4).ToString();
                    GameEntry.LocalizeComponent.SetLocalizeTerm(this.extraGoldTipObj, "LevelEnd_Rewardx4");
                    break;
            }
        }

        protected internal override void OnClose(object userData)
        {
            base.OnClose(userData);

            // Reset so the next opening counts the score from 0 and creates particles from star 0.
            this.currentScore = 0;
            starIndex = -1;

            //清空动画
            RewindAnimation();

            // Particles are children of the star objects, which outlive the window, so they're
            // destroyed here and the list is cleared below.
            for (int i = 0; i < particleObjects.Count; i++)
            {
                UnityEngine.Object.Destroy(particleObjects[i]);
            }

            if (currScoreSoundID != -1)
            {
                GameSoundManager.Instance.CloseSound(currScoreSoundID);
                currScoreSoundID = -1;
            }

            // The detail button image's alpha goes back to 0.
            var c = mDetailBtnImage.color;
            c.a = 0;
            mDetailBtnImage.color = c;

            this.particleObjects.Clear();

            GameEntry.Event.Unsubscribe(AdEventArgs.EventId, OnADEvent);
            GameEntry.Event.Unsubscribe(Game.GameBattleVideoRewardEventArgs.EventId, OnBattleRewardMessage);
            GameEntry.Event.Unsubscribe(Game.GameConfirmEventArgs.EventId, OnConfirmMessage);
        }

        private void OnADEvent(object sender, GameFramework.Event.GameEventArgs e)
        {
            var ad = (AdEventArgs)e;
            // QuitMaskHandler runs for every ad event, before the type and success checks.
            QuitMaskHandler();
            if (!ad.isSuccess || Logic.Ad.instance.Type != Logic.Ad.AD_Type.Game_LevelExtraGold)
                return;

            // The first successful extra-gold ad doubles the reward, hides the info panel and
            // opens the video reward window for this level; later successes go to Max.
            if (this.extraRewardState == ExtraRewardState.None)
            {
                this.extraRewardState = ExtraRewardState.Double;

                this.SetInfoPanelActive(false);

                SlashUIFramework.BattleWindowManager.Instance.ShowMessageBox(new BattleVideoRewardUIContext(), this.level.id);
            }
            else
            {
                this.extraRewardState = ExtraRewardState.Max;
            }

            this.SetExtraGold();
        }

        private void OnBattleRewardMessage(object sender, GameFramework.Event.GameEventArgs e)
        {
            this.SetInfoPanelActive(true);

            this.SetVideoButtonActive();

            this.DoPlayExtraRewardAnimation();
        }

        private void OnConfirmMessage(object sender, GameFramework.Event.GameEventArgs e)
        {
            var me = e as Game.GameConfirmEventArgs;
            // Answer to the confirm box opened by CheckQuit: OK opens the phase progress fail
            // window, and cancel only brings the info panel back.
            if (me.IsOk)
            {
                //不进阶段回主页
                SlashUIFramework.BattleWindowManager.Instance.ShowMessageBox(new BattleFailPhaseProgressUIContext(), this.level.id);
            }
            else
            {
                this.SetInfoPanelActive(true);
            }
            
        }

        private System.Collections.IEnumerator RefreshScore()
        {
            // Clears the score text, then waits 1 s before counting.
            currentScore = 0;
            this.scoreText.text = string.Empty;
            yield return new WaitForSeconds(1.0f);
            // yield return null only pauses one frame; execution then carries on into the loop and
            // the final formatting below.
            if (level == null || currentScore == level.maxScore)
            {
                if (currScoreSoundID != -1)
                {
                    GameSoundManager.Instance.CloseSound(currScoreSoundID);
                }
                yield return null;
            }
            float sp = 0.02f;
            string scoreStr = string.Empty;
            // Stops once within 5 points of the target; the exact total is written after the loop.
            while ((level.maxScore - currentScore) > 5)
            {
                if (currScoreSoundID == -1)
                {
                    currScoreSoundID = GameSoundManager.Instance.PlayUISound("Effect_UI_Number", true);
                }
                // Example with maxScore 1234 and speed 1: the step is ceil(24.68) = 25, so 49
                // frames reach 1225, and the 50th clamps to 1234.
                currentScore += Mathf.CeilToInt(level.maxScore * sp * this.scoreLerpSpeed);
                if (currentScore >= level.maxScore)
                {
                    currentScore = level.maxScore;
                }
                scoreStr = currentScore.ToString();
                // Only one comma is inserted, before the last three digits: 12345 becomes 12,345.
                if (scoreStr.Length > 3)
                {
                    scoreStr = scoreStr.Insert(scoreStr.Length - 3, ",");
                }
                this.scoreText.text = scoreStr;
                yield return new WaitForEndOfFrame();
            }
            scoreStr = level.maxScore.ToString();
            if (scoreStr.Length > 3)
            {
                this.scoreText.text = scoreStr.Insert(scoreStr.Length - 3, ",");
            }
            else
            {
                this.scoreText.text = scoreStr;
            }

            // Stops the looping number sound when the count finishes.
            GameSoundManager.Instance.CloseSound(currScoreSoundID);
        }

        private void SetDetailScore()
        {
            // Fills the detail rows from Statistics: remaining area, battle time rounded up to
            // whole seconds, slash count with their scores, and the best slash percent.
            this.mLeftNum1.text = string.Format("{0}%", Logic.Statistics.instance.GetRemainPrecent());
            this.mLeftNum2.text = Logic.Statistics.instance.SlashAreaScore.ToString();

            this.mTimeNum1.text = Mathf.CeilToInt(Logic.Statistics.instance.SlashBattleTime) + "s";
            this.mTimeNum2.text = Logic.Statistics.instance.TimeScore.ToString();

            this.mSlashNum1.text = Logic.Statistics.instance.SlashCount.ToString();
            this.mSlashNum2.text = Logic.Statistics.instance.SlashNumScore.ToString();

            // The fraction is scaled and truncated: 0.456 shows as 45%.
            this.mSlashMaxNum1.text = (int)(Logic.Statistics.instance.SlashMaxPercent * 100) + "%";
            this.mMaxScoreText.text = Logic.Statistics.instance.LevelData.maxScore.ToString();
        }

        private void SetGoldText()
        {
            // Gold is paid once for each newly earned star. Example: old 1 star and new 3 stars
            // adds Reward[1] + Reward[2].
            int newStar = level.maxStars;
            int oldStar = Logic.Statistics.instance.OldLevelData.maxStars;

            int getNum = 0;

            // With no new stars getNum stays 0, so the text is "0" and OnAnimationCoin skips the
            // coin sound.
            if (newStar > oldStar)
            {
                DRLevels drLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(level.id);
                for (int i = oldStar; i < newStar; i++)
                {
                    getNum += drLevel.Reward[i];
                }
                Logic.Common.UpdateGold(getNum);
            }

            this.mGoldNumText.text = (getNum).ToString();
        }

        /// <summary>
        /// 设置按钮是否显示
        /// </summary>
        protected void SetButtonActive(UnityEngine.UI.Button btn, bool active)
        {
            btn.gameObject.SetActive(active);
        }

        private void SetStars()
        {
            // Star i is active when maxStars > i, so two stars light the first two objects.
            for (int i = 0; i < starsObjects.Length; i++)
            {
                if (level.maxStars > i)
                {
                    starsObjects[i].SetActive(true);
                }
                else
                {
                    starsObjects[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// 动画调用
        /// </summary>
        public void CreateStarParticle()
        {
            // Called by the animation once per star; each call moves to the next star, and a
            // particle is loaded only for stars actually earned.
            ++starIndex;

            if (Logic.Statistics.instance.NewLevelData.maxStars > starIndex)
            {
                GameEntry.Resource.LoadAsset(Utility.Asset.GetUIItemsAsset("StarsParticle"), new GameFramework.Resource.LoadAssetCallbacks(LoadAssetSuccess));
            }
        }

        private void LoadAssetSuccess(string assetName, object asset, float duration, object userData)
        {
            // The load is asynchronous, so the parent star comes from starIndex as it stands when
            // the load finishes.
            var currObj = UnityEngine.Object.Instantiate((UnityEngine.GameObject)asset, starsObjects[starIndex].transform);

            // The particle sits 71 units below the star's centre.
            currObj.transform.localPosition = new UnityEngine.Vector3(0, -71, 0);

            currObj.GetComponentInChildren<UnityEngine.ParticleSystem>().Play();

            particleObjects.Add(currObj);
        }
        /// <summary>
        /// 游戏结束时信息板
        /// </summary>
        private void ShowEndInfo()
        {
            // The detail panel and the gold panel show one at a time; OnDetailButtonClick flips
            // between them.
            this.mDetailContent.SetActive(this.isShowDetail);
            this.GoldContenTrans.gameObject.SetActive(!this.isShowDetail);
        }

        private void IsNewRecord()
        {
            int oldLevelMaxScore = Logic.Statistics.instance.OldLevelData.maxScore;
            int newLevelMaxScore = Logic.Statistics.instance.NewLevelData.maxScore;

            // OnAnimationNewScore uses the same comparison to play the record sound.
            this.newScoreObj.SetActive(newLevelMaxScore > oldLevelMaxScore);
        }

        #region btn event

        #region help func

        private bool IsUnlockNextLevel(int levelid)
        {
            // No table row for the id means there is no next level, so it counts as locked.
            DRLevels drLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(levelid);
            if (drLevel == null)
                return false;

            return Logic.Level.IsUnlockPhase(drLevel.Phase);
        }

        private void _NextLevel()
        {
            // The row is fetched before the unlock check and used only in the unlocked branch.
            DRLevels nextlevelPhaseData = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(this.level.id + 1);

            // A locked next level falls back to closing the battle and loading the current level.
            if (!IsUnlockNextLevel(this.level.id + 1))
            {
                this.OnBattleClose();
            }
            else
            {
                // Logs entering the next level and ending this one; video_x2 is true once the
                // state passes None, video_x4 once it passes Double.
                GameEntry.Sdk.SendEvent("level_enter", "level", nextlevelPhaseData.Id.ToString(), "isPass", Logic.Level.GetLevelDataStar(nextlevelPhaseData.Id),
                    "isEnter", "success-next", "isFirst", Logic.Common.IsFirstBattleLevel(nextlevelPhaseData.Id), "stagestatus", Logic.Level.GetStagestatus(nextlevelPhaseData.Id));
                GameEntry.Sdk.SendEvent("level_end", "level", this.level.id.ToString(), "to", "next", "video_x2", this.extraRewardState > ExtraRewardState.None,
                    "video_x4", this.extraRewardState > ExtraRewardState.Double);

                GameEntry.Event.Fire(this, new GameRefreshBattle(nextlevelPhaseData));
            }
        }

        private void RestarLevel()
        {
            // Same event pattern as _NextLevel, but with the current level row and the restart
            // labels.
            var drlevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(this.level.id);

            GameEntry.Sdk.SendEvent("level_enter", "level", level.id.ToString(), "isPass", Logic.Level.GetLevelDataStar(level.id),
                "isEnter", "success-re", "isFirst", Logic.Common.IsFirstBattleLevel(level.id), "stagestatus", Logic.Level.GetStagestatus(level.id));
            GameEntry.Sdk.SendEvent("level_end", "level", this.level.id.ToString(), "to", "restart", "video_x2", this.extraRewardState > ExtraRewardState.None,
                    "video_x4", this.extraRewardState > ExtraRewardState.Double);

            GameEntry.Event.Fire(this, new GameRefreshBattle(drlevel));
        }

        private void OnBattleClose()
        {
            // Logs the level end and asks for a load with the current level's row.
            GameEntry.Sdk.SendEvent("level_end", "level", this.level.id.ToString(), "to", "complete-close", "video_x2", this.extraRewardState > ExtraRewardState.None, "video_x4", this.extraRewardState > ExtraRewardState.Double);
            GameEntry.Event.Fire(this, new GameChangeToLoad(GetDrlevel(this.level.id)));
        }

        private void CloseSelf()
        {
            SlashUIFramework.BattleWindowManager.Instance.CloseMessageBox(this);
        }

        private System.Collections.IEnumerator WaitAnimationComplete(System.Action callback)
        {
            // Gives the out animation 0.3 s of scaled time, runs the callback, and only then
            // closes this window.
            yield return new UnityEngine.WaitForSeconds(0.3f);

            if (callback != null)
            {
                callback();
            }

            SlashUIFramework.BattleWindowManager.Instance.CloseMessageBox(this);
        }
        #endregion

        /// <summary>
        /// 下一关按钮事件
        /// </summary>
        public void OnNextButtonClick()
        {
            // Fires the UIQuit bridge event before the out animation starts.
            CleanUp();
            DoRestartById("uiform_over_out");

            // The interstitial is skipped after a phase's last level and when the ad check fails.
            if (!isLastLevel && Logic.Ad.instance.CheckNextLevelInterstitialAD())
            {
                GameEntry.Sdk.ShowInterstitialAD();
                GameEntry.Sdk.SendEvent("Interstitial", "level", this.level.id.ToString(), "from", "next");
            }

            StartCoroutine(WaitAnimationComplete(_NextLevel));
        }

        private DRLevels GetDrlevel(int levelId)
        {
            return GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(levelId);
        }

        protected void CleanUp()
        {
            // The UIQuit bridge event goes out before Next, Restart and Quit; Continue doesn't
            // send it.
            GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIQuit));
        }

        private void OnQuit()
        {
            CleanUp();
            DoRestartById("uiform_over_out");

            // After the delay, loads the next level's row when its phase is unlocked, otherwise
            // the current one.
            StartCoroutine(WaitAnimationComplete(() =>
            {
                GameEntry.Sdk.SendEvent("level_end", "level", this.level.id.ToString(), "to", "complete-close", "video_x2", this.extraRewardState > ExtraRewardState.None, "video_x4", this.extraRewardState > ExtraRewardState.Double);

                if (IsUnlockNextLevel(this.level.id + 1))
                {
                    GameEntry.Event.Fire(this, new GameChangeToLoad(GetDrlevel(this.level.id + 1)));

                }
                else
                {
                    GameEntry.Event.Fire(this, new GameChangeToLoad(GetDrlevel(this.level.id)));
                }
            }));
        }

        private void CheckQuit()
        {
            // Index plus one is matched as text against the Unpass_Attention values; example:
            // index 2 is looked up as "3".
            int levelIndex = Logic.Level.GetlevelIndex(this.level.id);
            levelIndex++;
            // Only outside a passed phase, for listed levels, a confirm box appears first with the
            // info panel hidden; OnConfirmMessage handles the answer.
            if (!this.isPassPhase && DRParam.ContainsVal("Unpass_Attention", levelIndex.ToString()))
            {
                this.SetInfoPanelActive(false);
                SlashUIFramework.BattleWindowManager.Instance.ShowMessageBox(new GameConfirmUIContext(), new ConfirmParam(string.Empty, "Attention_Pause_QuitStage"));
            }
            else
            {
                OnQuit();
            }
        }
        /// <summary>
        /// 细节按钮事件
        /// </summary>
        public void OnDetailButtonClick()
        {
            // Flips between the detail view and the gold view.
            this.isShowDetail = !this.isShowDetail;
            this.ShowEndInfo();
        }

        public void OnCloseButtonClick()
        {
            // Both the close and level buttons take the same quit path.
            CheckQuit();
        }

        /// <summary>
        /// 挑战本关按钮事件
        /// </summary>
        public void OnRestarButtonClick()
        {
            CleanUp();
            DoRestartById("uiform_over_out");

            StartCoroutine(WaitAnimationComplete(RestarLevel));
        }
        /// <summary>
        /// 无尽赢分数按钮事件
        /// </summary>
        public void OnContinueButtonClick()
        {
            // Unlike Next and Restart, this fires no UIQuit event.
            DoRestartById("uiform_over_out");

            StartCoroutine(WaitAnimationComplete(() =>
            {
                GameEntry.Sdk.SendEvent("level_end", "level", this.level.id.ToString(), "to", "continue", "video_x2", this.extraRewardState > ExtraRewardState.None, "video_x4", this.extraRewardState > ExtraRewardState.Double);

                // The pre-run star count is stored on BattleFinishUIForm before its window opens.
                BattleFinishUIForm.OldStars = Logic.Statistics.instance.OldLevelData.maxStars;
                SlashUIFramework.BattleWindowManager.Instance.ShowMessageBox(new BattleFinishUIContext(), this.level.id);
            }));
        }

        public void OnVideoButtonClick()
        {
            // Ad availability is checked again at click time; a successful result comes back
            // through OnADEvent.
            if (Logic.Ad.instance.CheckLevelExtraRewardVideoAD())
            {
                GameEntry.Sdk.ShowRewardAD();
            }
            else
            {
                SlashUIFramework.TipWindowManager.Instance.ShowTip(new TipUIContext(), "Tips_VideoUnready");
            }
        }

        public void OnLevelButtonClick()
        {
            OnCloseButtonClick();
        }

        #endregion

        #region sound

        public void OnAnimationCoin()
        {
            // Relies on SetGoldText writing "0" when no star gold was earned.
            if (this.mGoldNumText.text == "0")
                return;

            GameSoundManager.Instance.PlayUISound("Effect_UI_GetCoin", false);
        }

        public void OnAnimationNewScore()
        {
            int oldLevelMaxScore = Logic.Statistics.instance.OldLevelData.maxScore;
            int newLevelMaxScore = Logic.Statistics.instance.NewLevelData.maxScore;

            if (newLevelMaxScore > oldLevelMaxScore)
                GameSoundManager.Instance.PlayUISound("Effect_UI_Newrecord", false);
        }

        public void OnPlayStarSound(GameObject go)
        {
            // Only stars that SetStars activated make a sound.
            if (go.activeInHierarchy)
                GameSoundManager.Instance.PlayUISound("Effect_UI_Star", false);
        }
        #endregion
    }
}
