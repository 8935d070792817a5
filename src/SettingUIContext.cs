/*
 * Describes the settings screen, opened with the plain UI form format.
 */
using SlashUIFramework;
using UnityEngine;

public class SettingUIContext : UIContext
{
	public SettingUIContext() : base(BralaVik.UINameConst.SettingUI, UIFormat.UI_Form)
	{
			
	}
}
