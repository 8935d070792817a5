// Stand-in for I2 Localization's LocalizationManager (I2.Loc): English only, with the terms read
// from one plain file, Assets/Game/Localization/Terms.txt (a line `Term<TAB>English text`; `#` and
// blank lines skipped; `\n` in the text is a line break). A missing term translates to null.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    /// <summary>The one source: the terms file.</summary>
    public class LanguageSourceData
    {
        internal readonly Dictionary<string, string> terms = new Dictionary<string, string>();
    }

    public static class LocalizationManager
    {
        const string TermsPath = "Assets/Game/Localization/Terms.txt";

        public static readonly List<LanguageSourceData> Sources = new List<LanguageSourceData>();

        public static string CurrentLanguage { get; set; } = "English";

        public static void UpdateSources()
        {
            Sources.Clear();
            var source = new LanguageSourceData();
            TextAsset asset = UnityEditor.AssetDatabase.LoadAssetAtPath<TextAsset>(TermsPath);
            if (asset == null)
                Debug.LogError("I2: no terms file " + TermsPath);
            else
            {
                foreach (string raw in asset.text.Split('\n'))
                {
                    string line = raw.TrimEnd('\r');
                    int tab = line.IndexOf('\t');
                    if (line.Length == 0 || line[0] == '#' || tab <= 0)
                        continue;
                    source.terms[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
                }
            }
            Sources.Add(source);
        }

        public static List<string> GetAllLanguages(bool SkipDisabled = true)
        {
            return new List<string> { "English" };
        }

        /// <summary>applyParameters fills `{[NAME]}` from the parameter managers (see Localize).</summary>
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null)
        {
            if (Sources.Count == 0)
                UpdateSources();
            string text;
            if (Term == null || !Sources[0].terms.TryGetValue(Term, out text))
                return null;
            return applyParameters ? LocalizationParamsManager.Apply(text, localParametersRoot) : text;
        }

        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null)
        {
            return GetTranslation(Term, FixForRTL, maxLineLengthForRTL, ignoreRTLnumbers, applyParameters, localParametersRoot);
        }
    }
}
