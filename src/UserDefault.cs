using UnityEngine;

/// <summary>
/// Key-value store of the player's data over PlayerPrefs; bools are kept as the ints 0 and 1.
/// Values reach the save file only through SaveAll (or when the application quits).
/// </summary>
public class UserDefault
{
    private static UserDefault _instance;

    public static UserDefault getInstance()
    {
        if (_instance == null)
        {
            _instance = new UserDefault();
        }
        return _instance;
    }

    /// <summary>
    /// A missing key gives "".
    /// </summary>
    public string getStringForKey(string key)
    {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : "";
    }

    public void setStringForKey(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public int getIntegerForKey(string key, int defaultValue = 0)
    {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : defaultValue;
    }

    public void setIntegerForKey(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public bool getBoolForKey(string key, bool defaultValue = false)
    {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) != 0 : defaultValue;
    }

    public void setBoolForKey(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public void SaveAll()
    {
        PlayerPrefs.Save();
    }
}
