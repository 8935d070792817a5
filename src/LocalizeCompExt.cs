/*
 * Sets named parameters on localized UI text and changes terms: Start finds or adds a
 * LocalizationParamsManager on this GameObject, and SetParam stores a value there, then makes the
 * text's Localize component translate again.
 */
using UnityGameFramework.Runtime;
using GameFramework;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class LocalizeCompExt : GameFrameworkComponent
{
    private LocalizationParamsManager localizationParamsManager;

    public LocalizeCompExt()
    {

    }

    /// <summary>
    /// SetParam needs this to have run: before Start the manager is null, and a non-empty param
    /// throws NullReferenceException.
    /// </summary>
    private void Start()
    {
        localizationParamsManager = GetComponent<LocalizationParamsManager>();
        if (localizationParamsManager == null)
        {
            localizationParamsManager = gameObject.AddComponent<LocalizationParamsManager>();
        }
    }

    /// <summary>
    /// A null or empty param skips the store but still refreshes the text; a text without Localize
    /// logs an error and changes nothing.
    /// </summary>
    public void SetParam(Text _text, string param, string paramVal)
    {
        Localize lc = _text.GetComponent<Localize>();
        if (lc)
        {
            string text = LocalizationManager.GetTranslation(lc.Term, false, 0, true, false, null);
            if (!string.IsNullOrEmpty(param))
            {
                localizationParamsManager.SetParameterValue(param, paramVal, true);
            }
            lc.OnLocalize(true);
            return;
        }
        Log.Error("{0} Not Found I2Localize Compnent,Please Add!", _text.name);
    }
    /// <summary>
    /// Same steps as the Text overload, for TextMeshPro text.
    /// </summary>
    public void SetParam(TextMeshProUGUI _text, string param, string paramVal)
    {
        Localize lc = _text.GetComponent<Localize>();
        if (lc)
        {
            string text = LocalizationManager.GetTranslation(lc.Term, false, 0, true, false, null);
            if (!string.IsNullOrEmpty(param))
            {
                localizationParamsManager.SetParameterValue(param, paramVal, true);
            }
            lc.OnLocalize(true);
            return;
        }
        Log.Error("{0} Not Found I2Localize Compnent,Please Add!", _text.name);
    }

    /// <summary>
    /// Does nothing when the GameObject has no Localize component.
    /// </summary>
    public void SetLocalizeTerm(UnityEngine.GameObject go, string term)
    {
        Localize lc = go.GetComponent<Localize>();
        if (lc != null)
        {
            lc.Term = term;
        }
    }

}
