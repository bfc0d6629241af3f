using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Keeps one current achievement per type, starting at the type's first table row. Progress,
/// state and the current row are saved as "id===number===units===state" records joined by "===".
/// The items are copies of the table rows, so the static table itself never changes.
/// </summary>
public class AchievementMgr : DataInterface
{
    private Dictionary<AchievementType, AchievementItem> _achievementList = new Dictionary<AchievementType, AchievementItem>();

    #region DataManager
    public void LoadDataMgr()
    {
        foreach (AchievementItem item in LAchievement.GetInitAchievementItems().Values)
        {
            _achievementList[item.type] = CopyItem(item);
        }
        ParseAchievementData();
    }

    public void SaveDataMgr()
    {
        SaveAchievementData();
    }
    #endregion

    private static AchievementItem CopyItem(AchievementItem row)
    {
        AchievementItem item = new AchievementItem(row.id, (int)row.type, "0", row.reward, row.needAd);
        item.count.SetNumber(row.count);
        return item;
    }

    /// <summary>
    /// Records whose id is no longer in the table are skipped.
    /// </summary>
    private void ParseAchievementData()
    {
        int paramCount = 4;
        string data = UserDefault.getInstance().getStringForKey("Player_Achievement_Key");
        if (!string.IsNullOrEmpty(data))
        {
            string[] dataArray = Regex.Split(data, "===", RegexOptions.IgnoreCase);
            for (int i = 0; i < dataArray.Length / paramCount; i++)
            {
                AchievementItem row = LAchievement.GetAchievementItem(int.Parse(dataArray[paramCount * i]));
                if (row != null)
                {
                    AchievementItem item = CopyItem(row);
                    item.completed = new BigNumber(double.Parse(dataArray[paramCount * i + 1]), int.Parse(dataArray[paramCount * i + 2]));
                    item.SetState((AchievementState)int.Parse(dataArray[paramCount * i + 3]));
                    _achievementList[item.type] = item;
                }
            }
        }
    }

    private void SaveAchievementData()
    {
        StringBuilder sb = new StringBuilder();
        foreach (AchievementItem item in _achievementList.Values)
        {
            if (sb.Length > 0) sb.Append("===");
            sb.AppendFormat("{0}==={1}==={2}==={3}", item.id, item.completed.number, item.completed.units, (int)item.state);
        }
        UserDefault.getInstance().setStringForKey("Player_Achievement_Key", sb.ToString());
    }

    public void CompleteAchievement(AchievementType type, int count)
    {
        CompleteAchievement(type, new BigNumber(count, 1));
    }

    /// <summary>
    /// Adds to the current item's progress; an uncompleted item that reaches its count becomes
    /// COMPLETED. A type without table rows is ignored.
    /// </summary>
    public void CompleteAchievement(AchievementType type, BigNumber count)
    {
        AchievementItem item;
        if (_achievementList.TryGetValue(type, out item))
        {
            item.completed.Add(count);
            CheckCompleted(item);
        }
    }

    private static void CheckCompleted(AchievementItem item)
    {
        if (item.state == AchievementState.UNCOMPLETED && item.completed.IsBiggerThan(item.count))
        {
            item.SetState(AchievementState.COMPLETED);
        }
    }

    public bool HaveAchievementComplete()
    {
        foreach (AchievementItem item in _achievementList.Values)
        {
            if (item.state == AchievementState.COMPLETED)
            {
                return true;
            }
        }
        return false;
    }

    public Dictionary<AchievementType, AchievementItem> GetAchievemenList()
    {
        return _achievementList;
    }

    /// <summary>
    /// Marks item CLAIMED and replaces it with the next row of its type (the next higher id of that
    /// type), carrying the progress over. The last row of a type stays CLAIMED.
    /// </summary>
    public void NextAchievement(ref AchievementItem item)
    {
        item.SetState(AchievementState.CLAIMED);
        for (int id = item.id + 1; LAchievement.GetAchievementItem(id) != null; id++)
        {
            AchievementItem row = LAchievement.GetAchievementItem(item.type, id);
            if (row != null)
            {
                AchievementItem next = CopyItem(row);
                next.completed.SetNumber(item.completed);
                CheckCompleted(next);
                _achievementList[next.type] = next;
                item = next;
                return;
            }
        }
    }
}
