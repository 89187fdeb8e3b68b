using UnityEngine;

/// <summary>
/// PlayerPrefs has no long, so a long is kept as its text.
/// </summary>
public static class NHUtils
{
    public static long LoadLongValueFromPref(string key, long defaultValue)
    {
        long value;
        return long.TryParse(PlayerPrefs.GetString(key, ""), out value) ? value : defaultValue;
    }

    public static void SaveLongValueToPref(string key, long value)
    {
        PlayerPrefs.SetString(key, value.ToString());
    }
}
