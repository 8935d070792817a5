/*
 * A revive offer shown when a battle is lost, with a context class that names the window. Two
 * timers share timeState. The TimeCountDown coroutine counts whole seconds into the text and calls
 * ReliveFail at zero, while OnUpdate drains cdTime into the cooldown image. Both advance only in
 * Timing, so Pause freezes them and None stops them. The player can revive by paying gold or
 * watching a rewarded video, restart, or close, which leads to the fail window. Handlers for shop
 * close, ad results and confirm answers are subscribed on open and removed in OnClose.
 */
using System.Collections;
using TMPro;
using UnityEngine.UI;
using UnityEngine;
using SlashUIFramework;
using Game;
using Game.GameFramework.Extensions.UI;
using GameFramework.Event;
using BralaVik;
using static BralaVik.Logic;
using System;

public class BattleReliveUIContext: UIContext
{
	public BattleReliveUIContext() : base(UINameConst.LifeItemsUI, UIFormat.Battle_Message)
	{
	}
}

public class BattleReliveUIForm : UGuiFormLogic
{
	enum TimeStateEnum
	{
		None,
		Start,
		Timing,
		Pause,
		End
	}

	[SerializeField]
	TextMeshProUGUI mTimeText;
	[SerializeField]
	TextMeshProUGUI mGoldText;
	[SerializeField]
	TextMeshProUGUI mDesText;
	[SerializeField]
	Image mTimeCdImage;
	DRLevels level;

	[SerializeField]
	Button mCoinButton;
	[SerializeField]
	Button mVideoButton;

	//  控制暂停时间流逝
	bool isTimeOut;
	/// <summary>
	/// Blocks a second video request while one is playing. It is cleared when the ad fails or the
	/// form closes.
	/// </summary>
	bool isPlayAd;
	float cdTime;
	/// <summary>
	/// Start makes the next OnUpdate load cdTime and switch to Timing; until then the coroutine
	/// counts nothing.
	/// </summary>
	TimeStateEnum timeState = TimeStateEnum.Start;


