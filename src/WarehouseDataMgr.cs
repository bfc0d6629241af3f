/*
 * Holds the coin balance (a BigNumber), the integer money balance, prop counts, one warehouse per
 * mine type and the warehouse managers. It saves them to UserDefault as "==="-joined strings or as
 * one integer key per prop. Coin and money changes go through the Plus and Minus methods, which
 * raise ChangeNum or ChangeMoneyNum. Warehouses are created on demand from the LWarehouseManager
 * template. Managers are hired with a random title, buff and gender, bound through _assignObjectID
 * and counted per mine type, and extraction counts only when a manager is bound to the warehouse's
 * index.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Text.RegularExpressions;

public class WarehouseDataMgr : DataInterface {

    /// <summary>
    /// Order matters: ParseCoinAndMoney sets _gameCoin outright, and ParseWarehouseData then adds
    /// saved transportation to it through PlusGameCoin. In the reverse order, that added amount
    /// would be overwritten. buffs must be filled before any AddNewHireManager call.
    /// </summary>
    public void LoadDataMgr()
    {
        buffs.Add(EManagerBufKind.UpgradeCost);
        buffs.Add(EManagerBufKind.MovementSpeed);
        buffs.Add(EManagerBufKind.LoadingSpeed);
        ParseCoinAndMoney();
        ParseWarehouseData();
        ParseWarehouseManagerData();
        ParseHireManagerCountData();
    }

    public void SaveDataMgr()
    {
        SaveCoinAndMoney();
        SaveWarehouseData();
        SaveGamePros();
        SaveWarehouseManagerData();
        SaveHireManagerCountData();
    }

    /// <summary>
    /// Raised after every coin change through OnNumChanged, including the coins ParseWarehouseData
    /// adds during loading; ChangeMoneyNum is raised after each money change.
    /// </summary>
    public event NumManipulationHandler ChangeNum;
    public event NumManipulationHandler ChangeMoneyNum;

    #region 矿石数量管理
    private BigNumber _gameCoin = new BigNumber();
    public BigNumber gameCoin
    {
        get
        {
            return _gameCoin;
        }
    }

    private int _gameMoney = 0;
    public int gameMoney
    {
        get { return _gameMoney; }
    }

    /// <summary>
    /// Each gain is also reported to the GOLD_COLLECT achievement with the same amount.
    /// </summary>
    public void PlusGameCoin(BigNumber number)
    {
        _gameCoin.Add(number);
        ZGameDataMgr._achievementMgr.CompleteAchievement(AchievementType.GOLD_COLLECT, number);
        OnNumChanged();
    }

    public void MinusGameCoin(BigNumber number)
    {
        _gameCoin.Minus(number);
        OnNumChanged();
    }

    public void PlusGameMoney(int number)
    {
        _gameMoney += number;
        OnMoneyChanged();
    }

    /// <summary>
    /// Money is clamped at 0, so 5 minus 8 gives -3, which becomes 0.
    /// </summary>
    public void MinusGameMoney(int number)
    {
        _gameMoney -= number;
        _gameMoney = Mathf.Max(_gameMoney, 0);
        OnMoneyChanged();
    } 

    /// <summary>
    /// Skips the call when nothing is subscribed, since invoking a null delegate throws;
    /// OnMoneyChanged does the same.
    /// </summary>
    protected virtual void OnNumChanged()
    {
        if (ChangeNum != null)
        {
            ChangeNum();
        }
    }

    protected virtual void OnMoneyChanged()
    {
        if (ChangeMoneyNum != null)
        {
            ChangeMoneyNum();
        }
    }

    #endregion

    #region 道具管理

    /// <summary>
    /// Prop counts by ID, filled lazily from per-prop keys; SaveGamePros writes back only the props
    /// held here.
    /// </summary>
    private Dictionary<int, int> _propData = new Dictionary<int, int>();

    /// <summary>
    /// The first access reads "Player_Prop_Prefix" plus the ID from UserDefault and caches it, so
    /// later reads and edits skip storage until the next save.
    /// </summary>
    public int GetGameProCount(int propID)
    {
        int count = 0;
        if (_propData.TryGetValue(propID, out count))
        {
            return count; 
        }
        else
        {
            count = UserDefault.getInstance().getIntegerForKey("Player_Prop_Prefix" + propID);
            _propData.Add(propID, count); 
            return count;
        }
    }

    /// <summary>
    /// Reads through GetGameProCount, so an uncached prop starts from its saved value rather than
    /// 0.
    /// </summary>
    public void AddGameProCount(int propID, int count)
    {
        int oldCount = GetGameProCount(propID);
        oldCount += count;
        _propData[propID] = oldCount; 
    }

    /// <summary>
    /// Refuses to go below zero: with 2 held, removing 3 logs an error and leaves 2, while removing
    /// exactly 2 leaves 0.
    /// </summary>
    public void MinusGameProCount(int propID, int count)
    {
        int oldCount = GetGameProCount(propID);
        if (oldCount >= count)
        {
            _propData[propID] = oldCount - count; 
        }
        else
        {
            Debug.LogError(" MinusGameProCount Count Error !!! Please Check"); 
        }
    }

    #endregion

    #region 仓库数据管理

    private Dictionary<MineType, WarehouseItem> _wareHouseData = new Dictionary<MineType, WarehouseItem>();

    /// <summary>
    /// Never returns null. A missing mine type gets a clone of LWarehouseManager.warehouseData
    /// stored and returned, so a read can add a warehouse that SaveWarehouseData will persist.
    /// </summary>
    public WarehouseItem GetWarehouseByID(MineType mineType)
    {
        WarehouseItem item;
        if (_wareHouseData.TryGetValue(mineType, out item))
        {
            return item;
        }
        else
        {
            item = new WarehouseItem();
            item.Clone(LWarehouseManager.warehouseData); 
            _wareHouseData.Add(mineType, item); 
            return item; 
        }
    }

    /// <summary>
    /// Without ignoreManager, extraction is returned only when a manager's _assignObjectID equals
    /// the warehouse's index; otherwise a fresh BigNumber is returned.
    /// </summary>
    public BigNumber GetExtractionByID(MineType mineType, bool ignoreManager = false)
    {
        WarehouseItem item = GetWarehouseByID(mineType);
        if (item != null)
        {
            if (ignoreManager || GetManagerItem(mineType, item.index) != null)
            {
                return LWarehouseManager.GetExtraction(item);
            }
        }

        return new BigNumber(); 
    }

    #endregion

    #region 本地存档操作

    /// <summary>
    /// With no saved coin string, coins start as BigNumber(1000, 1) and money as 10, ignoring any
    /// saved money. Otherwise the first two "===" tokens are read as the coin's number and units.
    /// </summary>
    private void ParseCoinAndMoney()
    {
        string coinData = UserDefault.getInstance().getStringForKey("Player_Game_Coin");
        int gameMoney = UserDefault.getInstance().getIntegerForKey("Player_Game_Money");
        if (string.IsNullOrEmpty(coinData))
        {
            _gameCoin = new BigNumber(1 * 1000, 1);
            _gameMoney = 10;
        }
        else
        {
            string[] dataArray = Regex.Split(coinData, "===", RegexOptions.IgnoreCase);
            _gameCoin = new BigNumber(double.Parse(dataArray[0]), int.Parse(dataArray[1]));
            _gameMoney = gameMoney;
        }
    }

    /// <summary>
    /// Each record has four fields: mine type, level, transportation number and transportation
    /// units. The warehouse is rebuilt from the template with the saved level. The saved
    /// transportation goes into the coin balance through PlusGameCoin, not back into the warehouse,
    /// which also fires ChangeNum and the achievement.
    /// </summary>
    private void ParseWarehouseData()
    {
        int paramCount = 4;
        string data = UserDefault.getInstance().getStringForKey("Player_Warehouse_Key");
        if (!string.IsNullOrEmpty(data))
        {
            string[] dataArray = Regex.Split(data, "===", RegexOptions.IgnoreCase);
            for (int i = 0; i < dataArray.Length / paramCount; i++)
            {
                MineType mineType = (MineType)int.Parse(dataArray[paramCount * i]);
                int level = int.Parse(dataArray[paramCount * i + 1]);
                double transit = double.Parse(dataArray[paramCount * i + 2]);
                int transitUnits = int.Parse(dataArray[paramCount * i + 3]);

                WarehouseItem item = new WarehouseItem();
                item.Clone(LWarehouseManager.warehouseData);
                item.level = level;
                PlusGameCoin(new BigNumber(transit, transitUnits));
                _wareHouseData.Add(mineType, item); 
            }
        }
    }

    /// <summary>
    /// Records have nine fields in the order SaveWarehouseManagerData writes them. Buff value,
    /// effect time and cooldown are recomputed from title and buff kind through LWarehouseManager
    /// instead of being read back.
    /// </summary>
    private void ParseWarehouseManagerData()
    {
        int paramCount = 9;
        string data = UserDefault.getInstance().getStringForKey("Player_Warehouse_Manager_Key");
        if (!string.IsNullOrEmpty(data))
        {
            string[] dataArray = Regex.Split(data, "===", RegexOptions.IgnoreCase);
            for (int i = 0; i < dataArray.Length / paramCount; i++)
            {
                MineType mineType = (MineType)int.Parse(dataArray[paramCount * i]);
                int bufKind = int.Parse(dataArray[paramCount * i + 1]);
                int title = int.Parse(dataArray[paramCount * i + 2]);
                string name = dataArray[paramCount * i + 3];
                int time = int.Parse(dataArray[paramCount * i + 4]);
                int count = int.Parse(dataArray[paramCount * i + 5]);
                int status = int.Parse(dataArray[paramCount * i + 6]);
                int assignObjectID = int.Parse(dataArray[paramCount * i + 7]);
                int gender = int.Parse(dataArray[paramCount * i + 8]);

                float bufValue = LWarehouseManager.GetBufValue((EManagerBufKind)bufKind, title);
                int effectTime = LWarehouseManager.GetEffectTime(title);

                ManagerItem managerItem = new ManagerItem();
                managerItem._name = name;
                managerItem._count = count;
                managerItem._title = (EManagerTitle)title;
                managerItem._bufKind = (EManagerBufKind)bufKind;
                managerItem._gender = (EManagerGender)gender;
                managerItem._bufValue = bufValue;
                managerItem._timeLeftSec = time;
                managerItem._effectTimeSec = effectTime;
                managerItem._effectCoolTimeSec = effectTime * 3;
                managerItem._assignObjectID = assignObjectID;
                managerItem._status = (EManagerStatus)status;
                managerItem._type = EManagerType.Warehouse;
                if (!_warehouseManagerData.ContainsKey(mineType))
                    _warehouseManagerData[mineType] = new List<ManagerItem>();
                _warehouseManagerData[mineType].Add(managerItem);
            }
        }
    }

    /// <summary>
    /// An empty save leaves the map empty; GetHireManagerCount adds a 0 entry for a type on first
    /// use.
    /// </summary>
    private void ParseHireManagerCountData()
    {
        int paramCount = 2;
        string data = UserDefault.getInstance().getStringForKey("Hire_Warehouse_Manager_Count");
        if (!string.IsNullOrEmpty(data))
        {
            string[] dataArray = Regex.Split(data, "===", RegexOptions.IgnoreCase);
            for (int i = 0; i < dataArray.Length / paramCount; i++)
            {
                MineType mineType = (MineType)int.Parse(dataArray[paramCount * i]);
                int count = int.Parse(dataArray[paramCount * i + 1]);
                _hireManagerData.Add(mineType, count);
            }
        }
    }
    #endregion

    #region 经理相关
    /// <summary>
    /// _assignObjectID 0 marks a manager as unbound, and RemoveManager drops a type's key once its
    /// list is empty.
    /// </summary>
    private Dictionary<MineType, List<ManagerItem>> _warehouseManagerData = new Dictionary<MineType, List<ManagerItem>>();
    /// <summary>
    /// Hire total per mine type, used as the next manager's _count and as the input to the hire
    /// cost.
    /// </summary>
    private Dictionary<MineType, int> _hireManagerData = new Dictionary<MineType, int>();
    /// <summary>
    /// Buff kinds a new warehouse manager can roll, filled by LoadDataMgr.
    /// </summary>
    private List<EManagerBufKind> buffs = new List<EManagerBufKind>();

    public ManagerItem GetManagerItem(MineType mineType, int assignObjectID)
    {
        if (_warehouseManagerData.ContainsKey(mineType))
        {
            foreach (var item in _warehouseManagerData[mineType])
            {
                if (item._assignObjectID == assignObjectID)
                {
                    return item;
                }
            }
        }

        return null;
    }

    public void GetWarehouseManagerList(MineType mineType, ref List<ManagerItem> list)
    {
        if (_warehouseManagerData.ContainsKey(mineType))
        {
            foreach (var item in _warehouseManagerData[mineType])
            {
                list.Add(item);
            }
        }
    }

    /// <summary>
    /// Picks a title from 0 to 2, a gender from 0 to 1 and a buff from buffs; Unity's integer
    /// Random.Range excludes its upper bound. The cooldown is three times the effect time. _count
    /// takes the number of earlier hires before PlusHireCount raises it.
    /// </summary>
    public void AddNewHireManager(MineType mineType, ref ManagerItem managerItem)
    {
        int titleIndex = UnityEngine.Random.Range(0, 3);
        int genderIndex = UnityEngine.Random.Range(0, 2);
        int randomIndex = UnityEngine.Random.Range(0, buffs.Count); 
        EManagerBufKind bufKind = buffs[randomIndex]; 

        float bufValue = LWarehouseManager.GetBufValue(bufKind, titleIndex);
        int effectTime = LWarehouseManager.GetEffectTime(titleIndex);

        managerItem = new ManagerItem(); 
        managerItem._name = LNameManager.GetRandomName(); 
        managerItem._count = GetHireManagerCount(mineType);
        managerItem._title = (EManagerTitle)titleIndex;
        managerItem._gender = (EManagerGender)genderIndex;
        managerItem._bufKind = bufKind;
        managerItem._bufValue = bufValue;
        managerItem._timeLeftSec = effectTime;
        managerItem._effectTimeSec = effectTime;
        managerItem._effectCoolTimeSec = effectTime * 3;
        managerItem._assignObjectID = 0;
        managerItem._status = EManagerStatus.Idle; 
        managerItem._type = EManagerType.Warehouse;
        if (!_warehouseManagerData.ContainsKey(mineType))
            _warehouseManagerData[mineType] = new List<ManagerItem>();
        _warehouseManagerData[mineType].Add(managerItem); 

        PlusHireCount(mineType);
    }

    /// <summary>
    /// Frees the first manager bound to assignObjectID and zeroes its remaining time if its effect
    /// is running.
    /// </summary>
    public void UnassignedManager(MineType mineType, int assignObjectID)
    {
        if (_warehouseManagerData.ContainsKey(mineType))
        {
            foreach (var item in _warehouseManagerData[mineType])
            {
                if (item._assignObjectID == assignObjectID)
                {
                    item._assignObjectID = 0;
                    if (item._status == EManagerStatus.InEffect)
                        item._timeLeftSec = 0;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Releases the object's current manager, then binds the new one only if it belongs to this
    /// mine type. Requires a manager list for mineType, because the indexer throws
    /// KeyNotFoundException otherwise.
    /// </summary>
    public void AssignedManager(MineType mineType, ManagerItem manager, int assignID)
    {
        UnassignedManager(mineType, assignID);

        if (_warehouseManagerData[mineType].Contains(manager))
        {
            manager._assignObjectID = assignID;
        }
    }

    /// <summary>
    /// Breaks right after Remove, so the foreach never advances over the changed list; an emptied
    /// list removes the key.
    /// </summary>
    public void RemoveManager(MineType mineType, ManagerItem manager)
    {
        if (_warehouseManagerData.ContainsKey(mineType))
        {
            foreach (var item in _warehouseManagerData[mineType])
            {
                if (item == manager)
                {
                    _warehouseManagerData[mineType].Remove(item);
                    if (_warehouseManagerData[mineType].Count == 0)
                        _warehouseManagerData.Remove(mineType);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The cost is looked up by the number of managers hired so far for this type.
    /// </summary>
    public BigNumber GetHireManagerCost(MineType mineType)
    {
        return LWarehouseManager.GetHireManagerCost(GetHireManagerCount(mineType));
    }

    public int GetHireManagerCount(MineType mineType)
    {
        int count = 0;
        if (_hireManagerData.TryGetValue(mineType, out count))
        {
            return count;
        }
        else
        {
            _hireManagerData[mineType] = 0;
            return 0;
        }
    }

    private void PlusHireCount(MineType mineType)
    {
        int count = GetHireManagerCount(mineType);
        _hireManagerData[mineType] = count + 1;
    }

    #endregion

    #region 本地存档操作

    /// <summary>
    /// ParseCoinAndMoney reads this coin key back as number and units split by "===".
    /// </summary>
    private void SaveCoinAndMoney()
    {
        _gameCoin.Save("Player_Game_Coin");
        UserDefault.getInstance().setIntegerForKey("Player_Game_Money", _gameMoney);
    }

    /// <summary>
    /// Goes through GetWarehouseByID, so upgrading an unseen mine type first creates its warehouse.
    /// </summary>
    public void Upgrade(MineType mineType, int level)
    {
        WarehouseItem item = GetWarehouseByID(mineType);
        if(item != null)
        {
            item.AddLevel(level);
        }
    }

    /// <summary>
    /// This running total is what SaveWarehouseData stores as the transportation fields. A missing
    /// warehouse is created first.
    /// </summary>
    public void AddTotalTransportation(MineType mineType, BigNumber num)
    {
        WarehouseItem item = GetWarehouseByID(mineType);
        if (item != null)
        {
            item.AddTransportation(num);
        }
    }

    public void MinusTotalTransportation(MineType mineType, BigNumber num)
    {
        WarehouseItem item = GetWarehouseByID(mineType);
        if (item != null)
        {
            item.MinusTransportation(num);
        }
    }

    /// <summary>
    /// Writes one four-field record per mine type, with separators only between records, matching
    /// ParseWarehouseData.
    /// </summary>
    private void SaveWarehouseData()
    {
        StringBuilder sb = new StringBuilder();
        int i = 0;
        int count = _wareHouseData.Count;
        foreach(KeyValuePair<MineType, WarehouseItem> item in _wareHouseData)
        {
            WarehouseItem warehouseItem = item.Value;
            i++; 
            sb.AppendFormat("{0}" + "===" + "{1}" + "===" + "{2}" + "===" + "{3}", (int)item.Key, warehouseItem.level, warehouseItem.totalTransportation.number, warehouseItem.totalTransportation.units);
            if (i < count) sb.Append("===");
        }
        UserDefault.getInstance().setStringForKey("Player_Warehouse_Key", sb.ToString());
    }

    /// <summary>
    /// Writes nine fields per manager in the order ParseWarehouseManagerData reads them. Groups and
    /// records share one separator, so the stream is read back purely by count.
    /// </summary>
    private void SaveWarehouseManagerData()
    {
        StringBuilder sb = new StringBuilder();
        int i = 0; 
        int count = _warehouseManagerData.Count;
        foreach (KeyValuePair<MineType, List<ManagerItem>> item in _warehouseManagerData)
        {
            int j = 0; 
            foreach(var manager in item.Value)
            {
                j++;
                sb.AppendFormat("{0}" + "===" + "{1}" + "===" + "{2}" + "===" + "{3}" + "===" + "{4}" + "===" + "{5}" + "===" + "{6}" + "===" + "{7}" + "===" + "{8}", 
                (int)item.Key, (int)manager._bufKind, (int)manager._title, manager._name, manager._timeLeftSec, manager._count, (int)manager._status, manager._assignObjectID, (int)manager._gender);
                if (j < item.Value.Count) sb.Append("===");
            }
            i++;
            if (i < count) sb.Append("===");
        }
        UserDefault.getInstance().setStringForKey("Player_Warehouse_Manager_Key", sb.ToString());
    }

    private void SaveHireManagerCountData()
    {
        StringBuilder sb = new StringBuilder();
        int i = 0;
        int count = _hireManagerData.Count;
        foreach(KeyValuePair<MineType, int> item in _hireManagerData)
        {
            i++;
            sb.AppendFormat("{0}{1}{2}", ((int)item.Key), "===", item.Value);
            if (i < count) sb.Append("===");
        }
        UserDefault.getInstance().setStringForKey("Hire_Warehouse_Manager_Count", sb.ToString());
    }

    /// <summary>
    /// Writes each cached prop under "Player_Prop_Prefix" plus its ID; props not read during this
    /// run keep their stored values.
    /// </summary>
    private void SaveGamePros()
    {
        foreach (var propItem in _propData)
        {
            UserDefault.getInstance().setIntegerForKey("Player_Prop_Prefix" + propItem.Key, propItem.Value);
        }
    }
    #endregion

    /// <summary>
    /// Ticks each warehouse manager of each mine type once per call.
    /// </summary>
    public void UpdateSec()
    {
        foreach (var managers in _warehouseManagerData.Values)
        {
            foreach (var manager in managers)
            {
                manager.UpdateSec(); 
            }
        }
    }
}
