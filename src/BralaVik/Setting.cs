/*
 * Reads and writes player settings as ints in save data, where 1 means on and 0 means off for each
 * toggle. Notification and vibration pass 1 as the load default, so they read as on before
 * anything is saved; sound and music load without an explicit default. Language defaults to
 * English when no key exists.
 */
using static BralaVik.Constant;

namespace BralaVik
{
    public static partial class Logic
    {
        public static class Setting
        {
            public static bool IsNotificationOn()
            {
                // An explicit default of 1 makes the notification setting read as on until it is
                // saved.
                var isOn = Utility.SaveData.instance.Load<int>(Constant.Setting.Notification, 1);
                return isOn == 1;
            }

            public static void OpenNotification()
            {
                Utility.SaveData.instance.Save(Constant.Setting.Notification, 1);
            }

            public static void CloseNotification()
            {
                Utility.SaveData.instance.Save(Constant.Setting.Notification, 0);
            }

            public static bool IsSoundOn()
            {
                // Any positive stored value counts as on; OpenSound writes 1 and CloseSound writes
                // 0.
                var isOn = Utility.SaveData.instance.Load<int>(Constant.Setting.SoundMuted);
                return isOn > 0;
            }

            public static void OpenSound()
            {
                Utility.SaveData.instance.Save(Constant.Setting.SoundMuted, 1);
            }

            public static void CloseSound()
            {
                Utility.SaveData.instance.Save(Constant.Setting.SoundMuted, 0);
            }

            public static bool IsMusicOn()
            {
                var isOn = Utility.SaveData.instance.Load<int>(Constant.Setting.MusicMuted);
                return isOn > 0;
            }

            public static void OpenMusic()
            {
                Utility.SaveData.instance.Save(Constant.Setting.MusicMuted, 1);
            }

            public static void CloseMusic()
            {
                Utility.SaveData.instance.Save(Constant.Setting.MusicMuted, 0);
            }

            public static bool IsVibrateOn()
            {
                var isOn = Utility.SaveData.instance.Load<int>(Constant.Setting.VibrateMuted, 1);
                return isOn > 0;
            }

            public static void OpenVibrate()
            {
                Utility.SaveData.instance.Save(Constant.Setting.VibrateMuted, 1);
            }

            public static void CloseVibrate()
            {
                Utility.SaveData.instance.Save(Constant.Setting.VibrateMuted, 0);
            }

            public static string GetLanguage()
            {
                if (Utility.SaveData.instance.KeyExists(Constant.Setting.Language))
                    return Utility.SaveData.instance.Load<string>(Constant.Setting.Language);

                return "English";
            }

            public static void SaveLanguage(string language)
            {
                Utility.SaveData.instance.Save(Constant.Setting.Language, language);
            }
        }
    }
}
