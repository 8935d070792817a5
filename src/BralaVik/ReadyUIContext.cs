/*
 * Describes the ready screen, opened with the battle message format.
 */
using UnityEngine;
using SlashUIFramework;

namespace BralaVik
{
	public class ReadyUIContext : UIContext
	{
		public ReadyUIContext() : base(UINameConst.ReadyUI, UIFormat.Battle_Message)
		{
			
		}
	}
}
