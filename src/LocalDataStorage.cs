/*
 * Strings kept on the device between runs (user info, agreement answer, night mode, location),
 * stored in PlayerPrefs. A key never saved reads as an empty string.
 */
using UnityEngine;

public class LocalDataStorage
{
    public static string getLocalStringdata(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }

    /// <summary>
    /// Written to disk at once, so the value survives the app being killed.
    /// </summary>
    public static void saveLocalStringData(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
}
