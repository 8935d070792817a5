/*
 * A gold shop opened during battle, built on BaseShopUIForm, with a context class that names the
 * window. While open it hides the shared resource bar and shows gold in its own text, updating it
 * on each resource-bar refresh event. Closing shows the bar again and fires GameReliveUIEventArgs,
 * which the revive form uses to resume its countdown.
 */
using Game.GameFramework.Extensions.UI;
using GameFramework.Event;
using BralaVik;
using SlashUIFramework;
using UnityEngine;
using TMPro;

public class BattleShopUIContext : UIContext
{
	public BattleShopUIContext() : base(UINameConst.BattleShopUI, UIFormat.Battle_Message)
    {
	}
}

public class BattleShopUIForm : BaseShopUIForm
{
	[SerializeField]
	private TextMeshProUGUI mGoldText;

	public BattleShopUIForm()
	{

	}

    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);
    }
    protected internal override void OnOpen(object userData)
	{
		base.OnOpen(userData);
		GameEntry.Event.Subscribe(ResourceBarRefreshEventArgs.EventId, OnRefreshGold);
		ResourceBarManager.Instance.CloseResourceBar();
		mGoldText.text = BralaVik.Logic.Common.Gold.ToString();
	}


	private void OnRefreshGold(object sender, GameEventArgs e)
	{
		if (mGoldText != null)
		{
			mGoldText.text = BralaVik.Logic.Common.Gold.ToString();
		}
	}

	protected internal override void OnClose(object userData)
	{
		base.OnClose(userData);
		// Pairs with the subscription in OnOpen, so no refresh reaches the form after it closes.
		GameEntry.Event.Unsubscribe(ResourceBarRefreshEventArgs.EventId, OnRefreshGold);

	}
	public void OnCloseButtonClick()
	{
		BattleWindowManager.Instance.CloseMessageBox(this);
		// 界面资源显示
		ResourceBarManager.Instance.ShowResourceBar(new ResourceBarData(null, ResourceBarBackEnum.None,true));
		GameEntry.Event.Fire(this, new GameReliveUIEventArgs());
	}


}
