using UnityEngine;

/// <summary>
/// Where the encoded values save: kept in PlayerPrefs.
/// </summary>
public class SPlayerPrefs
{
    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }
}
