// Stand-in for TextMesh Pro (TMPro): TMP_Text / TextMeshProUGUI keep text, size, alignment and gradient;
// preferredWidth is a plain estimate. TMP_Dropdown keeps options and value.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Center = 514
    }

    [Serializable]
    public struct VertexGradient
    {
        public Color topLeft, topRight, bottomLeft, bottomRight;
        public VertexGradient(Color color) { topLeft = topRight = bottomLeft = bottomRight = color; }
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public float fontSize { get; set; } = 36f;
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public VertexGradient colorGradient { get; set; } = new VertexGradient(Color.white);
        /// <summary>
        /// Half the font size per character of the longest line, unlike TextMesh Pro, which
        /// measures the laid-out glyphs of its font.
        /// </summary>
        public float preferredWidth => TextSize.Width(m_Text, fontSize);
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        [Serializable]
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        int m_Value;
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public List<OptionData> options { get; set; } = new List<OptionData>();
        /// <summary>Clamped to the options; a change raises onValueChanged.</summary>
        public int value
        {
            get => m_Value;
            set { int v = Math.Clamp(value, 0, Math.Max(0, options.Count - 1)); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); }
        }
        public void AddOptions(List<string> list) { foreach (var s in list) options.Add(new OptionData(s)); }
        public void ClearOptions() { options.Clear(); m_Value = 0; }
    }
}
