/*
 * Victory screen: opening it plays the "start" tweens and the success sound, closing rewinds them
 * so a reopen starts fresh, and ShowBattleOver closes it as a BattleWindowManager message box.
 */
using UnityEngine;
using GameFramework;
using UnityGameFramework.Runtime;
using Game.GameFramework.Extensions.UI;
using SlashUIFramework;

public class WinUIForm : UGuiFormLogic
{
	public WinUIForm ()
	{

	}

	protected internal override void OnOpen (object userData)
	{
		base.OnOpen (userData);
        this.DoPlay("start");
        BralaVik.GameSoundManager.Instance.PlayUISound("Effect_UI_Success", false);
	}

    public void ShowBattleOver()
    {
        BattleWindowManager.Instance.CloseMessageBox(this);
    }


    protected internal override void OnClose (object userData)
	{
		base.OnClose (userData);
        RewindAnimation();
	}
}
