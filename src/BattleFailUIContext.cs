/*
 * Passes the BattleFailUI name and Battle_Message format to the base UIContext constructor.
 */
using BralaVik;
using SlashUIFramework;



public class BattleFailUIContext : UIContext
{
    public BattleFailUIContext() : base(UINameConst.BattleFailUI, UIFormat.Battle_Message)
    {
    }
}
