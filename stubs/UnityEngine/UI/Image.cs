// Stand-in for UnityEngine.UI's Image and Text: they keep what is set (sprite, fill amount, text, font).
using System;

namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get; set; }
    }

    // A plain estimate of text extents (no font metrics exist): half an em a character.
    internal static class TextSize
    {
        internal static float Width(string text, float fontSize)
        {
            int longest = 0;
            foreach (var line in (text ?? "").Split('\n')) longest = Math.Max(longest, line.Length);
            return longest * fontSize * 0.5f;
        }
    }
}
