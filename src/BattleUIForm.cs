/*
 * Drives the in-battle HUD: it spawns the battle scene, turns area and score updates into animated
 * bars, stars and particles, plays item effects, and shows tutorial masks, hands and text. OnOpen
 * subscribes to eleven game events and, given level data, calls InitUI, which spawns the battle
 * and builds the shared statistics object. Each frame, Update advances battle time; once an area
 * update's half-second delay has passed, it eases the progress bar toward its target and counts
 * the score up. Item use from the fixed slots or from drop events goes through UseBattleItem.
 * OnClose drops the same eleven subscriptions and destroys the battle instance.
 */
using DG.Tweening;
using Doozy.Engine.UI;
using GameFramework.Event;
using GameFramework.Resource;
using BralaVik;
using I2.Loc;
using SlashUIFramework;
using Game.GameFramework.Extensions.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleUIForm : UGuiFormLogic
{

	/// <summary>
	/// Multiplied by unscaled frame time, so it is the fraction of the remaining bar gap closed per
	/// second.
	/// </summary>
	[SerializeField]
	private float hpLerpSpeed = 1f;
	/// <summary>
	/// Fraction of the remaining score gap closed per frame, with no time scaling, so the count-up
	/// speed depends on frame rate.
	/// </summary>
	[SerializeField]
	private float scoreSpeed = 0.5f;


	private GameObject battleGame;

	[SerializeField]
	private Image hpBar;
	[SerializeField]
	private Image hpBarBackground;

	/// <summary>
	/// Static so other code can reach the animated progress image through HpBar; it is assigned
	/// from the child "Slider_Progress" in InitUI, while the serialized hpBar only supplies the
	/// full width.
	/// </summary>
	private static Image hpBarImage;

	public static Image HpBar
	{
		get { return hpBarImage; }
	}

	public ParticleSystem hpBarParticleSystem;

	[SerializeField]
	private TextMeshProUGUI levelText;
	[SerializeField]
	private TextMeshProUGUI scoreText;
	[SerializeField]
	private Image star01_FK;
	[SerializeField]
	private Image star02_FK;
	[SerializeField]
	private Image star03_FK;
	[SerializeField]
	private Image stripImage;//边框
	[SerializeField]
	private GameObject itemEffectNode;

	public Logic.Statistics statistics { get; private set; }

	private float starImageCurrentWidth;
	/// <summary>
	/// Full width of the progress bar, read from hpBar on each InitUI; progress widths are this
	/// value times the cleared fraction.
	/// </summary>
	public static float hpMaxWidth;
	/// <summary>
	/// Target width the foreground bar eases toward; the background bar is set to it at once.
	/// </summary>
	private float hpCurrentWidth;
	/// <summary>
	/// Set half a second after an area update and cleared when the bar reaches its target; while it
	/// is set, the bar eases each frame.
	/// </summary>
	private bool isRefreshHp;
	/// <summary>
	/// Set by RefreshHp, so the score count-up starts only with the bar animation and stops on its
	/// own once the score is reached.
	/// </summary>
	private bool isRefreshScore;
	/// <summary>
	/// Score currently shown, which trails statistics.SlashScore during the count-up.
	/// </summary>
	private int scoreNum;

	private DRLevels level;

	private GameController controller;

	[SerializeField]
	private TextMeshProUGUI tmScoreTips;
	private DOTweenAnimation tmScoreDoTweenAnimation;

	[SerializeField]
	private GameObject buyItemObj;
	[SerializeField]
	private Image buyItemImage;
	[SerializeField]
	private TextMeshProUGUI buyItemNumText;
	[SerializeField]
	private GameObject mProgressLevelObj;

	/// <summary>
	/// Found once among this form's children and kept across reopenings; it supplies effect targets
	/// and applies item effects.
	/// </summary>
	private BattleItemUIEffects mItemUiEffects;
	/// <summary>
	/// Created on the first InitUI and reused afterwards, with Init called on each open.
	/// </summary>
	private BattleFixedItemGroup mFixedItemGroup;

	public GameObject UITutorialMask;//全屏遮罩
	public GameObject UITutorialFullMask;//全屏遮罩
    public GameObject UITutorialFullImage;//图片
	public GameObject UITutorialBlackImage;
    public GameObject UITutorialText;//文字
	/// <summary>
	/// Screen position of the tutorial text as captured by ResetTutorial; text is placed at this X
	/// with a Y taken from the tutorial target.
	/// </summary>
	private Vector2 UITutorialTextPos;
    public GameObject UITutorialImage;//手势
	public GameObject UITutorialNode1;//遮罩显示在这个父节点
	/// <summary>
	/// Screen width divided by the canvas reference width, used to turn tutorial offsets given in
	/// reference units into screen pixels; with a 1080-pixel screen and a 720 reference, an offset
	/// of 40 becomes 60.
	/// </summary>
	private float ratio;
	public ParticleSystem deadDartParticle;
    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);
		// Looks up the scene object named "UIForm" to read the CanvasScaler reference resolution.
		var canvas = GameObject.Find("UIForm").GetComponent<Canvas>();
		var scaler = canvas.GetComponent<CanvasScaler>();
		ratio = Screen.width / scaler.referenceResolution.x;
	}

    private void BeginBattle()
	{
		// Instantiates the "Node_Game" prefab and takes its GameController, which must exist
		// before InitUI hands it to the statistics object.
		var battle = GameBattleResource.BattleResource.GetAsset("Node_Game");
		battleGame = (GameObject)GameObject.Instantiate(battle);
		controller = battleGame.GetComponentInChildren<GameController>();
		controller.CurrentLvId = level.Id;
	}

	private void Update()
	{
		// Statistics is null until InitUI runs and again after OnClose, so no frame work happens
		// outside a battle.
		if (statistics != null)
		{
			statistics.UpdateBattleTime(Time.deltaTime);
			RefreshUI();
		}
	}

	protected internal override void OnOpen(object userData)
    {
		base.OnOpen(userData);
		LoadWindowManager.Instance.CloseLoading();
		// The ready box is shown before the user data is checked, so it appears even when the form
		// opens without level data.
		BattleWindowManager.Instance.ShowMessageBox(new ReadyUIContext(), BridgeState.UIStart);

		UIWindowData data = (UIWindowData)userData;

		GameEntry.Event.Subscribe(GameInfoToUIEvent.EventId, OnGameInfoMessage);
		GameEntry.Event.Subscribe(GameStateToUIEvent.EventId, OnGameStateMessage);
		GameEntry.Event.Subscribe(BuyItemSuccessEvent.EventId, OnBuyItemSuccess);
		GameEntry.Event.Subscribe(BattleItemInvalidEvent.EventId,OnBattleItemInvalid);
		GameEntry.Event.Subscribe(BattleUIRefreshEventArgs.EventId, OnUpdateUIEvent);
		GameEntry.Event.Subscribe(UseItemEvenArgs.EventId,UseItem);
		GameEntry.Event.Subscribe(TutorialCreateEventArgs.EventId, OnTutorialEvent);
		GameEntry.Event.Subscribe(TutorialTextEventArgs.EventId, OnTutorialTextEvent);
		GameEntry.Event.Subscribe(TutorialDoneEventArgs.EventId, TutorialDoneEvent);
		GameEntry.Event.Subscribe(BattleUIFeedbackArgs.EventId, OnBattleUIFeedback);
		GameEntry.Event.Subscribe(ItemEnableStatusEventArgs.EventId, OnItemEnableEvent);

		// With no window data the form stays subscribed but never starts a battle, and statistics
		// stays null.
		if (data is null)
		{
			return;
		}
		level = (DRLevels)data.UserData;
		InitUI();
		Logic.Common.EnterBattle();
	}

	private void InitUI()
	{
		// Both bars start at zero width; stars are hidden and the particle cap is set to zero, so
		// nothing shows until the first area update.
		hpBarImage = GetChildComponent<Image>("Slider_Progress");

		hpMaxWidth = hpBar.rectTransform.rect.width;
		hpCurrentWidth = 0;

		// BeginBattle must run before statistics is initialised, because the statistics object is
		// given the controller it creates.
		BeginBattle();

		statistics = Logic.Statistics.instance.init(controller, level.Id);

		levelText.text = level.Id.ToString();
		scoreText.text = "0";

		//stripImage根据关卡设置X坐标
		float stripImageX = hpMaxWidth * level.Percent * 0.01f - ComponentExtensions.rectTransform(stripImage).rect.width + 23;
		stripImage.GetComponent<RectTransform>().SetLocalPositionX(stripImageX);


        star01_FK.gameObject.SetActive(false);
		star02_FK.gameObject.SetActive(false);
		star03_FK.gameObject.SetActive(false);

		hpBarImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, hpCurrentWidth);
		hpBarBackground.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, hpCurrentWidth);



		// The fixed item group is built only once; on later opens it keeps its first controller
		// and item list and is only re-initialised.
		if ( mFixedItemGroup == null)
		{
			mFixedItemGroup = new BattleFixedItemGroup(this, controller, Logic.Items.GetFixedDrItems(), NormalUseItem);
		}
		mFixedItemGroup.Init();
		if ( mItemUiEffects == null)
		{
			mItemUiEffects = transform.GetComponentInChildren<BattleItemUIEffects>();
		}

		mFixedItemGroup.Refresh();

		// ResetTutorial also records the text's starting position, so it has to run before any
		// tutorial moves the text.
		ResetTutorial();

		tmScoreDoTweenAnimation = tmScoreTips.gameObject.GetComponent<DOTweenAnimation>();

		deadDartParticle.Stop(true);

		var mainModule = hpBarParticleSystem.main;  // 获取主参数
		mainModule.maxParticles = 0;
		// The bar colour comes from the phase row for this level.
		DRPhaseUnlock phase = GameEntry.DataTable.GetDataTable<DRPhaseUnlock>().GetDataRow(level.Phase);
		hpBarImage.color = phase.BackMainShapeColor;

		ShowProgressLevel();
	}
	public void UpdateBattleUI()
	{
		// Fraction of the level area already cut away; with a total of 1000 and 250 remaining it
		// is 0.75.
		float percentage = ((statistics.LevelTotalPolyArea - statistics.LevelRemainPolyArea) / statistics.LevelTotalPolyArea);
		if (percentage > 0)
		{
			ParticleSystem.MainModule mainModule = hpBarParticleSystem.main;  // 获取主参数
			// Particles grow with progress: at 0.75, lifetimes range 20 to 32 and the cap is
			// max(22, 5) = 22 particles, so any progress shows at least 5.
			float minLifetime = 5.0f + (20.0f * percentage);
			float maxLifetime = 8.0f + (32.0f * percentage);
			mainModule.startLifetime = new ParticleSystem.MinMaxCurve(minLifetime, maxLifetime);
			mainModule.maxParticles = Math.Max((int)(30 * percentage), 5);
		}


		float currentWidth = percentage * hpMaxWidth;

		// The background bar jumps to the new width at once, and the foreground image catches up
		// later in RefreshHp, which leaves a visible trailing segment.
		hpBarBackground.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, currentWidth);

		hpCurrentWidth = currentWidth;
		// Each update that arrives before the flag is set starts its own half-second wait; each of
		// those waits only sets the same flag.
		if (!isRefreshHp)
			StartCoroutine(DelayRrefreshUI());

	}

	IEnumerator DelayRrefreshUI()
	{
		// Realtime wait, so the delay still passes when the time scale is zero.
		yield return new WaitForSecondsRealtime(0.5f);
		isRefreshHp = true;
	}

	private void RefreshUI()
	{
		RefreshHp();
		RefreshScore();
	}
	private void RefreshHp()
	{
        if (!isRefreshHp)
        {
			return;

        }
		isRefreshScore = true;
        RectTransform rect = hpBarImage.GetComponent<RectTransform>();

        float width = rect.sizeDelta.x;

        // Eases by a frame-rate-scaled fraction; from 100 toward 450 with speed 1 and a 0.016 s
        // frame, the new width is 100 + 350 × 0.016 = 105.6.
        float newWidth = Mathf.Lerp(width, hpCurrentWidth, hpLerpSpeed * Time.unscaledDeltaTime);
        // Snaps to the target once within 2 units and stops easing; without this, Lerp would only
        // approach the target and never reach it.
        if (Mathf.Abs(newWidth-hpCurrentWidth) < 2)
        {
			isRefreshHp = false;
			newWidth = hpCurrentWidth;
		   
        }
		// The particle emitter follows the leading edge of the bar.
		hpBarParticleSystem.transform.SetLocalPositionX(newWidth);

		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, newWidth);
    }
	private void RefreshScore()
    {
        if (!isRefreshScore)
        {
			return;
        }
		// Lerp then truncation: from 0 toward 1000 with 0.5 it shows 500, 750, 875 and so on,
		// until the gap is under 2 and it snaps.
		scoreNum = (int)Mathf.Lerp(scoreNum, statistics.SlashScore, scoreSpeed);
		if (Mathf.Abs(statistics.SlashScore - scoreNum) < 2)
		{
			scoreNum = statistics.SlashScore;
			isRefreshScore = false;
		}
		scoreText.text = scoreNum.ToString();

        // Stars depend on the real SlashScore, not the displayed count, and also need LevelStar to
        // reach that star's rank; StarPoint must hold at least three entries.
        if (statistics.SlashScore >= level.StarPoint[0] && statistics.LevelStar >= 1)
        {
			ShowStar(star01_FK.gameObject);
		}
		if (statistics.SlashScore >= level.StarPoint[1] && statistics.LevelStar >= 2)
        {
			ShowStar(star02_FK.gameObject);
		}
		if (statistics.SlashScore >= level.StarPoint[2] && statistics.LevelStar >= 3)
        {
			ShowStar(star03_FK.gameObject);
		}
	}

	private void ShowStar(GameObject starObject)
    {
        // The active check makes each star's pop tween play only once, although this runs every
        // frame during the count-up.
        if (!starObject.activeInHierarchy)
        {
			starObject.SetActive(true);

			starObject.GetComponent<DOTweenAnimation>().DOPlay();	
		}

	}

	private void ShowProgressLevel()
    {
		int levelIndex = Logic.Level.GetlevelIndex(level.Id);
        for (int i = 0; i < mProgressLevelObj.transform.childCount; i++)
        {
			var childNode = mProgressLevelObj.transform.GetChild(i).GetComponent<Image>();


			// Children up to and including the level's index get "B_Level_Top"; later ones get
			// "B_Buff". With index 2, children 0, 1 and 2 are marked.
			if (i > levelIndex)
				childNode.sprite = GameAtalasResource.Instance.GetSprite("GeneralUI", "B_Buff");
			else
				childNode.sprite = GameAtalasResource.Instance.GetSprite("GeneralUI", "B_Level_Top");
		
		}
	}

	/// <summary>
	/// Handles items dropped in battle; unlike slot use, these are also recorded through
	/// UseDropItems.
	/// </summary>
	private void UseItem(object sender, GameEventArgs e)
	{
		UseItemEvenArgs args = e as UseItemEvenArgs;
		if (args != null)
		{
			DropUseItem(args.Item);
		}
	}

	/// <summary>
	/// Callback given to the fixed item group when a slot item is used.
	/// </summary>
	private void NormalUseItem(DRItems item)
	{
		
		UseBattleItem(item);
	}

	private void DropUseItem(DRItems items)
	{
		UseBattleItem(items);
		statistics.UseDropItems(items.Id);
	}
	private void UseBattleItem(DRItems items)
	{
		GameEntry.Event.Fire(this, new UseItemToGameEvent(items.Id));//内部执行成功后，触发OnBattleItemInvalid，然后执行播放动画
		GameEntry.Event.Fire(this, new TutorialEventArgs(TutorialOperation.USEITEM, null));//触发用道具操作
        // Permanent items are counted on use; timed items are not counted here.
        if (items.TimeType == (int)ItemTimeTypeEnum.Permanent)
        {
			//永久性的道具，都算使用了一次，而持续性的道具，加的那一砖块的时间，才去算效果时间
			Logic.Items.AddPermanentItemCount(items.Id);
        }
		//效果动画
		if (items.Animation != "0")
		{

			//影响性道具的效果动画，使用这个通用表现的预制体播放，预制体名字为特效表的 'Animation'，加上 Item_ 前缀
			string assetName = string.Format("Item_{0}", items.Animation);
			if (!GameBattleResource.BattleResource.HasAsset(assetName))
			{
				return;
			}
			// The item effect is applied in TakeEffectItem, which runs only when the effect prefab
			// invokes the callback.
			ShowItemEffect(items, assetName, () =>
			{
				mItemUiEffects.TakeEffectItem(controller, items);
			});
		}
	}

	private void ShowItemEffect(DRItems item, string animationName, LevelItemEffect.Callback callback)
	{

		GameObject itemEffect = GameObject.Instantiate((GameObject)GameBattleResource.BattleResource.GetAsset(animationName));

		// The effect component is looked up in children, and the effect is sent to the slot's
		// position from mItemUiEffects; the invalid-item version looks only on the root and sets
		// no target.
		LevelItemEffect effect = itemEffect.GetComponentInChildren<LevelItemEffect>();

		effect.SetItemInfo(item.Id, callback);

		effect.SetTargetPosition(mItemUiEffects.GetItemEffectPosition(item.Id));
		itemEffect.transform.SetParent(itemEffectNode.transform);
		itemEffect.transform.localPosition = Vector3.zero;

	}

	protected internal override void OnClose(object userData)
    {
		base.OnClose(userData);

		// Drops the same eleven handlers subscribed in OnOpen before the battle state is cleared.
		GameEntry.Event.Unsubscribe(GameInfoToUIEvent.EventId, OnGameInfoMessage);
		GameEntry.Event.Unsubscribe(GameStateToUIEvent.EventId, OnGameStateMessage);
		GameEntry.Event.Unsubscribe(BuyItemSuccessEvent.EventId, OnBuyItemSuccess);
		GameEntry.Event.Unsubscribe(BattleItemInvalidEvent.EventId, OnBattleItemInvalid);
		GameEntry.Event.Unsubscribe(BattleUIRefreshEventArgs.EventId, OnUpdateUIEvent);
		GameEntry.Event.Unsubscribe(UseItemEvenArgs.EventId, UseItem);
		GameEntry.Event.Unsubscribe(TutorialCreateEventArgs.EventId, OnTutorialEvent);
		GameEntry.Event.Unsubscribe(TutorialTextEventArgs.EventId, OnTutorialTextEvent);
		GameEntry.Event.Unsubscribe(TutorialDoneEventArgs.EventId, TutorialDoneEvent);
		GameEntry.Event.Unsubscribe(BattleUIFeedbackArgs.EventId, OnBattleUIFeedback);
		GameEntry.Event.Unsubscribe(ItemEnableStatusEventArgs.EventId, OnItemEnableEvent);

		// Clearing statistics first stops Update from refreshing, and level becomes null, so
		// handlers that read it must not run after close.
		statistics = null;
		level = null;
		ClearBattle();
		RewindAnimation();
		Logic.Common.ExitBattle();
        
    }

	private void ClearBattle()
    {
		// Resets animation flags and the displayed score so the next battle starts counting from
		// zero.
		isRefreshHp = isRefreshScore = false;
		scoreNum = 0;

		Logic.Items.CleanPermanentItem();
		GameObject.Destroy(battleGame);
        
    }

    public void OnPauseButtonClick()
    {
		BattleWindowManager.Instance.ShowMessageBox(new BattlePauseUIContext(), level);
	}

	private void OnGameInfoMessage(object sender, GameEventArgs e)
    {
		GameInfoToUIEvent ne = (GameInfoToUIEvent)e;
		if (ne == null)
			return;
		// A positive TotalArea sets both total and remaining area; otherwise a positive CurArea is
		// recorded as a cut through Slash. A message with both values zero only refreshes the bar.
		if (ne.TotalArea > 0)
        {
			Logic.Statistics.instance.LevelTotalPolyArea = ne.TotalArea;
			Logic.Statistics.instance.LevelRemainPolyArea = ne.CurArea;
        }
		else if (ne.CurArea > 0)
		{
			Logic.Statistics.instance.Slash(ne.CurArea);
		}

		UpdateBattleUI();
    }



	private IEnumerator PlayDartDead()
    {
		// Waits 1.2 real seconds after the death particle starts before playing the sound and
		// vibration.
		yield return new WaitForSecondsRealtime(1.2f);

		GameSoundManager.Instance.PlayUISound("Effect_Battle_DeathParticle", false);
		controller.TriggerVibrate(Impact.Medium, VibreateTime.MediumVibrateTime);
	}

	/// <summary>
	/// 处理战斗进入状态事件
	/// </summary>
	private void OnGameStateMessage(object sender, GameEventArgs e)
    {
		GameStateToUIEvent ne = (GameStateToUIEvent)e;
        switch (ne.State)
        {
            case BattleState.Battle_PreEnd:
				// On a win, the pre-end state shows the win banner; on a loss, the death particle
				// is cleared, simulated for its full duration, played, and followed by the delayed
				// sound and vibration.
				if (Logic.Statistics.instance.isWin)//准备胜利，显示胜利词条
				{
					BattleWindowManager.Instance.ShowMessageBox(new WinUIContext(), null);

                }
                else//失败，播放死亡粒子
                {
					deadDartParticle.Clear();
					deadDartParticle.Simulate(deadDartParticle.duration);
					deadDartParticle.Play();
					StartCoroutine(PlayDartDead());
				}
				break;
			case BattleState.Battle_End:
                // A loss shows the phase-progress box with the level id only when the phase is not
                // yet passed and the relive-ad check fails; every other loss shows the regular
                // fail box with the level row.
                if (Logic.Statistics.instance.isWin)
                {
					BattleWindowManager.Instance.ShowMessageBox(new BattleSuccessUIContext(), null);
				}
                else if(!Logic.Common.IsPassPhase(this.level.Phase)&&!Logic.Ad.instance.CheckReliveRewardVideoAD())
				{
					BattleWindowManager.Instance.ShowMessageBox(new BattleFailPhaseProgressUIContext(), this.level.Id);
                }
                else
                {
					BattleWindowManager.Instance.ShowMessageBox(new BattleFailUIContext(), level);
				}
				break;
            case BattleState.Battle_WaitRelive:
                // While waiting to revive, an unpassed phase with relives left shows the
                // phase-progress box; otherwise the fail box is shown.
                if (!Logic.Common.IsPassPhase(this.level.Phase)&&Logic.Statistics.instance.ReliveCount>0)
                {
					BattleWindowManager.Instance.ShowMessageBox(new BattleFailPhaseProgressUIContext(), this.level.Id);
				}
                else
                {
					BattleWindowManager.Instance.ShowMessageBox(new BattleFailUIContext(), level);
				}
				break;
			default:

				break;
        }
       
    }

	IEnumerator PlaySound(string soundAsset, float time = 0)
    {
		// Realtime delay, so sounds still play on schedule while the game is paused.
		yield return new WaitForSecondsRealtime(time);
		GameSoundManager.Instance.PlayUISound(soundAsset, false);
	}
    /// <summary>
    /// 战斗中的技能失效，在这里播放动画，然后执行统计和数据减少
    /// </summary>
    private void OnBattleItemInvalid(object sender, GameEventArgs e)
	{
		BattleItemInvalidEvent ne = (BattleItemInvalidEvent)e;
		int count = ne.Count;
		int id=ne.ItemID;
		DRItems tmItem = GameEntry.DataTable.GetDataTable<DRItems>().GetDataRow(id);
		// The tutorial notice fires for every invalid item, but the statistics entry and the item
		// count reduction happen only when the effect animation is set and its prefab exists.
		GameEntry.Event.Fire(this, new TutorialEventArgs(TutorialOperation.ITEMINVALID, null));//触发技能无效操作
        if(tmItem.EffectAnimation!="0")
        {
			string assetName = string.Format("Item_{0}", tmItem.EffectAnimation);
			if (!GameBattleResource.BattleResource.HasAsset(assetName))
			{
				return;
			}

			// The shield-break sound is delayed 0.4 s, relative to the break effect's start.
			if(id==(int)ItemType.Shield)
            {
				StartCoroutine(PlaySound("Effect_Battle_Item_ShieldBroke", 0.4f));
            }

			statistics.AddInvalidItem(tmItem.Id);
			ShowItemEffectInvalid(tmItem, assetName, () =>
			{
				// The item count is reduced in the effect's callback, so it happens only when the
				// effect reports back.
				Logic.Items.UsePermanentItem(tmItem.Id, count);
			});
		}


	}
	private void ShowItemEffectInvalid(DRItems item, string animationName, LevelItemEffect.Callback callback)
	{
		GameObject itemEffect = GameObject.Instantiate((GameObject)GameBattleResource.BattleResource.GetAsset(animationName));

		LevelItemEffect effect = itemEffect.GetComponent<LevelItemEffect>();

		effect.SetItemInfo(item.Id, callback);

		itemEffect.transform.SetParent(itemEffectNode.transform);
		itemEffect.transform.localPosition = Vector3.zero;
	}

	private void SetBuyItemInfo(int id)
	{

		DRItems drItem = GameEntry.DataTable.GetDataTable<DRItems>().GetDataRow(id);
		buyItemObj.SetActive(true);
		// Shows the bought item's icon and buy quantity at the panel's local origin, ready to fly
		// to its slot.
		buyItemObj.transform.localPosition = Vector3.zero;
		buyItemImage.sprite = GameAtalasResource.Instance.GetSprite("LoginItem",drItem.IconInBuy);
		buyItemNumText.text = drItem.BuyNum.ToString();
	}

	private void RefreshFixedItemGroup()
    {
        if (mFixedItemGroup != null)
        {
			mFixedItemGroup.Refresh();
		}
		
    }

	public void OnBuyItemAnimationComplete()
	{
		EnterMaskHandler();
		// Moves the bought item to targeVect over 0.5 s with SetUpdate(true), so it also runs
		// while paused; the mask blocks input until the move ends, then the slots refresh and the
		// buy-close tutorial step fires.
		DOTween.To(() => buyItemObj.transform.position, y => buyItemObj.transform.position = y, targeVect, 0.5f).SetUpdate(true).OnComplete(()=> {
			RefreshFixedItemGroup();
			buyItemObj.SetActive(false);
			QuitMaskHandler();
			GameEntry.Event.Fire(this, new TutorialEventArgs(TutorialOperation.CLOSEBUYITEM, null));//触发购买道具操作		
		});
		
	}
	/// <summary>
	/// Target for the buy animation; OnBuyItemSuccess must set it before OnBuyItemAnimationComplete
	/// runs. If no slot matches, the previous value is kept, starting from zero.
	/// </summary>
	Vector3 targeVect = Vector3.zero;
	
	private void OnBuyItemSuccess(object sender, GameEventArgs e)
	{
		BuyItemSuccessEvent ne = (BuyItemSuccessEvent)e;
		SetBuyItemInfo(ne.itemId);
		DoRestartById("Panel_Item");

		// Picks the slot that holds the bought item; slots with no item are skipped, and if
		// several match, the last one wins.
		for (int i = 0; i < mFixedItemGroup.FixedItems.Count; i++)
        {
			FixedItem tmFixedItem = mFixedItemGroup.FixedItems[i];
			if (tmFixedItem.items != null)
            {
				if(tmFixedItem.items.Id==ne.itemId)
                {
					targeVect = tmFixedItem.gameObject.transform.position;
				}
            }
        }
			

	}

	private void OnUpdateUIEvent(object sender, GameEventArgs e)
	{
		if (mFixedItemGroup != null)
		{
			mFixedItemGroup.Refresh();
		}
	}

	private void OnBattleUIFeedback(object sender, GameEventArgs e)
	{
		BattleUIFeedbackArgs ne = (BattleUIFeedbackArgs)e;
		tmScoreTips.text = LocalizationManager.GetTranslation(ne.Text);
		// Applies a vertical gradient from the event's top and bottom colours, then restarts the
		// "Text_Feedback" tween so repeated feedback replays it.
		var gradient = tmScoreTips.colorGradient;
		gradient.topLeft = ne.TopColor;
		gradient.topRight = ne.TopColor;
		gradient.bottomLeft = ne.BottomColor;
		gradient.bottomRight = ne.BottomColor;
		tmScoreTips.colorGradient = gradient;
		tmScoreTips.fontSize = ne.FontSize;
		tmScoreDoTweenAnimation.DORestartById("Text_Feedback");
	}


	private void OnTutorialEvent(object sender, GameEventArgs e)
	{
		TutorialCreateEventArgs args = e as TutorialCreateEventArgs;
		if(args==null)
        {
			return;
        }
		TutorialInfo info = args.Info;

		// Mask steps find their node by a path under this form; hiding a mask notifies its
		// UITutorial script, fires HIDEMASK and returns before the entry animation.
		if (info.type == TutorialType.UIMASK || info.type == TutorialType.UIFULLMASK)//创建一个引导点
		{
			
			int show =info.GetIntParam("show");//1 显示  ，2 隐藏
			int type=info.GetIntParam("type");//1 固定显示在UI上，2跟随节点，3鼠标手势
			string node = info.GetStringParam("node");
			var tmShowNode = transform.Find(node).gameObject;
            

            var script = tmShowNode.GetComponent<UITutorial>();

            if (script != null)
            {
				script.Info = info;
			}
            if (show==1)
            {
				tmShowNode.SetActive(true);
			}
            else
            {
				tmShowNode.SetActive(false);
				if (script != null)
				{
					script.OnMaskRectHide();
				}
				GameEntry.Event.Fire(this, new TutorialEventArgs(TutorialOperation.HIDEMASK, null));
				return;
			}


			// Type 1 uses only the stored text position, type 2 follows a UI node's rect, and type
			// 3 converts world coordinates to screen space with the main camera.
			if (type==1)//固定的
            {

				//文字
				ShowTutorialText(info, UITutorialTextPos);
               

				
            }else if(type==2)//跟随节点
            {
				string targetNode = info.GetStringParam("targetNode");
				var tmTargetNode = transform.Find(targetNode).gameObject;//目标节点
				var tmRect = tmTargetNode.GetComponent<RectTransform>();
				script.OnMaskRectShow(tmRect);

				UpdateTutorial(info, tmRect.position);
            }
            else if(type==3)//世界坐标
            {
				float worldX = info.GetFloatParam("worldx");
				float worldY = info.GetFloatParam("worldy");
				Vector2 rtPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, new Vector2(worldX, worldY));
				script.OnMaskRectShow(rtPosition);
				UpdateTutorial(info, rtPosition);

			}

		}
		else if(info.type == TutorialType.SHOWBUYITEM)
        {
			DRItems item = Logic.Items.GetDrItems(info.GetIntParam("itemID"));
			BattleWindowManager.Instance.ShowMessageBox(new TutorialItemBuyUIContext(),item);
		}
        else
        {
			ShowTutorialText(info, UITutorialTextPos);
		}
        // Every tutorial step that was not a hide request ends by playing the entry animation.
        DoPlay("TutorialAnimation");//出现动画

		

	}

    private void OnTutorialTextEvent(object sender, GameEventArgs e)
    {
		TutorialTextEventArgs args = e as TutorialTextEventArgs;
		if (args == null)
		{
			return;
		}

		// Only hide requests act here; show requests leave the text untouched.
		if (args.IsShow())
		{
			return;
		}
		else
		{
			UITutorialText.SetActive(false);
		}
	}

    private void ShowTutorialText(TutorialInfo Info,Vector2 tPosition)
    {
		//文字
		if (!Info.HasParam("text"))
			return;

		UITutorialText.SetActive(true);
		var uiTutorialText = UITutorialText.GetComponentInChildren<TextMeshProUGUI>();
		uiTutorialText.text = LocalizationManager.GetTranslation(Info.GetStringParam("text"));
		uiTutorialText.alignment = TextAlignmentOptions.Center;
		if (Info.HasParam("textOffsetX") && Info.HasParam("textOffsetY"))
		{
			// Offsets are scaled by ratio, and X is always anchored to the stored text X.
			uiTutorialText.transform.position = new Vector2(UITutorialTextPos.x, tPosition.y) + new Vector2(Info.GetFloatParam("textOffsetX") * ratio, Info.GetFloatParam("textOffsetY") * ratio);
		}
		else
		{
			uiTutorialText.transform.position = new Vector2(UITutorialTextPos.x, tPosition.y);
		}
	}

	private void UpdateTutorial(TutorialInfo info, Vector2 rtPosition)
	{
		//判断是否显示手
		if (info.HasParam("showHands") && info.GetBoolParam("showHands"))
		{
			//手
			UITutorialImage.SetActive(true);
			if (info.HasParam("handsRotation"))
			{
				UITutorialImage.transform.localRotation = Quaternion.AngleAxis(info.GetFloatParam("handsRotation"), Vector3.forward);
			}
			else
			{
				UITutorialImage.transform.localRotation = Quaternion.AngleAxis(0, Vector3.forward);
			}

			if (info.HasParam("handsOffsetX") && info.HasParam("handsOffsetY"))
			{
				Vector2 HandsOffset = new Vector2(info.GetFloatParam("handsOffsetX") * ratio, info.GetFloatParam("handsOffsetY") * ratio);
				UITutorialImage.transform.position = rtPosition + HandsOffset;
			}
			else
			{
				UITutorialImage.transform.position = rtPosition;
			}
		}
		else
		{
			UITutorialImage.SetActive(false);
		}
		//文字
		ShowTutorialTextNode(info,rtPosition);

	}

	

	private void ShowTutorialTextNode(TutorialInfo info, Vector2 rtPosition)
	{
		if (!info.HasParam("text"))
			return;
		UITutorialText.SetActive(true);
		var uiTutorialText = UITutorialText.GetComponentInChildren<TextMeshProUGUI>();
		uiTutorialText.text = LocalizationManager.GetTranslation(info.GetStringParam("text"));
		uiTutorialText.alignment = TextAlignmentOptions.Center;
		//文字偏移
		if (info.HasParam("textOffsetX") && info.HasParam("textOffsetY"))
		{
			// The Y offset is flipped when the target is above the stored text position, which
			// keeps the text between the two; with offset 100, ratio 1.5 and the target above, the
			// text goes 150 below the target.
			float tmFontCorrection = info.GetFloatParam("textOffsetY")*ratio;

			if (rtPosition.y> UITutorialTextPos.y)
			{
				tmFontCorrection *= -1;
			}

			uiTutorialText.transform.position = new Vector2(UITutorialTextPos.x, rtPosition.y) + new Vector2(info.GetFloatParam("textOffsetX") * ratio, tmFontCorrection);
		}
		else
		{
			uiTutorialText.transform.position = new Vector2(UITutorialTextPos.x, rtPosition.y);
		}
	}

	//引导结束
	private void TutorialDoneEvent(object sender, GameEventArgs e)
    {
		ResetTutorial();
	}
	private void ResetTutorial()
    {
		UITutorialMask.SetActive(false);
		UITutorialFullMask.SetActive(false);
		UITutorialFullImage.SetActive(false);
		UITutorialBlackImage.SetActive(false);
		UITutorialText.SetActive(false);
		// Records the text's current position as its base, so calls after a tutorial has moved the
		// text use that moved position.
		UITutorialTextPos = UITutorialText.transform.position;
		UITutorialNode1.SetActive(false);
}
	 private void OnItemEnableEvent(object sender, GameEventArgs e)
    {
		ItemEnableStatusEventArgs ne = (ItemEnableStatusEventArgs)e;
		// Passes the enable flag for one item id to the fixed slots.
		mFixedItemGroup.SetItemEnable(ne.ItemID, ne.Enable);
	}
}
