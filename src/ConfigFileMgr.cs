using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Interface texts from the "Localization" config table (columns Key, English), read once on the
/// first lookup.
/// </summary>
public class ConfigFileMgr
{
    private static Dictionary<string, string> _contents;

    /// <summary>
    /// The text for key, or the key itself when the table lacks it. Callers pass the second
    /// parameter only as null.
    /// </summary>
    public static string GetContentByKey(string key, object param = null)
    {
        if (_contents == null)
        {
            _contents = new Dictionary<string, string>();
            CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("Localization",
                new System.Action<CSVTable>(ParseLocalization));
        }
        string text;
        if (_contents.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    private static void ParseLocalization(CSVTable table)
    {
        Debug.Log(" ParseLocalization " + table.ToString());
        IEnumerator rows = table.GetEnumerator();
        while (rows.MoveNext())
        {
            CSVDataObject row = (CSVDataObject)rows.Current;
            _contents[row["Key"]] = row["English"];
        }
    }

    /// <summary>
    /// "Chinese" for any Chinese system language, else the language's name.
    /// </summary>
    public static string GetSysLanguage()
    {
        SystemLanguage language = Application.systemLanguage;
        if (language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified
            || language == SystemLanguage.ChineseTraditional)
        {
            return "Chinese";
        }
        return language.ToString();
    }
}
