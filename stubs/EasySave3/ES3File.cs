// Stand-in for Easy Save 3 (ES3, ES3Settings, ES3File): typed key/values kept in memory and written
// by Sync as one JSON file in the save folder (Application.persistentDataPath), read back on the next
// start. No encryption: the settings' password is accepted and ignored.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES3
{
    public enum EncryptionType { AES }
}

public class ES3Settings
{
    public ES3Settings(ES3.EncryptionType encryptionType, string encryptionPassword)
    {
    }
}

public class ES3File
{
    static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

    readonly string fileName;
    Dictionary<string, JsonElement> data;
    string path;

    public ES3File(string filePath, ES3Settings settings)
    {
        fileName = filePath;
    }

    // Read on first use, so the host can set the save folder before.
    Dictionary<string, JsonElement> Data
    {
        get
        {
            if (data == null)
            {
                path = Path.Combine(Application.persistentDataPath, fileName);
                data = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                    : new Dictionary<string, JsonElement>();
            }
            return data;
        }
    }

    public bool KeyExists(string key)
    {
        return Data.ContainsKey(key);
    }

    public void Save<T>(string key, T value)
    {
        Data[key] = JsonSerializer.SerializeToElement(value, typeof(T), Options);
    }

    /// <summary>Throws KeyNotFoundException when the key is absent.</summary>
    public T Load<T>(string key)
    {
        JsonElement value;
        if (!Data.TryGetValue(key, out value))
            throw new KeyNotFoundException("ES3: key \"" + key + "\" was not found in " + fileName);
        return value.Deserialize<T>(Options);
    }

    public T Load<T>(string key, T defaultValue)
    {
        return KeyExists(key) ? Load<T>(key) : defaultValue;
    }

    public void Sync()
    {
        string json = JsonSerializer.Serialize(Data, Options);
        File.WriteAllText(path, json);
    }
}
