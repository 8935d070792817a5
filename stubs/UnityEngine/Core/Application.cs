// Stand-in for UnityEngine.Application, Screen and SystemInfo: a 1080x1920 Android-like device whose save
// folder (persistentDataPath) the host sets; OpenURL prints "[url] ...".
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string s_Persistent;

        /// <summary>The save folder. Stand-in: settable (the host's --save DIR); default a folder in the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_Persistent == null)
                    s_Persistent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".slice-puzzle");
                Directory.CreateDirectory(s_Persistent);
                return s_Persistent;
            }
            set => s_Persistent = value;
        }
        public static string dataPath => Path.Combine(UnityEditor.AssetDatabase.Root, "Assets");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static void OpenURL(string url) => Console.Out.WriteLine("[url] " + url);
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }


    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "stand-in-device";
    }
}
