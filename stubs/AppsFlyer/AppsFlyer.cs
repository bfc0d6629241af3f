// Stand-in for the AppsFlyer SDK: records and logs what the game reports.
using System.Collections.Generic;
using UnityEngine;

public class AppsFlyer
{
    public static string appId;
    public static string devKey;
    public static readonly List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>>();

    public static void setAppID(string appID)
    {
        appId = appID;
        Debug.Log("AppsFlyer: app id " + appID);
    }

    public static void init(string key)
    {
        devKey = key;
        Debug.Log("AppsFlyer: init " + key);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, eventValues));
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, string> kv in eventValues)
        {
            pairs.Add(kv.Key + "=" + kv.Value);
        }
        Debug.Log("AppsFlyer: event " + eventName + " " + string.Join(",", pairs));
    }
}
