/*
 * Loads the achievement config table and indexes its rows both by id and by AchievementType.
 * LoadDataMgr passes ParseAchievement to the CSV manager as a callback, and the lookups below find
 * nothing until that callback has filled the static dictionaries.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class LAchievement
{
    // 加载数据表
    private static Dictionary<int, AchievementItem> _achievementInfos = new Dictionary<int, AchievementItem>();

    /// <summary>
    /// Per type, items are kept in table row order, so index 0 is the first row seen for that type.
    /// </summary>
    private static Dictionary<AchievementType, List<AchievementItem>> _achievementItems =
        new Dictionary<AchievementType, List<AchievementItem>>();

    public static void LoadDataMgr()
    {
        CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("achievement",
            new System.Action<CSVTable>(ParseAchievement));
    }

    private static void ParseAchievement(CSVTable tables)
    {
        if (tables == null)
        {
            return;
        }

        Debug.LogError(" ParseAchievement " + tables.ToString());
        var enumTables = tables.GetEnumerator();
        while (enumTables.MoveNext())
        {
            var table = (CSVDataObject) enumTables.Current;
            var achievementID = int.Parse(table["id"]);
            var condition = table["condition"];
            var reward = int.Parse(table["rewardCount"]);
            // Only 1 counts as needing an ad; any other number gives false.
            var needAd = int.Parse(table["needAds"]) == 1;

            // condition must hold exactly one '='; e.g. '3=100' gives type 3 and count '100',
            // while rows with no '=' or with several are skipped.
            var reg = "=";
            var nums = Regex.Split(condition, reg, RegexOptions.IgnoreCase);//用正则分割器分割，忽略大小写
            if (nums.Length == 2)
            {
                var type = int.Parse(nums[0]);
                var count = nums[1];
                var achievementItem = new AchievementItem(achievementID, type, count, reward, needAd);
                // A repeated id makes Dictionary.Add throw, which stops the parse.
                _achievementInfos.Add(achievementID, achievementItem);
                if (!_achievementItems.ContainsKey(achievementItem.type))
                {
                    _achievementItems[achievementItem.type] = new List<AchievementItem>();
                }

                _achievementItems[achievementItem.type].Add(achievementItem);
            }
        }
    }

    public static AchievementItem GetAchievementItem(int id)
    {
        AchievementItem t;
        if (_achievementInfos.TryGetValue(id, out t))
        {
            return t;
        }

        return null;
    }

    public static AchievementItem GetAchievementItem(AchievementType type, int id)
    {
        var t = GetAchievementItem(id);
        // Null when the id is missing or belongs to a different type.
        if (t != null && t.type == type)
        {
            return t;
        }

        return null;
    }

    public static Dictionary<AchievementType, AchievementItem> GetInitAchievementItems()
    {
        var result = new Dictionary<AchievementType, AchievementItem>();
        foreach (var kvp in _achievementItems)
        {
            // Takes the first row of each type; a new dictionary is built on each call, but the
            // items in it are the same instances held in the tables.
            result.Add(kvp.Key, kvp.Value[0]);
        }

        return result;
    }
}
