/*
 * A pause menu shown over a battle, with a context class that names the window. Opening it pauses
 * the game through a UIPause event and shows the passed or unpassed panel for the level's phase.
 * Each button records a ClickTypeEnum and plays the "out" sequence. OnOutAnimComplete then fires
 * UIResume, closes the window and acts on the recorded choice: the load screen, a battle refresh
 * or nothing. Leaving an unpassed level may first raise a confirm box, whose answer arrives
 * through ConfirmMessage while the form is subscribed between OnOpen and OnClose.
 */
using Game.GameFramework.Extensions.UI;
using GameFramework.Event;
using BralaVik;
using static BralaVik.Logic;
using SlashUIFramework;
using System;
using System.Collections;
using UnityEngine;

public class BattlePauseUIContext : UIContext
{
	public BattlePauseUIContext() : base(UINameConst.BattlePauseUI, UIFormat.Battle_Message)
	{
	}
}

public class BattlePauseUIForm : UGuiFormLogic
{
	/// <summary>
	/// 区分继续和退出
	/// </summary>
	enum ClickTypeEnum
	{
		Quit,
		Restart,
		Resume
	}

	[SerializeField]
	private GameObject mPausePanel;


	[SerializeField]
	private GameObject passPanel;
	[SerializeField]
	private GameObject unpassPanel;

	/// <summary>
	/// Set before PlayOutAnimation and read in OnOutAnimComplete, so every path that plays the out
	/// sequence must assign it first.
	/// </summary>
	ClickTypeEnum clickEnum;

	DRLevels level;
	#region unity function
	public BattlePauseUIForm()
	{

	}

    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);

    }
    protected internal override void OnOpen(object userData)
	{
		base.OnOpen(userData);
		// userData must be a BoxWindowData whose UserData holds the DRLevels row. SetPassState,
		// restart and exit all read that row.
		var data = (BoxWindowData)userData;
		level = data.UserData as DRLevels;

		DoRestartById("in");
		this.UnloadPreviewUIForm();
		GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIPause));
		GameEntry.Event.Subscribe(Game.GameConfirmEventArgs.EventId, ConfirmMessage);

		SetPassState();
	}


	private void SetPausePanelActive(bool active)
	{
		mPausePanel.SetActive(active);
	}

	private void SetPassState()
    {
		var isPass = Common.IsPassPhase(level.Phase);
		passPanel.SetActive(isPass);
		unpassPanel.SetActive(!isPass);
	}

	protected internal override void OnClose(object userData)
	{
		base.OnClose(userData);
		// Restores the panel hidden by OnExitLevelButtonClick, so the next open starts with it
		// visible.
		SetPausePanelActive(true);
		GameEntry.Event.Unsubscribe(Game.GameConfirmEventArgs.EventId, ConfirmMessage);
	}

	public void OnResumeButtonClick()
	{
		ResumeBattle();
	}
	public void OnRestartButtonClick()
	{
		clickEnum = ClickTypeEnum.Restart;
		// Restart and quit send UIQuit before the out sequence; resume does not.
		CleanUp();
		PlayOutAnimation();
	}
	public void OnChooseLevelButtonClick()
	{
		QuitBattle();
	}
	/// <summary>
	/// 退出战斗状态
	/// </summary>
	public void OnExitLevelButtonClick()
	{

		// 显示弹窗提示
		// 添加判断，如果没有通过相应的阶段，提示信息
		var levelIndex = Level.GetlevelIndex(level.Id);
		// The index is shifted by one before it is matched as text against the Unpass_Attention
		// values, so an index of 4 is looked up as "5".
		levelIndex++;
		if (!Common.IsPassPhase(level.Phase) && DRParam.ContainsVal("Unpass_Attention", levelIndex.ToString()))
		{
			// Hidden while the confirm box is up. ConfirmMessage shows it again on cancel, or
			// closes the form on OK.
			SetPausePanelActive(false);
			BattleWindowManager.Instance.ShowMessageBox(new GameConfirmUIContext(), new ConfirmParam(string.Empty,"Attention_Pause_QuitStage"));
		}
		else
		{
			QuitBattle();
		}
	}

	/// <summary>
	/// 继续界面
	/// </summary>
	private void ResumeBattle()
	{
		clickEnum = ClickTypeEnum.Resume;
		PlayOutAnimation();
	}
	private void QuitBattle()
	{
		clickEnum = ClickTypeEnum.Quit;
		CleanUp();
		PlayOutAnimation();
	}


	private void PlayOutAnimation()
	{
		DoRestartById("out");
    }

	public void OnOutAnimComplete()
    {
		// UIResume is fired for every choice, quit and restart included, before the window closes.
		GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIResume));
		BattleWindowManager.Instance.CloseMessageBox(this);
		switch (clickEnum)
		{
			case ClickTypeEnum.Quit:
				OnLeaveBattle();
				break;
			case ClickTypeEnum.Restart:
				// Restart reloads the same level row that opened the pause menu.
				GameEntry.Event.Fire(this, new GameRefreshBattle(level));
				break;
			case ClickTypeEnum.Resume:
				break;
		}
	}

	private void CloseSelf()
    {
		BattleWindowManager.Instance.CloseMessageBox(this);
	}

	/// <summary>
	/// 弹窗的回调
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void ConfirmMessage(object sender, GameEventArgs e)
    {
		var args = e as Game.GameConfirmEventArgs;
		// OK closes the pause menu and opens the phase-progress fail window for this level id.
		if (args.IsOk)
		{
			// 关闭弹窗
			CloseSelf();
			// 跳转到战斗界面
			BattleWindowManager.Instance.ShowMessageBox(new BattleFailPhaseProgressUIContext(), level.Id);
		}
		else
		{
			SetPausePanelActive(true);
		}
	}
		

	IEnumerator WaitOutAnimComplete(Action p)
	{
		//等待动画播放完毕
		yield return new WaitForSeconds(0.3f);
		p?.Invoke();
	}


	private void OnLeaveBattle()
	{
		GameEntry.Sdk.SendEvent("level_end", "level", level.Id.ToString(), "to", "pause-close");
		GameEntry.Event.Fire(this, new GameChangeToLoad(level));
	}

	private void CleanUp()
	{
		GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIQuit));
	}
	#endregion;
}
