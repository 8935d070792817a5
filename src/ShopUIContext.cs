/*
 * Describes the shop screen, opened with the plain UI form format.
 */
using SlashUIFramework;
using UnityEngine;

public class ShopUIContext : UIContext
{
	public ShopUIContext() : base(BralaVik.UINameConst.ShopUI, UIFormat.UI_Form)
	{
			
	}
}
