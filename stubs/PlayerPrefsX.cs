// Stand-in for the PlayerPrefsX script: bools and int arrays kept in PlayerPrefs.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool GetBool(string name) { return PlayerPrefs.GetInt(name) == 1; }
    public static void SetBool(string name, bool value) { PlayerPrefs.SetInt(name, value ? 1 : 0); }

    /// <summary>The stored array, padded with defaultValue up to defaultSize entries.</summary>
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        string[] stored = PlayerPrefs.GetString(key).Split(',', StringSplitOptions.RemoveEmptyEntries);
        int[] values = new int[Math.Max(stored.Length, defaultSize)];
        for (int i = 0; i < values.Length; i++) values[i] = i < stored.Length ? int.Parse(stored[i]) : defaultValue;
        return values;
    }

    public static void SetIntArray(string key, int[] intArray) { PlayerPrefs.SetString(key, string.Join(",", intArray)); }
}
