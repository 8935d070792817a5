/*
 * Creates the context that opens BattleFailPhaseProgressUI in the Battle_Message UI format.
 */
using BralaVik;
using SlashUIFramework;



public class BattleFailPhaseProgressUIContext : UIContext
{
    public BattleFailPhaseProgressUIContext() : base(UINameConst.BattleFailPhaseProgressUI, UIFormat.Battle_Message)
    {
    }
}
