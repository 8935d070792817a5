// Stand-in for I2 Localization's Localize component: writes its term's translation, with `{[NAME]}`
// parameters filled in, into the Text or TextMeshProUGUI on its GameObject, when enabled, at once
// when the term is set, and on every enabled one when the language changes (LocalizeAll). A term
// with no translation leaves the text as it is.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        static readonly List<Localize> s_Enabled = new List<Localize>();

        [SerializeField]
        private string mTerm = "";

        public string Term
        {
            get { return mTerm; }
            set { SetTerm(value); }
        }

        void OnEnable()
        {
            s_Enabled.Add(this);
            OnLocalize();
        }

        void OnDisable()
        {
            s_Enabled.Remove(this);
        }

        internal static void LocalizeAll()
        {
            foreach (Localize localize in s_Enabled.ToArray())
                localize.OnLocalize();
        }

        public void SetTerm(string primary)
        {
            mTerm = primary;
            OnLocalize(true);
        }

        public bool OnLocalize(bool Force = false)
        {
            string text = LocalizationManager.GetTranslation(mTerm, true, 0, true, true, gameObject);
            if (text == null)
                return false;
            var uiText = GetComponent<UnityEngine.UI.Text>();
            if (uiText != null)
                uiText.text = text;
            var tmpText = GetComponent<TMPro.TextMeshProUGUI>();
            if (tmpText != null)
                tmpText.text = text;
            return true;
        }
    }
}
