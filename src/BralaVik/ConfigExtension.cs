/*
 * Lets callers load a config by name alone: a null or empty name logs a warning and stops, and any
 * other name resolves through Utility.Asset.GetConfigAsset.
 */
using UnityGameFramework.Runtime;
using GameFramework;

namespace BralaVik
{
    public static class ConfigExtension
    {
        public static void LoadConfig(this ConfigComponent configComponent, string configName, object userData = null)
        {
            if (string.IsNullOrEmpty(configName))
            {
                Log.Warning("Config name is invalid.");
                return;
            }

            configComponent.LoadConfig(configName, Utility.Asset.GetConfigAsset(configName), userData);
        }
    }
}
