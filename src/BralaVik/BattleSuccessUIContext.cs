/*
 * A context naming the battle success window and its battle message format.
 */
using SlashUIFramework;
using UnityEngine;

namespace BralaVik
{
	public class BattleSuccessUIContext:UIContext
	{

		public BattleSuccessUIContext():base(UINameConst.BattleSuccessUI,UIFormat.Battle_Message)
        {

        }
	}
}
