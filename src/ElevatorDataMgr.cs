/*
 * Holds the state of each mine's elevator (level, loaded coin and stored coin), the managers hired
 * for each mine, and how many times a manager has been hired there, and stores all three in
 * UserDefault as "===" separated strings. LoadDataMgr fills the buff kinds a new hire can roll,
 * then parses each key. SaveDataMgr writes the keys back, and each Save method's field order must
 * match the indexes its Parse method reads. Gameplay code moves coin through the Add and Minus
 * methods, assigns managers to an elevator index, and calls UpdateSec each tick so every manager's
 * timers advance. An elevator for a mine not seen before is created on demand from
 * LElevatorManager.elevatorData.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using UnityEngine;

public class ElevatorDataMgr : DataInterface
{
    /// <summary>
    /// The pool AddNewHireManager picks from at random. Only LoadDataMgr fills it, and it appends
    /// on every call.
    /// </summary>
    private List<EManagerBufKind> buffs = new List<EManagerBufKind>();
    // property
    private Dictionary<MineType, ElevatorItem> _elevatorDatas = new Dictionary<MineType, ElevatorItem>();
    /// <summary>
    /// Managers for each mine. RemoveManager deletes a mine's key once its list is empty.
    /// </summary>
    private Dictionary<MineType, List<ManagerItem>> _eleManagerData = new Dictionary<MineType, List<ManagerItem>>();
    /// <summary>
    /// Hire count for each mine. It sets the cost of the next hire and is copied into each new
    /// manager's _count.
    /// </summary>
    private Dictionary<MineType, int> _hireManagerData = new Dictionary<MineType, int>();
    #region DataManager
    public void LoadDataMgr()
    {
        buffs.Add(EManagerBufKind.UpgradeCost);
        buffs.Add(EManagerBufKind.MovementSpeed);
        buffs.Add(EManagerBufKind.LoadingSpeed);

        ParseElevatorData();
        ParseElevatorManagerData();
        ParseHireManagerCountData();
    }

    public void SaveDataMgr()
    {
        SaveElevatorData();
        SaveElevatorManagerData();
        SaveHireManagerCountData();
    }
    #endregion

    /*生成数据*/
    public void ParseElevatorData()
    {
        // Six tokens per elevator:
        // type===level===loadNumber===loadUnits===storeNumber===storeUnits, for example
        // "0===3===1.5===2===4===1".
        int arrayLength = 6;
        string elevatorData = UserDefault.getInstance().getStringForKey("Player_Elevator_Key");
        if (!string.IsNullOrEmpty(elevatorData))            
        {
            string[] dataSplitArray = Regex.Split(elevatorData, "===", RegexOptions.IgnoreCase);
            for (int i = 0; i < (dataSplitArray.Length) / arrayLength; i++)
            {
                MineType type = (MineType)int.Parse(dataSplitArray[arrayLength * i]);
                int level = int.Parse(dataSplitArray[arrayLength * i + 1]);
                double loadNum = double.Parse(dataSplitArray[arrayLength * i + 2]);
                int loadUnit = int.Parse(dataSplitArray[arrayLength * i + 3]);
                double storeNum = double.Parse(dataSplitArray[arrayLength * i + 4]);
                int storeUnit = int.Parse(dataSplitArray[arrayLength * i + 5]);

                ElevatorItem item = new ElevatorItem();
                item.Clone(LElevatorManager.elevatorData);
                item.level = level;
                BigNumber curLoadGameCoin = new BigNumber(loadNum, loadUnit);             
                BigNumber curStoreGameCoin = new BigNumber(storeNum, storeUnit);              
                // The saved load amount is not restored as load. It is added to the saved store
                // amount, and the sum goes into stored coin.
                item.AddStoreGameCoin(curLoadGameCoin.Add(curStoreGameCoin));
                // Dictionary.Add throws on a repeated mine type, so the saved string has to list
                // each mine once.
                _elevatorDatas.Add(type, item);
            }
        }
    }

    public void ParseElevatorManagerData()
    {
        // Nine tokens per manager: mine, buff kind, title, name, seconds left, hire count, status,
        // assigned id, gender. The name is stored as plain text, so a name containing "===" would
        // shift every later field.
        int arrayLength = 9;
        string eleManagerData = UserDefault.getInstance().getStringForKey("Player_Elevator_Manager_Key");
        if (!string.IsNullOrEmpty(eleManagerData))
        {
            string[] dataSplitArray = Regex.Split(eleManagerData, "===", RegexOptions.IgnoreCase);
            for (int i = 0; i < (dataSplitArray.Length) / arrayLength; i++)
            {
                MineType type = (MineType)int.Parse(dataSplitArray[arrayLength * i]);
                int bufKind = int.Parse(dataSplitArray[arrayLength * i + 1]);
                int title = int.Parse(dataSplitArray[arrayLength * i + 2]);
                string name = dataSplitArray[arrayLength * i + 3];
                int timeLeftSec = int.Parse(dataSplitArray[arrayLength * i + 4]);
                int count = int.Parse(dataSplitArray[arrayLength * i + 5]);
                int effectStatus = int.Parse(dataSplitArray[arrayLength * i + 6]);
                int assignObjectID = int.Parse(dataSplitArray[arrayLength * i + 7]);
                int gender = int.Parse(dataSplitArray[arrayLength * i + 8]);

                // Buff value and effect time are not saved. They are recomputed from the buff kind
                // and title, so changes to LElevatorManager's values apply to managers already
                // saved.
                float bufValue = LElevatorManager.GetBufValue((EManagerBufKind)bufKind, title);
                int effectTime = LElevatorManager.GetEffectTime(title);

                ManagerItem item = new ManagerItem();

                item._name = name;
                item._count = count;
                item._title = (EManagerTitle)title;
                item._gender = (EManagerGender)gender;
                item._bufKind = (EManagerBufKind)bufKind;
                item._bufValue = bufValue;
                item._timeLeftSec = timeLeftSec;
                item._effectTimeSec = effectTime;
                // Cooldown is three times the effect time, so a 60-second effect gives a
                // 180-second cooldown, matching new hires.
                item._effectCoolTimeSec = effectTime * 3;
                item._assignObjectID = assignObjectID;
                item._status = (EManagerStatus)effectStatus;
                item._type = EManagerType.Elevator;

                if (!_eleManagerData.ContainsKey(type))
                {
                    _eleManagerData[type] = new List<ManagerItem>();
                }

                _eleManagerData[type].Add(item);
            }
        }
    }

    private void ParseHireManagerCountData()
    {
        // Stored as mine===count pairs; Add throws on a repeated mine.
        int arrayLength = 2;
        string hireCountData = UserDefault.getInstance().getStringForKey("Hire_Elevator_Manager_Count");
        if (!string.IsNullOrEmpty(hireCountData))
        {
            string[] dataSplitArray = Regex.Split(hireCountData, "===", RegexOptions.IgnoreCase);
            for (int i = 0; i < (dataSplitArray.Length) / arrayLength; i++)
            {
                MineType type = (MineType)int.Parse(dataSplitArray[arrayLength * i]);
                int count = int.Parse(dataSplitArray[arrayLength * i + 1]);
                _hireManagerData.Add(type, count);
            }
        }
    }

    /// <summary>
    /// 返回mineType已购买manager
    /// </summary>
    /// <param name="mineType"></param>
    /// <param name="list"></param>
    public void GetEleManagerList(MineType mineType, ref List<ManagerItem> list)
    {
        // Appends to the caller's list without clearing it. An unknown mine leaves the list
        // unchanged.
        if (_eleManagerData.ContainsKey(mineType))
        {
            foreach (ManagerItem item in _eleManagerData[mineType])
            {
                list.Add(item);
            }
        }
    }

    /// <summary>
    /// 购买mineType新的manager (Buy new Employee)
    /// </summary>
    /// <param name="mineType"></param>
    /// <param name="managerItem"></param>
    public void AddNewHireManager(MineType mineType, ref ManagerItem managerItem)
    {
        // Integer Random.Range excludes its upper bound, so title is 0 to 2, gender 0 or 1, and
        // the buff index covers every entry in buffs.
        int titleIndex = UnityEngine.Random.Range(0, 3);
        int gender = UnityEngine.Random.Range(0, 2);	// Male Female

        int buffsIndex = UnityEngine.Random.Range(0, buffs.Count);
        EManagerBufKind manBufKind = buffs[buffsIndex];

        float bufValue = LElevatorManager.GetBufValue(manBufKind, titleIndex);
        int effectTime = LElevatorManager.GetEffectTime(titleIndex);

        managerItem = new ManagerItem();
        managerItem._name = LNameManager.GetRandomName();
        // Takes the count before it is raised, so a mine's first manager gets 0 and its second
        // gets 1.
        managerItem._count = GetHireManagerCount(mineType);
        managerItem._title = (EManagerTitle)titleIndex;
        managerItem._gender = (EManagerGender)gender;

        managerItem._bufKind = manBufKind;
        managerItem._bufValue = bufValue;
        managerItem._timeLeftSec = effectTime;
        managerItem._effectTimeSec = effectTime;
        managerItem._effectCoolTimeSec = effectTime * 3;
        // New managers start unassigned and Idle, with their effect timer full; UnassignedManager
        // also uses 0 for no assignment.
        managerItem._assignObjectID = 0;
        managerItem._status = EManagerStatus.Idle;
        managerItem._type = EManagerType.Elevator;

        if (!_eleManagerData.ContainsKey(mineType))
        {
            _eleManagerData[mineType] = new List<ManagerItem>();
        }
        _eleManagerData[mineType].Add(managerItem);

        /*购买次数增添*/
        PlusHireCount(mineType);
    }

    /// <summary>
    /// 解职Manager
    /// </summary>
    /// <param name="mineType"></param>
    /// <param name="assignObjectID"></param>
    public void UnassignedManager(MineType mineType, int assignObjectID)
    {
        if (_eleManagerData.ContainsKey(mineType))
        {
            foreach (ManagerItem item in _eleManagerData[mineType])
            {
                // Clears only the first manager holding this id. If that manager was InEffect, its
                // time left is set to zero, which ends the effect.
                if (item._assignObjectID == assignObjectID)
                {
                    item._assignObjectID = 0;
                    if (item._status == EManagerStatus.InEffect)
                    {
                        item._timeLeftSec = 0;
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 派任Manager
    /// </summary>
    /// <param name="mineType"></param>
    /// <param name="manager"></param>
    /// <param name="assignID"></param>
    public void AssignedManager(MineType mineType, ManagerItem manager, int assignID)
    {
        // Frees the current holder of assignID first, so the elevator ends up with one manager. A
        // manager not in this mine's list is not assigned, but the previous holder is still
        // cleared.
        UnassignedManager(mineType, assignID);
        if (_eleManagerData[mineType].Contains(manager))
        {
            manager._assignObjectID = assignID;
        }
    }

    public void RemoveManager(MineType mineType, ManagerItem manager)
    {
        if (_eleManagerData.ContainsKey(mineType))
        {
            foreach (ManagerItem item in _eleManagerData[mineType])
            {
                if (item == manager)
                {
                    // The list changes during the foreach, and the break right after keeps the
                    // enumerator from advancing over the changed list.
                    _eleManagerData[mineType].Remove(item);
                    if (_eleManagerData[mineType].Count == 0)
                    {
                        _eleManagerData.Remove(mineType);
                    }
                    break;
                }
            }
        }
    }

    public void AddLoadNum(MineType mineType, BigNumber num)
    {
        // GetElevatorByID adds a default elevator for a mine it hasn't seen, so calling this for a
        // new mine creates and stores one.
        ElevatorItem mineData = GetElevatorByID(mineType);
        if (mineData != null)
        {
            mineData.AddLoadGameCoin(num);
        }
    }

    public void MinusLoadNum(MineType mineType, BigNumber num)
    {
        ElevatorItem mineData = GetElevatorByID(mineType);
        if (mineData != null)
        {
            mineData.MinusLoadGameCoin(num);
        }
    }

    /*增加载荷*/
    public void AddStoreNum(MineType mineType, BigNumber num)
    {
        ElevatorItem mineData = GetElevatorByID(mineType);
        if (mineData != null)
        {
            mineData.AddStoreGameCoin(num);
        }
    }

    /*减少载荷*/
    public void MinusStoreNum(MineType mineType, BigNumber num)
    {
        ElevatorItem mineData = GetElevatorByID(mineType);
        if (mineData != null)
        {
            mineData.MinusStoreGameCoin(num);
        }
    }

    /*增加等级*/
    public void Upgrade(MineType mineType, int level)
    {
        ElevatorItem mineData = GetElevatorByID(mineType);
        if (mineData != null)
        {
            mineData.AddLevel(level);
        }
    }

    /// <summary>
    /// 获取存储片数
    /// </summary>
    /// <param name="mineType"></param>
    /// <returns></returns>
    public BigNumber GetStoreNum(MineType mineType)
    {
        ElevatorItem mineData;
        // Unlike GetElevatorByID, this reads without creating an entry and returns an empty
        // BigNumber for an unknown mine.
        if(_elevatorDatas.TryGetValue(mineType, out mineData))
        {
            return mineData.storeGameCoin;
        }
        else
        {
            return new BigNumber();
        }
    }

    /// <summary>
    /// 电梯自动传送。
    /// </summary>
    /// <param name="mineType"></param>
    /// <param name="ignoreManager"></param>
    /// <returns></returns>
    public BigNumber GetExtractionByID(MineType mineType, bool ignoreManager = false)
    {
        ElevatorItem mineData = GetElevatorByID(mineType);
        if (mineData != null)
        {
            // Extraction only happens when a manager is assigned to this elevator's index, unless
            // ignoreManager is true; otherwise it returns an empty BigNumber.
            if (ignoreManager || GetManagerItem(mineType, mineData.index) != null)
            {
                return LElevatorManager.GetExtraction(mineData, mineType);
            }
        }
        return new BigNumber();
    }

    /// <summary>
    /// 枚举接口
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetEnumerator()
    {
        foreach (ElevatorItem item in this._elevatorDatas.Values)
        {
            yield return item;
        }
    }

    public ElevatorItem GetElevatorByID(MineType mineType)
    {
        ElevatorItem ele;
        if (_elevatorDatas.TryGetValue(mineType, out ele))
        {
            return ele;
        }
        // A new mine gets a fresh copy of the template, and it is saved on the next SaveDataMgr.
        ele = new ElevatorItem();
        ele.Clone(LElevatorManager.elevatorData);
        _elevatorDatas.Add(mineType, ele);
        return ele;
    }

    /// <summary>
    /// 根据Mine和Cell获取对应Manager
    /// </summary>
    /// <param name="mineType"></param>
    /// <param name="assignID"></param>
    /// <returns></returns>
    public ManagerItem GetManagerItem(MineType mineType, int assignID)
    {
        if (_eleManagerData.ContainsKey(mineType))
        {
            foreach (ManagerItem item in _eleManagerData[mineType])
            {
                // Returns the first match. Passing 0 matches any unassigned manager.
                if (item._assignObjectID == assignID)
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 雇佣Manager需要的花费
    /// </summary>
    /// <param name="mineType"></param>
    /// <returns></returns>
    public BigNumber GetHireManagerCost(MineType mineType)
    {
        return LElevatorManager.GetHireManagerCost(GetHireManagerCount(mineType));
    }

    /// <summary>
    /// 雇佣Manager次数
    /// </summary>
    /// <param name="mineType"></param>
    /// <returns></returns>
    public int GetHireManagerCount(MineType mineType)
    {
        int count = 0;
        if (_hireManagerData.TryGetValue(mineType, out count))
        {
            return count;
        }
        // Reading an unknown mine also stores a 0 entry, so that entry is saved as well.
        _hireManagerData[mineType] = 0;
        return 0;
    }

    /// <summary>
    /// 雇佣次数增加
    /// </summary>
    /// <param name="mineType"></param>
    private void PlusHireCount(MineType mineType)
    {
        int count = GetHireManagerCount(mineType);
        _hireManagerData[mineType] = count + 1;
    }

    #region SavePlayerElevatorData
    private void SaveElevatorData()
    {
        StringBuilder stringBuilder = new StringBuilder();
        int count = 0;
        int successCount = _elevatorDatas.Count;
        foreach (KeyValuePair<MineType, ElevatorItem> pair in _elevatorDatas)
        {
            ElevatorItem eleData = pair.Value;
            count++;
            // The six fields are in the order ParseElevatorData reads them.
            stringBuilder.AppendFormat("{0}==={1}==={2}==={3}==={4}==={5}",
            (int)pair.Key,
            eleData.level,
            pair.Value.loadGameCoin.number,
            pair.Value.loadGameCoin.units,
            pair.Value.storeGameCoin.number,
            pair.Value.storeGameCoin.units);

            if (count < successCount)
                stringBuilder.Append("===");
        }
        UserDefault.getInstance().setStringForKey("Player_Elevator_Key", stringBuilder.ToString());
    }

    private void SaveElevatorManagerData()
    {
        StringBuilder stringBuilder = new StringBuilder();
        int count = 0;
        int successCount = _eleManagerData.Count;
        foreach (KeyValuePair<MineType, List<ManagerItem>> pair in _eleManagerData)
        {
            // 保存道具
            int typeCount = 0;
            foreach (ManagerItem item in pair.Value)
            {
                typeCount++;
                // "===" goes between the managers of one mine and between mines, so the saved text
                // is a flat list with nine tokens per manager.
                stringBuilder.AppendFormat("{0}==={1}==={2}==={3}==={4}==={5}==={6}==={7}==={8}",
                    (int)pair.Key, (int)item._bufKind, (int)item._title, item._name, item._timeLeftSec, item._count, (int)item._status, item._assignObjectID, (int)item._gender);
                if (typeCount < pair.Value.Count)
                {
                    stringBuilder.Append("===");
                }
            }
            count++;

            if (count < successCount)
            {
                stringBuilder.Append("===");
            }
        }

        UserDefault.getInstance().setStringForKey("Player_Elevator_Manager_Key", stringBuilder.ToString());
    }

    private void SaveHireManagerCountData()
    {
        StringBuilder stringBuilder = new StringBuilder();
        int count = 0;
        int successCount = _hireManagerData.Count;
        foreach (KeyValuePair<MineType, int> pair in _hireManagerData)
        {
            count++;
            stringBuilder.AppendFormat("{0}==={1}",
            (int)pair.Key,
            pair.Value);
            if (count < successCount)
                stringBuilder.Append("===");
        }
        UserDefault.getInstance().setStringForKey("Hire_Elevator_Manager_Count", stringBuilder.ToString());
    }
 
    #endregion

    public void UpdateSec()
    {
        // Ticks every manager of every mine, whether assigned or not.
        foreach(List<ManagerItem> list in _eleManagerData.Values)
        {
            foreach (ManagerItem manItem in list)
            {
                manItem.UpdateSec();
            }
        }
    }
}
