/*
 * A battle loading screen form that adds nothing to its base form: opening it only runs the
 * inherited open logic.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFramework.Event;
using GameFramework.UI;
using Game.GameFramework.Extensions.UI;
using BralaVik;

public class BattleLoadingUIForm : UGuiFormLogic
{
	#region unity function
	public BattleLoadingUIForm()
    {

	}

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
    }
    #endregion;
}
