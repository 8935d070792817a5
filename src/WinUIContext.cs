/*
 * Describes the win screen, opened with the battle message format.
 */
using UnityEngine;
using SlashUIFramework;

public class WinUIContext : UIContext
{
	public WinUIContext() : base(BralaVik.UINameConst.WinUI, UIFormat.Battle_Message)
	{
		
	}
}
