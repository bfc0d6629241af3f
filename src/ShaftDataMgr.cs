/*
 * Keeps, per mine type, the shaft list, the hired shaft managers and a running hire total. It
 * saves each of the three to UserDefault as a flat string of fields joined by "===". LoadDataMgr
 * fills the buff pool and parses the three saved strings, and SaveDataMgr writes them back in the
 * same field order, so each parse and save pair must change together. Shaft lookups, upgrades and
 * collected-coin changes work on _shaftData, while hiring, binding and removing managers work on
 * _shaftManagerData and raise _hireManagerData. Extraction for a mine type counts a shaft only
 * when some manager's assign ID equals that shaft's index, unless the caller passes ignoreManager.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

public class ShaftDataMgr : DataInterface {

    /// <summary>
    /// Must run before AddNewHireManager, which picks a random entry from buffs and would index an
    /// empty list otherwise.
    /// </summary>
    public void LoadDataMgr()
    {
        buffs.Add(EManagerBufKind.UpgradeCost);
        buffs.Add(EManagerBufKind.MovementSpeed);
        buffs.Add(EManagerBufKind.MiningSpeed);
        ParseShaftData();
        ParseShaftManagerData();
        ParseHireManagerCountData();
    }

    public void SaveDataMgr()
    {
        SaveShaftData();
        SaveShaftManagerData();
        SaveHireManagerCountData();
    }

    #region 数据管理
    /// <summary>
    /// List position and ShaftItem.index are separate keys: the collect-coin methods index the list
    /// by position, while GetShaftItemByIDAndIndex and Upgrade search by the index field.
    /// </summary>
    private Dictionary<MineType,List<ShaftItem>> _shaftData = new Dictionary<MineType, List<ShaftItem>>();
    /// <summary>
    /// A manager is bound to a shaft when its _assignObjectID equals that shaft's index; 0 marks it
    /// unbound.
    /// </summary>
    private Dictionary<MineType, List<ManagerItem>> _shaftManagerData = new Dictionary<MineType, List<ManagerItem>>();
    /// <summary>
    /// Running hire total per mine type; it numbers each new manager and is the input to the hire
    /// cost.
    /// </summary>
    private Dictionary<MineType, int> _hireManagerData = new Dictionary<MineType,int>();
    private List<EManagerBufKind> buffs = new List<EManagerBufKind>();

    /// <summary>
    /// Appends without clearing the caller's list; the entries are the stored ManagerItem objects,
    /// so edits to them change this manager's state.
    /// </summary>
    public void GetShaftManagerList(MineType mineType, ref List<ManagerItem> list)
    {
        if (_shaftManagerData.ContainsKey(mineType))
        {
            foreach (var item in _shaftManagerData[mineType])
            {
                list.Add(item); 
            }
        }
    }

    /// <summary>
    /// Returns the first manager bound to assignObjectID, or null when none is bound or the mine
    /// type has no managers.
    /// </summary>
    public ManagerItem GetManagerItem(MineType mineType, int assignObjectID)
    {
        if (_shaftManagerData.ContainsKey(mineType))
        {
            foreach (var item in _shaftManagerData[mineType])
            {
                if (item._assignObjectID == assignObjectID)
                {
                    return item; 
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Frees only the first manager bound to assignObjectID; if its effect is running, its
    /// remaining time is set to 0.
    /// </summary>
    public void UnassignedManager(MineType mineType, int assignObjectID)
    {
        if (_shaftManagerData.ContainsKey(mineType))
        {
            foreach (var item in _shaftManagerData[mineType])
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
    /// Releases the object's current manager first, then binds the new one only if it is in this
    /// mine type's list. Requires a manager list for mineType, since the dictionary indexer throws
    /// KeyNotFoundException otherwise. The manager's own earlier binding is overwritten without the
    /// InEffect reset that UnassignedManager applies.
    /// </summary>
    public void AssignedManager(MineType mineType, ManagerItem manager, int assignID)
    {
        UnassignedManager(mineType, assignID);

        if (_shaftManagerData[mineType].Contains(manager))
        {
            manager._assignObjectID = assignID;
        }
    }

    /// <summary>
    /// Matches by reference and breaks right after Remove, so the foreach never advances over the
    /// changed list. An emptied list drops the whole key, so ContainsKey checks treat the type as
    /// having no managers.
    /// </summary>
    public void RemoveManager(MineType mineType, ManagerItem manager)
    {
        if (_shaftManagerData.ContainsKey(mineType))
        {
            foreach (var item in _shaftManagerData[mineType])
            {
                if (item == manager)
                {
                    _shaftManagerData[mineType].Remove(item);
                    if (_shaftManagerData[mineType].Count == 0)
                        _shaftManagerData.Remove(mineType);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Clears the caller's list, then copies in the stored shafts. A mine type with no shafts yet
    /// gets a clone of the default shaft stored and returned, so the first call creates the first
    /// shaft.
    /// </summary>
    public void GetShaftDataList(MineType mineType, ref List<ShaftItem> list)
    {
        list.Clear();
        if (_shaftData.ContainsKey(mineType))
        {
            foreach (ShaftItem item in _shaftData[mineType])
            {
                list.Add(item);
            }
        }
        else
        {
            ShaftItem newItem = new ShaftItem();
            newItem.Clone(LShaftManager.GetDefaultShaftItem());
            if (!_shaftData.ContainsKey(mineType))
                _shaftData[mineType] = new List<ShaftItem>(); 
            _shaftData[mineType].Add(newItem); 
            list.Add(newItem);
        }
    }

    /// <summary>
    /// Sums LShaftManager.GetExtraction over the type's shafts. Without ignoreManager, a shaft
    /// counts only if a manager is bound to its index. For example, with shafts indexed 1 and 2 and
    /// a manager bound only to 1, the result is shaft 1's extraction alone.
    /// </summary>
    public BigNumber GetExtractionByID(MineType mineType, bool ignoreManager = false)
    {
        BigNumber total = new BigNumber();

        if (_shaftData.ContainsKey(mineType))
        {
            foreach (var item in _shaftData[mineType])
            {
                if (ignoreManager || GetManagerItem(mineType, item.index) != null)
                {
                    total.Add(LShaftManager.GetExtraction(item));
                }
            }
        }
        return total;
    }

    /// <summary>
    /// Reports 1 for a mine type with no stored shafts, matching the default shaft that
    /// GetShaftDataList creates on first use.
    /// </summary>
    public int GetShaftCount(MineType mineType)
    {
        if (_shaftData.ContainsKey(mineType))
            return _shaftData[mineType].Count;
        return 1;
    }

    public ShaftItem GetShaftItemByIDAndIndex(MineType mineType, int index)
    {
        if (_shaftData.ContainsKey(mineType))
        {
            foreach (ShaftItem item in _shaftData[mineType])
            {
                if (item.index == index)
                    return item;
            }
        }
        return null; 
    }

    /// <summary>
    /// Gives the same result as GetShaftCount, including 1 for an unknown mine type.
    /// </summary>
    public int GetShaftListCount(MineType mineType)
    {
        if (_shaftData.ContainsKey(mineType))
            return _shaftData[mineType].Count;
        return 1; 
    }

    /// <summary>
    /// index is a list position, not ShaftItem.index. It must be in range, because the list indexer
    /// is evaluated before the null test. An unknown mine type yields a fresh BigNumber.
    /// </summary>
    public BigNumber GetCollectCoin(MineType mineType, int index)
    {
        BigNumber collect = new BigNumber();
        if (_shaftData.ContainsKey(mineType) && _shaftData[mineType][index] != null)
        {
            collect.SetNumber(_shaftData[mineType][index].collect);
        }
        return collect;
    }

    /// <summary>
    /// Also addresses the shaft by list position; this and MinusCollectCoin do nothing for an
    /// unknown mine type.
    /// </summary>
    public void AddCollectCoin(MineType mineType, int index, BigNumber value)
    {
        if (_shaftData.ContainsKey(mineType) && _shaftData[mineType][index] != null)
        {
            _shaftData[mineType][index].AddCollectCoin(value);
        }
    }

    public void MinusCollectCoin(MineType mineType, int index, BigNumber value)
    {
        if (_shaftData.ContainsKey(mineType) && _shaftData[mineType][index] != null)
        {
            _shaftData[mineType][index].MinusCollectCoin(value);
        }
    }

    /// <summary>
    /// Finds the shaft by its index field and passes level to AddLevel; an index with no shaft is
    /// ignored.
    /// </summary>
    public void Upgrade(MineType mineType, int shaftIndex, int level)
    {
        ShaftItem item = GetShaftItemByIDAndIndex(mineType, shaftIndex);
        if (item != null)
        {
            item.AddLevel(level);
        }
    }

    /// <summary>
    /// Stores a clone of the template's item at level 1; this counts as one unlock achievement.
    /// </summary>
    public void UnlockShaftByIndex(MineType mineType, int index)
    {
        var item = new ShaftItem();
        item.Clone(LShaftManager.GetShaftItem(index));
        item.level = 1;
        if (!_shaftData.ContainsKey(mineType))
            _shaftData[mineType] = new List<ShaftItem>();
        _shaftData[mineType].Add(item);
        ZGameDataMgr._achievementMgr.CompleteAchievement(AchievementType.UNLOCK_MINESHAFT, 1);
    }
    #endregion

    #region 经理所相关

    /// <summary>
    /// Rolls a title from 0 to 2, a buff from buffs and a gender from 0 to 1, since Unity's integer
    /// Random.Range excludes the upper bound. Buff value and effect time are then derived from the
    /// title. The manager starts idle and unbound, with a full timer and a cooldown three times the
    /// effect time, so a 30-second effect gives 90. _count is the hire total before this hire, so
    /// the first hire gets 0. PlusHireCount then raises the total, and with it the next hire cost.
    /// </summary>
    public void AddNewHireManager(MineType mineType,ref ManagerItem managerItem)
    {
        int titleIndex = UnityEngine.Random.Range(0, 3);
        int randomIndex = UnityEngine.Random.Range(0, buffs.Count);
        EManagerBufKind bufKind = buffs[randomIndex]; 
        int genderIndex = UnityEngine.Random.Range(0, 2);

        float bufValue = LShaftManager.GetBufValue(bufKind, titleIndex);
        int effectTime = LShaftManager.GetEffectTime(titleIndex);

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
        managerItem._type = EManagerType.Shaft;

        if (!_shaftManagerData.ContainsKey(mineType))
            _shaftManagerData[mineType] = new List<ManagerItem>(); 
        _shaftManagerData[mineType].Add(managerItem);

        PlusHireCount(mineType);
    }

    public BigNumber GetHireManagerCost(MineType mineType)
    {
        return LShaftManager.GetHireManagerCost(GetHireManagerCount(mineType));
    }

    /// <summary>
    /// Reading also writes: a mine type never seen gets an entry of 0, which
    /// SaveHireManagerCountData then persists.
    /// </summary>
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

    /// <summary>
    /// Goes through GetHireManagerCount, so a missing entry starts from 0 instead of throwing.
    /// </summary>
    private void PlusHireCount(MineType mineType)
    {
        int count = GetHireManagerCount(mineType);
        _hireManagerData[mineType] = count + 1; 
    }
    #endregion

    #region 本地存档操作

    /// <summary>
    /// Each record has five fields: mine type, shaft index, level, collect number and collect
    /// units. Integer division drops a trailing partial record, so 11 tokens give two shafts. Each
    /// shaft is rebuilt from the template for its index, so only level and collected coin come from
    /// the save.
    /// </summary>
    private void ParseShaftData()
    {
        int paramCount = 5;
        string data = UserDefault.getInstance().getStringForKey("Player_Shaft_Key");
        if (!string.IsNullOrEmpty(data))
        {
            string[] dataArray = Regex.Split(data, "===", RegexOptions.IgnoreCase);
            for (int i = 0; i < dataArray.Length / paramCount; i++)
            {
                MineType mineType = (MineType)int.Parse(dataArray[paramCount * i]);
                int index = int.Parse(dataArray[paramCount * i + 1]);
                int level = int.Parse(dataArray[paramCount * i + 2]);
                double collectNum = double.Parse(dataArray[paramCount * i + 3]);
                int collectUnits = int.Parse(dataArray[paramCount * i + 4]);

                ShaftItem item = new ShaftItem();
                item.Clone(LShaftManager.GetShaftItem(index));
                item.level = level;
                // The saved amount is added onto whatever collect value the cloned template
                // carries.
                item.AddCollectCoin(new BigNumber(collectNum, collectUnits));
                if (!_shaftData.ContainsKey(mineType))
                    _shaftData[mineType] = new List<ShaftItem>(); 
                _shaftData[mineType].Add(item);
            }
        }
    }

    /// <summary>
    /// Records have nine fields in the order SaveShaftManagerData writes them. Buff value, effect
    /// time and cooldown are not read back; they are recomputed from the saved title and buff kind.
    /// Name, count, time left, status, binding and gender come from the save.
    /// </summary>
    private void ParseShaftManagerData()
    {
        int paramCount = 9;
        string data = UserDefault.getInstance().getStringForKey("Player_Shaft_Manager_Key");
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

                float bufValue = LShaftManager.GetBufValue((EManagerBufKind)bufKind, title);
                int effectTime = LShaftManager.GetEffectTime(title);

                ManagerItem managerItem = new ManagerItem();
                managerItem._name = name;
                managerItem._count = count;
                managerItem._title = (EManagerTitle)title;
                managerItem._gender = (EManagerGender)gender;
                managerItem._bufKind = (EManagerBufKind)bufKind;
                managerItem._bufValue = bufValue;
                managerItem._timeLeftSec = time;
                managerItem._effectTimeSec = effectTime;
                managerItem._effectCoolTimeSec = effectTime * 3;
                managerItem._assignObjectID = assignObjectID;
                managerItem._status = (EManagerStatus)status;
                managerItem._type = EManagerType.Shaft; 
                if (!_shaftManagerData.ContainsKey(mineType))
                    _shaftManagerData[mineType] = new List<ManagerItem>(); 
                _shaftManagerData[mineType].Add(managerItem);
            }
        }
    }

    /// <summary>
    /// Each record is a mine type and its hire total. An empty save seeds Gold with 0.
    /// </summary>
    private void ParseHireManagerCountData()
    {
        int paramCount = 2;
        string data = UserDefault.getInstance().getStringForKey("Hire_Shaft_Manager_Count");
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
        else
        {
            _hireManagerData.Add(MineType.Gold, 0);
        }
    }

    /// <summary>
    /// Writes every shaft of every mine type as one flat token stream. Separators go between
    /// records and between mine-type groups but not at the end, so ParseShaftData can read it back
    /// purely by counting five tokens per shaft. With no shafts, the key is set to an empty string.
    /// </summary>
    private void SaveShaftData()
    {
        StringBuilder sb = new StringBuilder();
        int i = 0;
        int count = _shaftData.Count;
        foreach (KeyValuePair<MineType, List<ShaftItem>> item in _shaftData)
        {
            int j = 0;
            foreach (var shaft in item.Value)
            {
                j++; 
                sb.AppendFormat("{0}==={1}==={2}==={3}==={4}", (int)item.Key, shaft.index, shaft.level, shaft.collect.number, shaft.collect.units);
                if (j < item.Value.Count) sb.Append("===");
            }
            i++;
            if (i < count) sb.Append("===");
        }
        UserDefault.getInstance().setStringForKey("Player_Shaft_Key", sb.ToString());
    }

    /// <summary>
    /// Uses the same layout as SaveShaftData with nine fields per manager. The field order here
    /// must match the positions read in ParseShaftManagerData.
    /// </summary>
    private void SaveShaftManagerData()
    {
        StringBuilder sb = new StringBuilder();
        int i = 0;
        int count = _shaftManagerData.Count;
        foreach(KeyValuePair<MineType, List<ManagerItem>> item in _shaftManagerData)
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
        UserDefault.getInstance().setStringForKey("Player_Shaft_Manager_Key", sb.ToString());
    }

    private void SaveHireManagerCountData()
    {
        StringBuilder sb = new StringBuilder();
        int i = 0;
        int count = _hireManagerData.Count;
        foreach (KeyValuePair<MineType, int> item in _hireManagerData)
        {
            i++;
            sb.AppendFormat("{0}{1}{2}", ((int)item.Key), "===", item.Value);
            if (i < count) sb.Append("===");
        }
        UserDefault.getInstance().setStringForKey("Hire_Shaft_Manager_Count", sb.ToString());
    }
    #endregion

    /// <summary>
    /// Ticks every manager of every mine type once per call through ManagerItem.UpdateSec.
    /// </summary>
    public void UpdateSec()
    {
        foreach(var managers in _shaftManagerData.Values)
        {
            foreach(var manager in managers)
            {
                manager.UpdateSec(); 
            }
        }
    }
}
