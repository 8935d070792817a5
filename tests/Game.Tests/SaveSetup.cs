using System;
using System.IO;

/// <summary>
/// Prepares a save folder before a host run: the values go through Easy Save under the game's own
/// keys and types, into the file Utility.SaveData reads ("ES3SettingsFile" in the save folder).
/// </summary>
public static class SaveSetup
{
    public static string Folder(Action<ES3File> fill)
    {
        string folder = HostRun.NewSaveFolder();
        ES3File file = new ES3File(Path.Combine(folder, "ES3SettingsFile"), new ES3Settings(ES3.EncryptionType.AES, "ENCRYPTION_PASSWORD_PLACEHOLDER"));
        fill(file);
        file.Sync();
        return folder;
    }
}
