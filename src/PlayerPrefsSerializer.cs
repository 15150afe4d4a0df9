using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Keeps serializable objects in PlayerPrefs as base64 strings of their binary form.
/// </summary>
public static class PlayerPrefsSerializer
{
    private static BinaryFormatter ms_formatter = new BinaryFormatter();

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    /// <summary>
    /// Saving null removes the key, so a later Load gives null again.
    /// </summary>
    public static void Save(string key, object value)
    {
        if (value == null)
        {
            PlayerPrefs.DeleteKey(key);
            return;
        }

        using (var stream = new MemoryStream())
        {
            ms_formatter.Serialize(stream, value);
            PlayerPrefs.SetString(key, Convert.ToBase64String(stream.ToArray()));
        }
    }

    public static T Load<T>(string key) where T : class
    {
        if (!PlayerPrefs.HasKey(key))
            return null;

        using (var stream = new MemoryStream(Convert.FromBase64String(PlayerPrefs.GetString(key))))
        {
            return ms_formatter.Deserialize(stream) as T;
        }
    }

    public static void Remove(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }
}
