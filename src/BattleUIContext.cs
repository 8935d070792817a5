/*
 * Binds the battle UI name constant to the battle form UI format.
 */
using UnityEngine;
using SlashUIFramework;
using static BralaVik.Logic;

public  class BattleUIContext : UIContext
{
    public BattleUIContext() : base(BralaVik.UINameConst.BattleUI, UIContext.UIFormat.Battle_Form)
    {
    }
}
