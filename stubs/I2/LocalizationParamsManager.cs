// Stand-in for I2 Localization's LocalizationParamsManager: named values for the `{[NAME]}`
// parameters of translations. One on the text's own GameObject is asked first, then every enabled
// manager in the scene (the game keeps one global manager, see LocalizeCompExt). Setting a value
// re-localizes nothing by itself: the caller re-localizes its text (Localize.OnLocalize).
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public class LocalizationParamsManager : MonoBehaviour
    {
        static readonly List<LocalizationParamsManager> s_Enabled = new List<LocalizationParamsManager>();

        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        void OnEnable()
        {
            s_Enabled.Add(this);
        }

        void OnDisable()
        {
            s_Enabled.Remove(this);
        }

        public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
        {
            values[ParamName] = ParamValue;
        }

        internal static string Apply(string text, GameObject root)
        {
            int open = text.IndexOf("{[");
            while (open >= 0)
            {
                int close = text.IndexOf("]}", open);
                if (close < 0)
                    break;
                string name = text.Substring(open + 2, close - open - 2);
                string value = Find(name, root);
                if (value != null)
                    text = text.Substring(0, open) + value + text.Substring(close + 2);
                open = text.IndexOf("{[", open + (value != null ? value.Length : 2));
            }
            return text;
        }

        static string Find(string name, GameObject root)
        {
            string value;
            var local = root != null ? root.GetComponent<LocalizationParamsManager>() : null;
            if (local != null && local.values.TryGetValue(name, out value))
                return value;
            for (int i = s_Enabled.Count - 1; i >= 0; i--)
            {
                if (s_Enabled[i].values.TryGetValue(name, out value))
                    return value;
            }
            return null;
        }
    }
}
