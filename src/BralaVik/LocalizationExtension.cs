/*
 * Lets callers load a localization dictionary by name alone: a null or empty name logs a warning
 * and loads nothing, and any other name is resolved through Utility.Asset.GetDictionaryAsset
 * before loading.
 */
using UnityGameFramework.Runtime;
using GameFramework;

namespace BralaVik
{
    public static class LocalizationExtension
    {
        public static void LoadDictionary(this LocalizationComponent localizationComponent, string dictionaryName,
            object userData = null)
        {
            if (string.IsNullOrEmpty(dictionaryName))
            {
                Log.Warning("Dictionary name is invalid.");
                return;
            }

            localizationComponent.LoadDictionary(dictionaryName, Utility.Asset.GetDictionaryAsset(dictionaryName),
                userData);
        }
    }
}
