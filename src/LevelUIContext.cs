/*
 * Context that opens the level list UI as a standard UI form.
 */
using BralaVik;
using SlashUIFramework;
using UnityEngine;

public class LevelUIContext : UIContext
{
    public LevelUIContext() : base(UINameConst.LevelUI, UIFormat.UI_Form)
    {

    }
}
