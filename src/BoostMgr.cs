/*
 * Tracks boost items: the owned stock by id, the timed boosts that are running, and a separate ad
 * boost, and derives the coin multiplier from the running ones. Buying or a barrier reward adds
 * stock. UseBoostItem uses up one and starts or extends a timer. UpdateSec counts timers down,
 * drops the expired ones and raises removeBoost. LoadDataMgr reads three UserDefault keys and
 * takes the offline time since "Player_Logout_Time" off each running timer. SaveDataMgr writes the
 * same keys back as "===" separated text. Views listen to useBoost, buyBoost and removeBoost to
 * refresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System;

public class BoostMgr : DataInterface
{
    // property
    private Dictionary<int, BoostItem> _boostItems = new Dictionary<int, BoostItem>();
    /// <summary>
    /// Timers that are running. UseBoostItem merges a boost into an existing entry with the same
    /// multiple instead of adding a second one, but ParseBoostUsingData adds entries without that
    /// check.
    /// </summary>
    private List<BoostItem> _boostsUsing = new List<BoostItem>();
    /// <summary>
    /// Scratch list for UpdateSec, so expired entries are removed after the loop rather than while
    /// _boostsUsing is being enumerated, which would throw.
    /// </summary>
    private List<BoostItem> _boostsRemove = new List<BoostItem>();
    /// <summary>
    /// The ad boost is kept apart from _boostsUsing and saved under its own key, but it still
    /// counts in both multiplier methods.
    /// </summary>
    private BoostItem _adBoost = new BoostItem(2);

    public event ViewRefreshHandler useBoost;   // 使用道具
    public event ViewRefreshHandler buyBoost;   // 买入道具
    public event ViewRefreshHandler removeBoost;// boost过期删除

    #region DataManager
    public void LoadDataMgr()
    {
        ParseBoostsData();
        ParseBoostUsingData();
        ParseADBoostData();
    }

    public void SaveDataMgr()
    {
        SaveBoostsData();
        SaveBoostUsingData();
        SaveADBoostData();
    }
    #endregion

    /// <summary>
    /// 枚举接口
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetEnumerator()
    {
        foreach (BoostItem item in this._boostItems.Values)
        {
            yield return item;
        }
    }

    /// <summary>
    /// 道具数量
    /// </summary>
    public int ItemsCount
    {
        get { return _boostItems.Count; }
    }

    /// <summary>
    /// key =    道具ID  value = 道具详情（道具已拥有时count不为0）
    /// </summary>
    public Dictionary<int, BoostItem> boostItems { get { return _boostItems; } }

    /// <summary>
    /// 所有使用中的道具
    /// </summary>
    public List<BoostItem> boostsUsing
    {
        get { return _boostsUsing; }
    }
    /// <summary>
    /// 广告道具
    /// </summary>
    public BoostItem adBoost
    {
        get { return _adBoost; }
    }

    /// <summary>
    /// 看广告领取道具
    /// </summary>
    public void WatchAdBoost()
    {
        // Each ad watched adds 14400 seconds, capped at 115200. Example: 110000 left becomes
        // 124400, which is clamped to 115200. OnUseBoost(null) notifies listeners without naming
        // an item.
        _adBoost.lastForSecond += 14400;
        _adBoost.lastForSecond = Mathf.Min(_adBoost.lastForSecond, 115200);
        OnUseBoost(null);
    }

    /// <summary>
    /// 当前Boost效果
    /// </summary>
    /// <returns></returns>
    public int GetBoostEffect()
    {
        // Live multiples are added, not multiplied: boosts of 2 and 3 running give 5. With none
        // running, the result falls back to 1 so callers can multiply by it directly.
        int allMuti = 0;    // 获取当前总加成
        foreach (BoostItem item in _boostsUsing)
        {
            // 算法：现倍数和+使用中道具倍数值
            if (item.lastForSecond > 0)
                allMuti += item.multiple;
        }

        // 算法：现倍数和+使用中道具倍数值
        if (_adBoost.lastForSecond > 0)
            allMuti += _adBoost.multiple;

        if (allMuti == 0)
            allMuti = 1;
        return allMuti;
    }

    /// <summary>
    /// 获取倍数公式
    /// </summary>
    /// <returns></returns>
    public int GetMaxMultiples()
    {
        // Unlike GetBoostEffect, this returns the single largest live multiple, and 0 rather than
        // 1 when nothing is running.
        int maxMultiple = 0;    // 获取当前最大加成
        foreach (BoostItem item in _boostsUsing)
        {
            if (item.lastForSecond > 0 && maxMultiple < item.multiple)
                maxMultiple = item.multiple;
        }

        if (_adBoost.lastForSecond > 0 && maxMultiple < _adBoost.multiple)
            maxMultiple = _adBoost.multiple;

        return maxMultiple;
    }

    /// <summary>
    /// barrier奖励boost道具
    /// </summary>
    /// <param name="boostID"></param>
    public void RewardBoostItem(int boostID)
    {
        // 有该类型道具 + 使用数量
        BoostItem boostItem = LBoostManager.GetBoostItemByID(boostID);
        // Ids the catalog doesn't know are ignored. The first reward stores the catalog item with
        // its count as given, and each later reward adds one.
        if (boostItem != null)
        {
            if (_boostItems.ContainsKey(boostID))
            {
                _boostItems[boostID].count++;
            }
            else
            {
                _boostItems[boostID] = boostItem;
            }
        }
    }

    /// <summary>
    /// 买入道具
    /// </summary>
    /// <param name="boostID"></param>
    public bool BuyBoostItem(int boostID)
    {
        // 有该类型道具 + 使用数量           
        BoostItem boostItem = LBoostManager.GetBoostItemByID(boostID);

        bool result = true;
        // A limited boost has a purchase counter per id in UserDefault under "Boost" + id, for
        // example "Boost5". The counter is raised before the stock changes, and once it reaches
        // limitTimes the purchase is refused and nothing is added.
        if (boostItem.limit)
        {
            int buyTimes = UserDefault.getInstance().getIntegerForKey(string.Concat("Boost", boostID), 0);
            if (boostItem.limitTimes > buyTimes)
            {
                UserDefault.getInstance().setIntegerForKey(string.Concat("Boost", boostID), buyTimes + 1);
            }
            else
            {
                result = false;
            }
        }

        if (result)
        {
            if (_boostItems.ContainsKey(boostID))
            {
                _boostItems[boostID].count++;
            }
            else
            {
                _boostItems[boostID] = boostItem;
                // buyBoost fires only when a new id enters the stock, not when an existing count
                // grows.
                OnBuyBoost(boostItem);
            }
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// 使用道具
    /// </summary>
    /// <param name="boostID"></param>
    public bool UseBoostItem(int boostID)
    {
        // 使用即消耗一个
        if (_boostItems.ContainsKey(boostID))
        {
            // Uses up one unit, and deletes the entry at zero so that ItemsCount and the saved
            // stock list only hold boosts still owned.
            _boostItems[boostID].count = _boostItems[boostID].count - 1;
            if (_boostItems[boostID].count <= 0)
            {
                _boostItems.Remove(boostID);
            }
        }
        else
        {
            Debug.LogError("没有boostID = " + boostID + "的道具");
            return false;
        }

        // 更新使用道具
        BoostItem boostItem = LBoostManager.GetBoostItemByID(boostID);
        // The timer starts at the catalog duration. If a running boost has the same multiple, its
        // timer is extended instead: 600 seconds left plus an 1800-second boost gives 2400, with
        // no new entry and no useBoost event.
        boostItem.lastForSecond = boostItem.duration;

        bool findNew = true;
        foreach (BoostItem item in _boostsUsing)
        {
            if (item.multiple == boostItem.multiple)
            {
                item.lastForSecond += boostItem.duration;
                findNew = false;
                break;
            }
        }

        if (findNew)
        {
            _boostsUsing.Add(boostItem);
            OnUseBoost(boostItem);
        }

        // 抵用某类道具计数时，方法里需要加上该数量  
        ZGameDataMgr._achievementMgr.CompleteAchievement(AchievementType.BOOST_USE, 1);
        return true;
    }

    // 使用道具
    protected virtual void OnUseBoost(BoostItem data)
    {
        // With no subscribers the event is null, so raising it does nothing.
        if (useBoost != null)
            useBoost(data);
    }

    // 买入道具
    protected virtual void OnBuyBoost(BoostItem data)
    {
        if (buyBoost != null)
            buyBoost(data);
    }

    //道具过期
    protected virtual void OnRemoveBoost(BoostItem data)
    {
        if (removeBoost != null)
            removeBoost(data);
    }

    #region SavePlayerElevatorData

    public void ParseBoostsData()
    {
        string dataStr = UserDefault.getInstance().getStringForKey("Player_Boosts_Key");
        if (!string.IsNullOrEmpty(dataStr))
        {
            string[] dataSplitArray = Regex.Split(dataStr, "===", RegexOptions.IgnoreCase);
            // Stored as id===count pairs: "1===2===4===1" gives id 1 with 2 and id 4 with 1. A
            // lone trailing token is dropped by the integer division. Repeated ids, or ids already
            // present, add their counts together.
            for (int i = 0; i < (dataSplitArray.Length) / 2; i++)
            {
                int boostID = int.Parse(dataSplitArray[i * 2]);
                int count = int.Parse(dataSplitArray[i * 2 + 1]);
                if (_boostItems.ContainsKey(boostID))
                {
                    _boostItems[boostID].count += count;
                }
                else
                {
                    BoostItem boostItem = LBoostManager.GetBoostItemByID(boostID);
                    if (boostItem != null)
                    {
                        boostItem.count = count;
                        _boostItems[boostID] = boostItem;
                    }
                }
            }
        }
    }

    public void ParseBoostUsingData()
    {
        string dataStr = UserDefault.getInstance().getStringForKey("Player_Boost_Using_Key");
        if (!string.IsNullOrEmpty(dataStr))
        {
            string[] dataSplitArray = Regex.Split(dataStr, "===", RegexOptions.IgnoreCase);
            for (int i = 0; i < (dataSplitArray.Length) / 2; i++)
            {
                int boostID = int.Parse(dataSplitArray[i * 2]);
                int lastForSec = int.Parse(dataSplitArray[i * 2 + 1]);
                // Each id===seconds pair becomes a running entry after the offline time is taken
                // off. The result can be at or below zero, and such entries are dropped on the
                // next UpdateSec.
                BoostItem boostItem = LBoostManager.GetBoostItemByID(boostID);
                if(boostItem != null)
                {
                    boostItem.lastForSecond = lastForSec;
                    string outTime = UserDefault.getInstance().getStringForKey("Player_Logout_Time");
                    if (!string.IsNullOrEmpty(outTime))
                    {
                        DateTime lastOutDate = Convert.ToDateTime(outTime);
                        TimeSpan span = DateTime.Now - lastOutDate;
                        if (span.TotalSeconds > 0)
                            boostItem.lastForSecond -= (int)span.TotalSeconds;
                    }
                    _boostsUsing.Add(boostItem);
                }
            }
        }
    }

    public void ParseADBoostData()
    {
        string dataStr = UserDefault.getInstance().getStringForKey("Player_AD_Boost_Key");
        if (!string.IsNullOrEmpty(dataStr))
        {
            int lastForSec = int.Parse(dataStr);
            // A negative saved value is clamped to 0, and so is the value after the offline
            // deduction, so the ad timer doesn't go below 0 here.
            _adBoost.lastForSecond = Mathf.Max(lastForSec, 0);
            if (_adBoost.lastForSecond > 0)
            {
                string outTime = UserDefault.getInstance().getStringForKey("Player_Logout_Time");
                if (!string.IsNullOrEmpty(outTime))
                {
                    DateTime lastOutDate = Convert.ToDateTime(outTime);
                    TimeSpan span = DateTime.Now - lastOutDate;
                    if (span.TotalSeconds > 0)
                    {
                        _adBoost.lastForSecond -= (int)span.TotalSeconds;
                        _adBoost.lastForSecond = Mathf.Max(_adBoost.lastForSecond, 0);
                    }
                }
            }
        }
    }

    private void SaveBoostsData()
    {
        StringBuilder stringBuilder = new StringBuilder();
        int count = 0;
        // "===" goes only between pairs, so the string splits back into exactly two tokens per
        // item. An empty dictionary writes an empty string, which the parser treats as no data.
        int successCount = _boostItems.Count;
        foreach (BoostItem item in _boostItems.Values)
        {
            count++;
            stringBuilder.AppendFormat("{0}==={1}", item.boostID, item.count);
            if (count < successCount)
            {
                stringBuilder.Append("===");
            }
        }

        UserDefault.getInstance().setStringForKey("Player_Boosts_Key", stringBuilder.ToString());
    }

    private void SaveBoostUsingData()
    {
        StringBuilder stringBuilder = new StringBuilder();
        int count = 0;
        int successCount = _boostsUsing.Count;
        foreach(BoostItem item in _boostsUsing)
        {
            count++;
            // Saves the seconds left as they stand; the parser takes off the time between logout
            // and the next launch.
            stringBuilder.AppendFormat("{0}==={1}", item.boostID, item.lastForSecond);
            if (count < successCount)
            {
                stringBuilder.Append("===");
            }
        }

        UserDefault.getInstance().setStringForKey("Player_Boost_Using_Key", stringBuilder.ToString());
    }

    private void SaveADBoostData()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendFormat("{0}", _adBoost.lastForSecond);
        UserDefault.getInstance().setStringForKey("Player_AD_Boost_Key", stringBuilder.ToString());
    }
    #endregion

    public void UpdateSec()
    {
        // 更新效果剩余时间
        foreach (BoostItem item in _boostsUsing)
        {
            // Entries at or below zero are collected here and removed only after the loop ends.
            item.UpdateSec();
            if (item.lastForSecond <= 0)
            {
                _boostsRemove.Add(item);
            }
        }

        // boost过期
        if (_boostsRemove.Count > 0)
        {
            foreach (BoostItem item in _boostsRemove)
            {
                _boostsUsing.Remove(item);
            }
            _boostsRemove.Clear();
            // A single removeBoost event with null covers every boost that expired in this tick.
            OnRemoveBoost(null);
        }

        // 广告boost过期
        if (_adBoost.UpdateSec())
        {
            // The expiry event fires only when the ad boost's UpdateSec returns true and its timer
            // has reached 0.
            if (_adBoost.lastForSecond <= 0)
            {
                Debug.LogError("_adBoost_adBoost");
                OnRemoveBoost(null);
            }
        }
    }
}
