/*
 * Sends AppsFlyer analytics through static helpers. Initialize registers the app's bundle
 * identifier and the key held by GalvelioAdManager.instance. Purchase and TrackEvent build string
 * dictionaries for trackRichEvent. TrackUnlock reports every shaft unlock plus, for floors 11 to
 * 22, a second event gated by ZGameDataMgr.IsLonger.
 */
using System.Collections.Generic;
using UnityEngine;
using EasyMobile;
public class AppsflyerMgr {
    public static void Initialize()
    {
        AppsFlyer.setAppID(Application.identifier);
        AppsFlyer.init(GalvelioAdManager.instance.Appsflyer_key);
    }
    public static void Purchase(string productId, string value)
    {
        Dictionary<string, string> purchaseEvent = new Dictionary<string, string>();
        purchaseEvent.Add("af_revenue", value);
        purchaseEvent.Add("af_content_type", "category_a");
        purchaseEvent.Add("af_content_id", productId);
        // Currency is fixed, and value is sent as given without parsing.
        purchaseEvent.Add("af_currency", "USD");
        AppsFlyer.trackRichEvent("af_purchase", purchaseEvent);
    }
    static Dictionary<int, string> eventStr = new Dictionary<int, string>
    {
        { 11, "BedSq24GSHZ4c4D" },
        { 12, "p9NOh1b27RS7wdu" },
        { 13, "k0W9PGrMAXFypNs" },
        { 14, "hheTzKOem1iV6ys" },
        { 15, "19k8P3iyVR9mteU" },
        { 16, "sPJckcWIxMe1Fc4" },
        { 17, "fJvLMldtniKVjFs" },
        { 18, "xVIX0qbNaWz48pQ" },
        { 19, "4MmntH97WFMDzhL" },
        { 20, "KMPBGrugey2TftL" },
        { 21, "zc9oxPVfzD2yTdK" },
        { 22, "dYBd2rwZuoGBez0" }
    };
    /// <summary>
    /// Floor thresholds passed to ZGameDataMgr.IsLonger; a floor needs an entry here and in
    /// eventStr to send its extra event.
    /// </summary>
    static Dictionary<int, int> condition = new Dictionary<int, int>
    {
        { 11, 36000 },
        { 12, 43200 },
        { 13, 43200 },
        { 14, 43200 },
        { 15, 64800 },
        { 16, 72000 },
        { 17, 72000 },
        { 18, 72000 },
        { 19, 72000 },
        { 20, 144000 },
        { 21, 144000 },
        { 22, 144000 },
    };
    public static void TrackEvent(string eventName, string eventValues = "1")
    {
        Dictionary<string, string> levelEvent = new Dictionary<string, string>();
        // The event name is reused as the lone parameter key.
        levelEvent.Add(eventName, eventValues);
        AppsFlyer.trackRichEvent(eventName, levelEvent);
    }
    public static void TrackUnlock(MineType mineType, int floor)
    {
        // E.g. mine type 2 on floor 5 appends "2_5" to UnlockShaftMine.
        TrackEvent(EventConst.UnlockShaftMine + (int)mineType + "_" + floor);
        // Floor 12, for example, checks IsLonger(43200).
        if (condition.ContainsKey(floor) && eventStr.ContainsKey(floor) && ZGameDataMgr.IsLonger(condition[floor]))
        {
            TrackEvent(eventStr[floor]);
        }
    }
}
