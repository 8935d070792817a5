/*
 * Describes the tip message form: TipMessageUI asset, UI_Message format.
 */
using SlashUIFramework;

namespace BralaVik{
    public class TipUIContext : UIContext
    {
        public TipUIContext() : base(UINameConst.TipMessageUI, UIFormat.UI_Message)
        {
        }
    }
}
