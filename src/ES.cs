using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's save: every value is kept as text in PlayerPrefs, so PlayerPrefs.DeleteAll clears it.
/// A DateTime is kept as its binary form, so it loads back with the same ticks and kind.
/// </summary>
public static class ES
{
    public static void Save<T>(string key, T value)
    {
        object boxed = value;
        var text = boxed is DateTime
            ? ((DateTime)boxed).ToBinary().ToString(CultureInfo.InvariantCulture)
            : Convert.ToString(boxed, CultureInfo.InvariantCulture);
        PlayerPrefs.SetString(key, text);
    }

    public static bool Exists(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static int LoadInt(string key, int defaultValue = 0)
    {
        return Exists(key) ? int.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture) : defaultValue;
    }

    public static bool LoadBool(string key, bool defaultValue = false)
    {
        return Exists(key) ? bool.Parse(PlayerPrefs.GetString(key)) : defaultValue;
    }

    public static string LoadString(string key, string defaultValue)
    {
        return Exists(key) ? PlayerPrefs.GetString(key) : defaultValue;
    }

    /// <summary>
    /// Null when nothing is saved under the key.
    /// </summary>
    public static DateTime? LoadDateTime(string key)
    {
        if (!Exists(key))
            return null;
        return DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture));
    }

    public static DateTime LoadDateTime(string key, DateTime defaultValue)
    {
        return LoadDateTime(key) ?? defaultValue;
    }

    /// <summary>
    /// Enums are kept by member name.
    /// </summary>
    public static T LoadEnum<T>(string key, T defaultValue) where T : struct, Enum
    {
        return Exists(key) ? Enum.Parse<T>(PlayerPrefs.GetString(key)) : defaultValue;
    }

    public static void DeleteKeyIfExists(string key)
    {
        if (Exists(key))
            PlayerPrefs.DeleteKey(key);
    }

    /// <summary>
    /// Writes the save out now.
    /// </summary>
    public static void Flush()
    {
        PlayerPrefs.Save();
    }
}
