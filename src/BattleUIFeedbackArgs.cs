/*
 * Carries a message for the battle UI, along with top and bottom colours and a font size; all four
 * are public fields that the constructor fills.
 */
using GameFramework.Event;
using UnityEngine;

public class BattleUIFeedbackArgs:GameEventArgs
{
    public string Text;
    public Color TopColor;
    public Color BottomColor;
    public int FontSize;
    public BattleUIFeedbackArgs(string text, Color topColor, Color bottomColor, int fontSize)
    {
        Text = text;
        TopColor = topColor;
        BottomColor = bottomColor;
        FontSize = fontSize;
    }

    public override void Clear()
    {
        
    }

    public override int Id
    {
        get { return EventId; }
    }

    public static readonly int EventId = typeof(BattleUIFeedbackArgs).GetHashCode();
}
