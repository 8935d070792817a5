// Stand-ins for the other UnityGameFramework.Runtime components the game's GameEntry looks up.
// Base: assets are not in editor resource mode. Localization: the language is English. Config
// and Localization load their file through the ResourceComponent (a missing file is reported);
// nothing in the game reads configs or dictionaries back (texts come from I2). The rest hold
// nothing: the game does not call them.
using GameFramework;
using GameFramework.Localization;
using GameFramework.Resource;

namespace GameFramework.Localization
{
    public enum Language
    {
        English,
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class BaseComponent : GameFrameworkComponent
    {
        public bool EditorResourceMode
        {
            get;
            set;
        }

        /// <summary>
        /// The game sets Time.timeScale itself and never the framework's game speed, so the
        /// framework's speed is always normal and there is nothing to reset.
        /// </summary>
        public void ResetNormalGameSpeed()
        {
        }
    }

    public sealed class ConfigComponent : GameFrameworkComponent
    {
        public void LoadConfig(string configName, string configAssetName, object userData)
        {
            LoadUnread(configAssetName, userData);
        }

        internal static void LoadUnread(string assetName, object userData)
        {
            GameEntry.GetComponent<ResourceComponent>().LoadAsset(assetName, new LoadAssetCallbacks(null,
                (name, status, errorMessage, data) => Log.Error(errorMessage)), userData);
        }
    }

    public sealed class LocalizationComponent : GameFrameworkComponent
    {
        public Language Language
        {
            get;
            set;
        } = Language.English;

        public void LoadDictionary(string dictionaryName, string dictionaryAssetName, object userData)
        {
            ConfigComponent.LoadUnread(dictionaryAssetName, userData);
        }
    }

    public sealed class DataNodeComponent : GameFrameworkComponent
    {
    }

    public sealed class DebuggerComponent : GameFrameworkComponent
    {
    }

    public sealed class DownloadComponent : GameFrameworkComponent
    {
    }

    public sealed class EntityComponent : GameFrameworkComponent
    {
    }

    public sealed class NetworkComponent : GameFrameworkComponent
    {
    }

    public sealed class ObjectPoolComponent : GameFrameworkComponent
    {
    }

    public sealed class SceneComponent : GameFrameworkComponent
    {
    }

    public sealed class SettingComponent : GameFrameworkComponent
    {
    }

    public sealed class WebRequestComponent : GameFrameworkComponent
    {
    }
}
