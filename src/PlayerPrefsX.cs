/*
 * Stores int and string arrays in PlayerPrefs as JSON text using System.Text.Json, and reads them
 * back.
 */
using System.Text.Json;
using UnityEngine;

/// <summary>Int and string arrays kept in PlayerPrefs as JSON strings.</summary>
public static class PlayerPrefsX
{
    public static int[] GetIntArray(string key)
    {
        // A missing key gives an empty array rather than null. A stored array such as [1,2] is the
        // string "[1,2]".
        return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<int[]>(PlayerPrefs.GetString(key)) : new int[0];
    }

    public static void SetIntArray(string key, int[] values)
    {
        PlayerPrefs.SetString(key, JsonSerializer.Serialize(values));
    }

    public static string[] GetStringArray(string key)
    {
        return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<string[]>(PlayerPrefs.GetString(key)) : new string[0];
    }

    public static void SetStringArray(string key, string[] values)
    {
        PlayerPrefs.SetString(key, JsonSerializer.Serialize(values));
    }
}