	#region unity function
	public BattleReliveUIForm()
	{

	}

    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);
    }
    protected internal override void OnOpen(object userData)
	{
		base.OnOpen(userData);
		DoRestartById("uiform_relive_in");
		var data = (BoxWindowData)userData;
		if (data != null)
		{
			// ReliveFail and the restart buttons need this DRLevels row later.
			level = (DRLevels)data.UserData;
		}
		ResourceBarManager.Instance.ShowResourceBar(new ResourceBarData(null, ResourceBarBackEnum.None,true));

		timeState = TimeStateEnum.Start;
		mGoldText.text = DRParam.GetIntParam(ParamKeyConst.Revive_Coin).ToString();
		var currentPercent = Statistics.instance.GetRemainPrecent();
		var targetPercent = Statistics.instance.LevelStaticData.Percent;
		// The SHAPE parameter is the gap between the target and remaining percent, e.g. a target
		// of 80 and a current of 65 gives "15".
		GameEntry.LocalizeComponent.SetParam(mDesText, "SHAPE", (targetPercent - currentPercent).ToString());

		// When a relive video is available only the video button is shown; otherwise only the coin
		// button is shown.
		if (Ad.instance.CheckReliveRewardVideoAD())
        {
			mCoinButton.gameObject.SetActive(false);
			mVideoButton.gameObject.SetActive(true);
		}
        else
        {
			mCoinButton.gameObject.SetActive(true);
			mVideoButton.gameObject.SetActive(false);
		}

		StartCoroutine(TimeCountDown());
		GameEntry.Event.Subscribe(GameReliveUIEventArgs.EventId, OnReliveTimeContinue);
		GameEntry.Event.Subscribe(AdEventArgs.EventId, OnADEvent);
		GameEntry.Event.Subscribe(Game.GameConfirmEventArgs.EventId, ConfirmMessage);
	}


	IEnumerator TimeCountDown()
    {
		// With Revive_Time at 5, the text shows 5, 4, 3, 2, 1 for one running second each; after
		// the fifth, the loop ends and ReliveFail opens the fail window.
		int time = DRParam.GetIntParam(ParamKeyConst.Revive_Time);
		while (time > 0)
		{
			if (timeState == TimeStateEnum.Timing)
            {
				mTimeText.text = time.ToString();
				if (time <= 0)
				{
					isTimeOut = true;
				}
				time--;
				yield return new WaitForSeconds(1);
			}

			// Outside Timing the loop only waits a frame, so paused time never counts toward the
			// total.
			yield return new WaitForEndOfFrame();
		}
		ReliveFail();
	}

	protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
	{
		base.OnUpdate(elapseSeconds, realElapseSeconds);

		switch (timeState)
		{
			// 开始设定最大倒计时时间
			case TimeStateEnum.Start:
				// Loaded on the first update after opening rather than in OnOpen, and this is what
				// moves the state to Timing.
				cdTime = DRParam.GetFloatParam(ParamKeyConst.Revive_Time);
				timeState = TimeStateEnum.Timing;
				break;
			// 正式倒计时
			case TimeStateEnum.Timing:
				// No case handles Pause or None, so cdTime stays frozen in those states.
				cdTime -= elapseSeconds;
				if (cdTime <= 0)
				{
					cdTime = 0;
				}
				// The fill is remaining time over full time, e.g. 2 of 5 seconds left gives 0.4.
				mTimeCdImage.fillAmount = cdTime / DRParam.GetFloatParam(ParamKeyConst.Revive_Time);
				break;
			// 结束状态，不能倒计时，不能暂停状态
			case TimeStateEnum.End:
				break;
		}
	}

	private void ReliveFail()
    {
		CloseSelf();
		// The fail window gets the same level row. Closing, timing out and confirming the restart
		// prompt all end here.
		BattleWindowManager.Instance.ShowMessageBox(new BattleFailUIContext(), level);
	}


	public void OnCloseButtonClick()
    {
		DoRestartById("uiform_relive_out");
		// Waits 0.3 seconds for the out sequence, then goes to the fail window.
		StartCoroutine(OnOutAnimComplete());
	}
	public void OnBuyButtonClick()
	{
		// Once isTimeOut is set, the buy button does nothing.
		if (isTimeOut)
		{
			return;
		}
		// 检查是否有足够的金钱
		if (IsEnoughCoin())
        {
			PauseTimeDown();
			OnRelive();
        }
        else
        {
			TipWindowManager.Instance.ShowTip(new TipUIContext(), "Tips_NotGoldNoshop");
			return;
		}



	}

	IEnumerator RestartBattle(int id)
    {
		// UIQuit goes out before the out sequence. The refresh event follows 0.3 seconds later,
		// with the row fetched from the DRLevels table by id.
		GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIQuit));
		DoRestartById("uiform_relive_out");
		yield return new WaitForSeconds(0.3f);
		var restartLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(id);
		GameEntry.Event.Fire(this, new GameRefreshBattle(restartLevel));
	}

	public void OnRestartButtonClick()
    {

		// The timer stays paused while a confirm box may be open; ConfirmMessage resumes it on
		// cancel.
		timeState = TimeStateEnum.Pause;
		var id = Level.GetPhaseMinLevel(level.Phase);
		// 如果没有通过，则显示弹窗
		if (!Common.IsPassPhase(level.Phase))
		{
			// If GetPhaseMinLevel returns 10 and the current id is 12, an unpassed phase asks for
			// confirmation first; at id 10 it restarts level 10 at once. A passed phase always
			// restarts the current level.
			if (id < level.Id)
            {
				BattleWindowManager.Instance.ShowMessageBox(new GameConfirmUIContext(), new ConfirmParam(string.Empty, string.Empty));
			}
            else
            {
				StartCoroutine(RestartBattle(id));
			}

		}
		else
		{
			StartCoroutine(RestartBattle(level.Id));
		}

	}

	private bool IsEnoughCoin()
	{
		// The price is negated so UpdateGold subtracts it: Revive_Coin 100 sends -100. A true
		// result means the gold was taken, and the relive is counted.
		var price = DRParam.GetIntParam(ParamKeyConst.Revive_Coin) * -1;
		if (Common.UpdateGold(price) == true)
		{
			Statistics.instance.ReliveCount++;
			return true;
		}
		else
			return false;
	}

	/// <summary>
	/// 看广告复活
	/// </summary>
	public void OnVideoButtonClick()
	{
		if (isPlayAd)
			return;
		if (!GameEntry.Sdk.IsRewardVideoReady())
		{
			TipWindowManager.Instance.ShowTip(new TipUIContext(), "Tips_VideoUnready");
			return;
		}
		isPlayAd = true;
		// Paused before the ad so the offer cannot run out while the video plays.
		PauseTimeDown();
		GameEntry.Sdk.ShowRewardAD();
	}


	private void OnADEvent(object sender, GameEventArgs e)
	{
        var args = (AdEventArgs)e;
		// Only results of type Game_BuyItem are handled; other ad results pass through untouched.
		if (args.type != Ad.AD_Type.Game_BuyItem)
        {
			return;
        }
        if (!args.isSuccess)
        {
			// On failure the video can be requested again and the countdown resumes.
			isPlayAd = false;
			ContinueTimeDown();
			TipWindowManager.Instance.ShowTip(new TipUIContext(), "Tips_VideoUnready");
			return;
		}
        else
        {
			Statistics.instance.ReliveCount++;
			Statistics.instance.VideoReliveCount++;
			OnRelive();
		}
	}
	#endregion


	#region private function
	/// <summary>
	/// Fired when the battle shop closes, so the countdown picks up where it stopped.
	/// </summary>
	private void OnReliveTimeContinue(object sender, GameEventArgs e)
    {
		// 表示可以再次倒计时
		timeState = TimeStateEnum.Timing;

	}

	private void ContinueTimeDown()
	{
		// 表示可以再次倒计时
		timeState = TimeStateEnum.Timing;

	}
	private void PauseTimeDown()
	{
		// 暂停倒计时
		timeState = TimeStateEnum.Pause;
	}

	private bool IsPause()
    {
		return timeState == TimeStateEnum.Pause;
    }

	/// <summary>
	/// 界面关闭动画完毕的事件
	/// </summary>
	IEnumerator OnOutAnimComplete()
	{
		
		//等待动画播放完毕
		yield return new WaitForSeconds(0.3f);
		ReliveFail();
	}


	/// <summary>
	/// 界面的关闭
	/// </summary>
	void CloseSelf()
    {
		// None stops both timers, and the flags are cleared before the window manager closes the
		// form.
		timeState = TimeStateEnum.None;
		isTimeOut = false;
		isPlayAd = false;
		BattleWindowManager.Instance.CloseMessageBox(this);
	}

	protected internal override void OnClose(object userData)
	{
		base.OnClose(userData);
		ResourceBarManager.Instance.CloseResourceBar();
		GameEntry.Event.Unsubscribe(AdEventArgs.EventId, OnADEvent);
		GameEntry.Event.Unsubscribe(GameReliveUIEventArgs.EventId, OnReliveTimeContinue);
		GameEntry.Event.Unsubscribe(Game.GameConfirmEventArgs.EventId, ConfirmMessage);
		RewindAnimation();
	}

	public void OnRelive()
    {
		GameEntry.Sdk.SendEvent("video", "level", Statistics.instance.LevelData.id, "from", "relive");
		CloseSelf();
		GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIRelive));
	}


	/// <summary>
	/// 弹窗的回调
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void ConfirmMessage(object sender, GameEventArgs e)
	{
		var args = e as Game.GameConfirmEventArgs;
		if (args.IsOk)
		{
			// 复活失败
			ReliveFail();
		}
		else
		{
			// 关闭弹窗
			timeState = TimeStateEnum.Timing;
		}
	}
	#endregion


}
