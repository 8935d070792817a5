// Stand-in for I2 Localization's LocalizationManager (I2.Loc), with the terms read from one plain
// file, Assets/Game/Localization/Terms.txt: its first line that is not a comment names the columns
// (`Term`, then one language a column), then a line a term, `Term<TAB>text<TAB>text...`; `#` and blank
// lines skipped; `\n` in a text is a line break. A missing term translates to null. Setting
// CurrentLanguage re-localizes every enabled Localize and is remembered, as I2 remembers it, in a
// file of the save folder (Application.persistentDataPath): the language at the next start.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace I2.Loc
{
    /// <summary>The one source: the terms file, its languages and each term's texts in their order.</summary>
    public class LanguageSourceData
    {
        internal readonly List<string> languages = new List<string>();
        internal readonly Dictionary<string, string[]> terms = new Dictionary<string, string[]>();
    }

    public static class LocalizationManager
    {
        const string TermsPath = "Assets/Game/Localization/Terms.txt";
        const string LanguageFile = "I2Language";

        public static readonly List<LanguageSourceData> Sources = new List<LanguageSourceData>();

        static string s_Language;

        public static string CurrentLanguage
        {
            get
            {
                if (s_Language == null)
                {
                    string remembered = Path.Combine(Application.persistentDataPath, LanguageFile);
                    s_Language = File.Exists(remembered) ? File.ReadAllText(remembered) : "English";
                    if (!GetAllLanguages().Contains(s_Language))
                        s_Language = "English";
                }
                return s_Language;
            }
            set
            {
                s_Language = value;
                File.WriteAllText(Path.Combine(Application.persistentDataPath, LanguageFile), value);
                Localize.LocalizeAll();
            }
        }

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
                    if (line.Length == 0 || line[0] == '#')
                        continue;
                    string[] columns = line.Replace("\\n", "\n").Split('\t');
                    if (source.languages.Count == 0)
                        source.languages.AddRange(columns[1..]);
                    else
                        source.terms[columns[0]] = columns[1..];
                }
            }
            Sources.Add(source);
        }

        public static List<string> GetAllLanguages(bool SkipDisabled = true)
        {
            if (Sources.Count == 0)
                UpdateSources();
            return new List<string>(Sources[0].languages);
        }

        /// <summary>applyParameters fills `{[NAME]}` from the parameter managers (see Localize).</summary>
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null)
        {
            if (Sources.Count == 0)
                UpdateSources();
            string[] texts;
            int column = Sources[0].languages.IndexOf(CurrentLanguage);
            if (Term == null || column < 0 || !Sources[0].terms.TryGetValue(Term, out texts) || column >= texts.Length)
                return null;
            return applyParameters ? LocalizationParamsManager.Apply(texts[column], localParametersRoot) : texts[column];
        }

        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null)
        {
            return GetTranslation(Term, FixForRTL, maxLineLengthForRTL, ignoreRTLnumbers, applyParameters, localParametersRoot);
        }
    }
}
