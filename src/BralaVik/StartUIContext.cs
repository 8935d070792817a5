/*
 * Describes the start screen, opened with the plain UI form format.
 */
using UnityEngine;
using SlashUIFramework;

namespace BralaVik
{
	public class StartUIContext : UIContext
	{
		public StartUIContext() : base(UINameConst.StartUI, UIFormat.UI_Form)
		{
			
		}
	}
}
