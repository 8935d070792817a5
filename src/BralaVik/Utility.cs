/*
 * Builds project asset paths from short names and keeps player progress in an encrypted Easy Save
 * 3 file. The asset helpers only format strings, and two of them insert the current localization
 * language. SaveData is a single shared instance created on first use, and every write is flushed
 * to storage at once.
 */
using UnityEngine;

namespace BralaVik
{
    public static class Utility
    {
        /// <summary>
        /// Each method puts the name into a fixed folder and extension, so the name must omit both.
        /// </summary>
        public static class Asset
        {
            public static string GetConfigAsset(string assetName)
            {
                return string.Format("Assets/Game/Configs/{0}.txt", assetName);
            }

            public static string GetDataTableAsset(string assetName)
            {
                return string.Format("Assets/Game/Sources/DataTables/{0}.txt", assetName);
            }

            public static string GetDictionaryAsset(string assetName)
            {
                // The folder follows the language active at call time, so a path built before a
                // language switch points at the previous language.
                return string.Format("Assets/Game/Localization/{0}/Dictionaries/{1}.xml", GameEntry.Localization.Language.ToString(), assetName);
            }

            public static string GetFontAsset(string assetName)
            {
                return string.Format("Assets/Game/Localization/{0}/Fonts/{1}.ttf", GameEntry.Localization.Language.ToString(), assetName);
            }

            public static string GetSceneAsset(string assetName)
            {
                return string.Format("Assets/Game/Scenes/{0}.unity", assetName);
            }

            public static string GetMusicAsset(string assetName)
            {
                return string.Format("Assets/Game/Sources/Music/{0}.mp3", assetName);
            }


            public static string GetSoundAsset(string assetName)
            {
                // Shares the Music folder with GetMusicAsset, with only the .wav extension telling
                // sounds apart from .mp3 music.
                return string.Format("Assets/Game/Sources/Music/{0}.wav", assetName);
            }

            public static string GetEntityAsset(string assetName)
            {
                return string.Format("Assets/Game/Entities/{0}.prefab", assetName);
            }

            public static string GetUIFormAsset(string assetName)
            {
                return string.Format("Assets/Game/Sources/UI/UIForms/{0}.prefab", assetName);
            }

            public static string GetUIItemsAsset(string assetName)
            {
                return string.Format("Assets/Game/Sources/UI/UIItems/{0}.prefab", assetName);
            }

            public static string GetUISoundAsset(string assetName)
            {
                return string.Format("Assets/Game/Sources/UI/UISounds/{0}.wav", assetName);
            }

            public static string GetAtlasAsset(string assetName)
            {
                return string.Format("Assets/Game/Sources/UI/Generate/{0}.asset", assetName);
            }

            public static string GetBattleItemEffectsAsset(string assetName)
            {
                return string.Format("Assets/Game/Sources/Battle/ItemEffects/{0}.prefab", assetName);
            }

            public static string GetItemEffectsAsset(string assetName)
            {
                return string.Format("Assets/Game/Sources/UI/UIEffects/{0}.prefab", assetName);
            }

            public static string GetBattleTutorialAsset(string assetName)
            {
                return string.Format("Assets/Game/Sources/Battle/Tutorial/{0}.prefab", assetName);
            }

            public static string GetBattleMaterialAsset(string assetName)
            {
                return string.Format("Assets/Game/Sources/Battle/Material/{0}.mat", assetName);
            }
            public static string GetBattleTextureAsset(string assetName)
            {
                return string.Format("Assets/Game/Sources/Battle/Texture/{0}.png", assetName);
            }
            public static string GetBattleLevelDataAsset(string assetName)
            {
                return string.Format("Assets/Game/Sources/Battle/Xml/{0}.xml", assetName);
            }

            public static string GetBattlePrefabAsset(string assetName)
            {
                return string.Format("Assets/Game/Sources/Battle/Prefab/{0}.prefab", assetName);
            }

            public static string GetBattleShaderAsset(string assetName)
            {
                return string.Format("Assets/Game/Sources/Battle/Shader/{0}.shader", assetName);
            }
        }

        public class SaveData
        {
            /// <summary>
            /// The private constructor makes this the only instance, and all saves go through the
            /// one ES3File it holds.
            /// </summary>
            public static readonly SaveData instance = new SaveData();

            private ES3Settings settings;
            private ES3File file;

            /// <summary>
            /// Settings select AES encryption with a fixed password, and the file is opened with
            /// those settings, so data is only readable with the same settings.
            /// </summary>
            private SaveData()
            {
                this.settings = new ES3Settings(ES3.EncryptionType.AES, "ENCRYPTION_PASSWORD_PLACEHOLDER");
                this.file = new ES3File("ES3SettingsFile", settings);
            }

            /// <summary>
            /// T sets the type stored under the key; Sync writes the in-memory file to storage
            /// after every call, so a save persists without a separate flush.
            /// </summary>
            public void Save<T>(string key, T _object)
            {
                this.file.Save<T>(key, _object);
                this.file.Sync();
            }

            /// <summary>
            /// 加载如果没有则返回null
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="key"></param>
            /// <returns></returns>
            public T Load<T>(string key)
            {
                // For value types the missing-key result is their default, such as 0 or false,
                // rather than null.
                if (!this.file.KeyExists(key))
                    return default(T);
                return this.file.Load<T>(key);
            }

            /// <summary>
            /// Easy Save returns defaultVal when the key is absent, so no separate existence check
            /// is needed.
            /// </summary>
            public T Load<T>(string key, T defaultVal)
            {
                return this.file.Load<T>(key, defaultVal);
            }

            public bool KeyExists(string key)
            {
                return this.file.KeyExists(key);
            }
        }
    }
}
