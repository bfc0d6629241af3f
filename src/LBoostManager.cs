/*
 * Loads game configuration tables into static lookups and derives elevator values from them. Each
 * manager class has a static LoadDataMgr that asks CSVManager to read named tables, passing a
 * parse callback that turns each row's cells into numbers. Most parsers store the results in
 * static dictionaries, lists or struct fields. The elevator getters combine the base row with
 * per-level multipliers and threshold bonuses to compute load, loading speed, movement,
 * extraction, upgrade cost and hire cost for a given level. All state is static and shared, so the
 * getters only give meaningful results after the relevant tables have been parsed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class LBoostManager
{
    /// <summary>
    /// Boost entries keyed by the table's Id column, static and shared by every caller.
    /// </summary>
    static Dictionary<int, BoostItem> _boostItems = new Dictionary<int, BoostItem>();
    /// <summary>
    /// Purchase entries in the order the table's rows are enumerated.
    /// </summary>
    static List<PurcaseInfo> _purcaseInfos = new List<PurcaseInfo>();

    /// <summary>
    /// Each call reads both tables again; a second parse would Add boost Ids that are already
    /// present, and Dictionary.Add throws on a duplicate key.
    /// </summary>
    public static void LoadDataMgr()
    {
        CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("boost", ParseBoostFile);
        CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("Purchase", ParsePurchaseFile);
    }
    // 解析Boost配置表
    private static void ParseBoostFile(CSVTable tables)
    {
        // A missing table is logged and skipped, leaving the collection as it was.
        if (tables == null)
        {
            Debug.LogError("   tables  null  ");
            return;
        }

        Debug.LogError(" ParseBoostFile " + tables.ToString());


        IEnumerator enuItem = tables.GetEnumerator();
        while (enuItem.MoveNext())
        {
            CSVDataObject curData = enuItem.Current as CSVDataObject;

            // 解析
            int id = int.Parse(curData["Id"]);
            // int.Parse throws FormatException on a non-integer cell, which ends the loop; rows
            // added before the bad one stay stored.
            int boost = int.Parse(curData["Boost"]);
            int diamonCost = int.Parse(curData["DiamonCost"]);
            int duration = int.Parse(curData["Duration"]);
            // Only a cell of exactly 1 turns the limit on; 0, 2 or any other integer gives false.
            bool limit = (int.Parse(curData["Limit"]) == 1 ? true : false);
            int limitTimes = int.Parse(curData["LimitTimes"]);


            BoostItem item = new BoostItem(id, diamonCost, boost, duration, limit, limitTimes);


            // Dictionary.Add throws ArgumentException on a repeated Id, so every Id in the table
            // must be unique.
            _boostItems.Add(id, item);
        }
    }

    private static void ParsePurchaseFile(CSVTable tables)
    {
        if (tables == null)
        {
            Debug.LogError("   tables  null  ");
            return;
        }

        Debug.LogError(" ParsePurchaseFile " + tables.ToString());


        IEnumerator enuItem = tables.GetEnumerator();
        while (enuItem.MoveNext())
        {
            CSVDataObject curData = enuItem.Current as CSVDataObject;

            // 解析
            string name = curData["PurcaseName"];
            // InvariantCulture makes "0.99" parse with a dot as the decimal separator, whatever
            // the device locale.
            float price = float.Parse(curData["Price"], CultureInfo.InvariantCulture);
            int reward = int.Parse(curData["RewardDiamond"]);

            // Declared without new, so C# counts the struct as assigned only after all of its
            // fields are set; the three assignments below must cover every field.
            PurcaseInfo purcase;


            purcase.name = name;
            purcase.price = price;
            purcase.reward = reward;

            // The struct is copied into the list, so later changes to the local do not reach the
            // stored entry.
            _purcaseInfos.Add(purcase);
        }
    }

    /// <summary>
    /// Yields each boost as an object, so callers must cast to BoostItem; the order follows
    /// Dictionary enumeration.
    /// </summary>
    public static IEnumerator GetEnumerator()
    {
        foreach (BoostItem item in _boostItems.Values)
        {
            yield return item;
        }
    }
    /// <summary>
    /// Yields boxed copies of the structs in list order, so changing a yielded value does not
    /// change the stored purchase.
    /// </summary>
    public static IEnumerator GetPurchaseEnumerator()
    {
        foreach (PurcaseInfo info in _purcaseInfos)
        {
            yield return info;
        }
    }

    /// <summary>
    /// Scans the values instead of indexing by key. It returns a new BoostItem built from the
    /// stored entry's fields rather than the stored instance, and returns null when no entry has
    /// that id.
    /// </summary>
    public static BoostItem GetBoostItemByID(int id)
    {
        foreach (BoostItem item in _boostItems.Values)
        {
            if (item.boostID == id)
            {
                return new BoostItem(item.boostID, item.price, item.multiple, item.duration, item.limit, item.limitTimes);
            }
        }
        return null;
    }




    /// <summary>
    /// Number of distinct Ids loaded; it is 0 before the boost table is parsed.
    /// </summary>
    public static int ItemsCount
    {
        get
        {
            return _boostItems.Count;
        }
    }
}

/// <summary>
/// 电梯管理表
/// </summary>
public class LElevatorManager
{
    /// <summary>
    /// Holds a single elevator row; the parser overwrites it for every row, so the last row read is
    /// the one kept.
    /// </summary>
    private static ElevatorItem _elevatorData;
    /// <summary>
    /// Threshold levels keyed by level. The loops in GetBoost, GetLoad and GetLoadingSpeed stop at
    /// the first level above the target, so they depend on the levels enumerating in ascending
    /// order.
    /// </summary>
    private static Dictionary<int, ElevatorIfData> _elevatorIfDatas = new Dictionary<int, ElevatorIfData>();
    /// <summary>
    /// Until the overseer table is parsed, every field is its default of zero or null, and the buff
    /// and effect-time getters return 0.
    /// </summary>
    private static ElevatorOverseer _elevatorOverseerData;

    /// <summary>
    /// Appended on every LoadDataMgr call, so calling it twice leaves each of the four property
    /// types in the list twice.
    /// </summary>
    public static List<PropertyType> _prolist = new List<PropertyType>();

    /// <summary>
    /// One threshold level's multipliers: load and loadingspeed are multiplied into the coefficient
    /// once that level is reached.
    /// </summary>
    public struct ElevatorIfData { public int level; public float load; public float loadingspeed; }

    /// <summary>
    /// Hire-price base and growth factors, plus three tiers of buff values and durations, selected
    /// by tier index 0 to 2.
    /// </summary>
    public struct ElevatorOverseer
    {
        public BigNumber price;
        /// <summary>
        /// 前3个
        /// </summary>
        public int priceXBefore3;
        /// <summary>
        /// 后7个
        /// </summary>
        public int priceXAfter3;
        /// <summary>
        /// 出售折扣
        /// </summary>
        public float sellOff;
        /// <summary>
        /// 升级2
        /// </summary>
        public float updatePrice1;
        /// <summary>
        /// 升级4
        /// </summary>
        public float updatePrice2;
        /// <summary>
        /// 升级6
        /// </summary>
        public float updatePrice3;
        /// <summary>
        /// 升级2速度
        /// </summary>
        public float walkingSpeed1;
        /// <summary>
        /// 升级4速度
        /// </summary>
        public float walkingSpeed2;
        /// <summary>
        /// 升级6速度
        /// </summary>
        public float walkingSpeed3;
        /// <summary>
        /// 升级2
        /// </summary>
        public float loadingSpeed1;
        /// <summary>
        /// 升级4
        /// </summary>
        public float loadingSpeed2;
        /// <summary>
        /// 升级6
        /// </summary>
        public float loadingSpeed3;
        public int effectTime1;
        public int effectTime2;
        public int effectTime3;
    }

    /// <summary>
    /// 获取buf加成效果值
    /// </summary>
    public static float GetBufValue(EManagerBufKind kind, int level)
    {
        // Tier index 0, 1 and 2 map to the fields suffixed 1, 2 and 3; for example (LoadingSpeed,
        // 1) returns loadingSpeed2.
        if (kind == EManagerBufKind.LoadingSpeed)
        {
            if (level == 0)
            {
                return _elevatorOverseerData.loadingSpeed1;
            }
            else if (level == 1)
            {
                return _elevatorOverseerData.loadingSpeed2;
            }
            else if (level == 2)
            {
                return _elevatorOverseerData.loadingSpeed3;
            }
        }
        else if (kind == EManagerBufKind.MovementSpeed)
        {
            if (level == 0)
            {
                return _elevatorOverseerData.walkingSpeed1;
            }
            else if (level == 1)
            {
                return _elevatorOverseerData.walkingSpeed2;
            }
            else if (level == 2)
            {
                return _elevatorOverseerData.walkingSpeed3;
            }
        }
        else if (kind == EManagerBufKind.UpgradeCost)
        {
            if (level == 0)
            {
                return _elevatorOverseerData.updatePrice1;
            }
            else if (level == 1)
            {
                return _elevatorOverseerData.updatePrice2;
            }
            else if (level == 2)
            {
                return _elevatorOverseerData.updatePrice3;
            }
        }
        // Any other kind, or a tier outside 0 to 2, falls through to 0.
        return 0;
    }

    /// <summary>
    /// Uses the same tier mapping as GetBufValue: 0, 1 and 2 return effectTime1, effectTime2 and
    /// effectTime3, and any other level returns 0.
    /// </summary>
    public static int GetEffectTime(int level)
    {
        if (level == 0)
        {
            return _elevatorOverseerData.effectTime1;
        }
        else if (level == 1)
        {
            return _elevatorOverseerData.effectTime2;
        }
        else if (level == 2)
        {
            return _elevatorOverseerData.effectTime3;
        }
        return 0;
    }

    /// <summary>
    /// 雇佣管理员价格
    /// </summary>
    public static BigNumber GetHireManagerCost(int count)
    {
        double coefficient = 1;//基础金币数值
        BigNumber price = _elevatorOverseerData.price;
        // For the first three hires the factor is priceXBefore3^count; after that it is
        // priceXBefore3^3 * priceXAfter3^(count-3). With multipliers 2 and 3 and count 5 this
        // gives 8 * 9 = 72, and count 0 gives 1.
        if (count <= 3)
        {
            coefficient = coefficient * Math.Pow(_elevatorOverseerData.priceXBefore3, count);
        }
        else
        {
            coefficient = coefficient * Math.Pow(_elevatorOverseerData.priceXBefore3, 3);
            coefficient = coefficient * Math.Pow(_elevatorOverseerData.priceXAfter3, count - 3);
        }
        // Truncates to two decimals.
        coefficient = Math.Truncate(coefficient * 100) / 100f;
        // Both multipliers are ints, so for count >= 0 the factor is a whole number and the
        // truncation leaves it unchanged; a negative count gives a fraction, e.g. 3^-1 = 0.333…
        // becomes 0.33.
        return price.Multiply(coefficient);
    }

    public static ElevatorItem elevatorData { get { return _elevatorData; } }
    /// <summary>
    /// Returns a copy of the struct, so setting fields on the returned value does not change the
    /// stored overseer data.
    /// </summary>
    public static ElevatorOverseer elevatorOverseerData { get { return _elevatorOverseerData; } }
    /// <summary>
    /// The three tables feed _elevatorData, _elevatorIfDatas and _elevatorOverseerData. Re-reading
    /// elevatorLvDataIf would Add levels that already exist, and Dictionary.Add throws on a
    /// duplicate key.
    /// </summary>
    public static void LoadDataMgr()
    {
        CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("elevatorLvData", ParseElevator);

        CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("elevatorLvDataIf", ParseElevatorIf);

        CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("elevatorOverseer", ParseElevatorOverseer);

        _prolist.Add(PropertyType.EleExtraction);
        _prolist.Add(PropertyType.EleLoad);
        _prolist.Add(PropertyType.EleMovementSpeed);
        _prolist.Add(PropertyType.EleLoadingSpeed);
    }

    /// <summary>
    /// 电梯主配置文本
    /// </summary>
    static void ParseElevator(CSVTable tables)
    {
        // A missing table is logged and skipped, leaving the previous elevator data in place.
        if (tables == null)
        {
            Debug.LogError("   tables  null  ");
            return;
        }
        Debug.LogError(" ParseElevator " + tables.ToString());
        IEnumerator enumerator = tables.GetEnumerator();
        while (enumerator.MoveNext())
        {
            CSVDataObject curData = enumerator.Current as CSVDataObject;
            int index = int.Parse(curData["Index"]);
            // Each BigNumber-backed value comes as a mantissa cell plus a units cell; the pairs
            // are combined into BigNumbers further down.
            double loadingSpeed = double.Parse(curData["LoadingSpeed"], CultureInfo.InvariantCulture);
            int loadingSpeedUnits = int.Parse(curData["LoadingSpeedUnits"]);
            float loadingSpeedXBefore20 = float.Parse(curData["LoadingSpeedXBefore20"], CultureInfo.InvariantCulture);
            float loadingSpeedXAfter20 = float.Parse(curData["LoadingSpeedXAfter20"], CultureInfo.InvariantCulture);

            double load = double.Parse(curData["Load"], CultureInfo.InvariantCulture);
            int loadUnits = int.Parse(curData["LoadUnits"]);
            float loadXBefore20 = float.Parse(curData["LoadXBefore20"], CultureInfo.InvariantCulture);
            float loadXAfter20 = float.Parse(curData["LoadXAfter20"], CultureInfo.InvariantCulture);

            float movementSpeed = float.Parse(curData["MovementSpeed"], CultureInfo.InvariantCulture);
            float movementSpeedX = float.Parse(curData["MovementSpeedX"], CultureInfo.InvariantCulture);

            double updateCost = double.Parse(curData["UpdateCost"], CultureInfo.InvariantCulture);
            int updateUnits = int.Parse(curData["UpdateUnits"]);
            float updateCostXBefore20 = float.Parse(curData["UpdateCostXBefore20"], CultureInfo.InvariantCulture);
            float updateCostXAfter20 = float.Parse(curData["UpdateCostXAfter20"], CultureInfo.InvariantCulture);

            BigNumber loadingSpeedBig = new BigNumber(loadingSpeed, loadingSpeedUnits);
            BigNumber loadBig = new BigNumber(load, loadUnits);
            BigNumber updateCostBig = new BigNumber(updateCost, updateUnits);

            // Assigned once per row, so with several rows only the last one survives.
            _elevatorData = new ElevatorItem(index, loadingSpeedBig, loadingSpeedXBefore20, loadingSpeedXAfter20,
                loadBig, loadXBefore20, loadXAfter20,
                movementSpeed, movementSpeedX,
                updateCostBig, updateCostXBefore20, updateCostXAfter20);
        }
    }
    /// <summary>
    /// 电梯分段修饰器文本
    /// </summary>
    static void ParseElevatorIf(CSVTable tables)
    {
        if (tables == null)
        {
            Debug.LogError("   tables  null  ");
            return;
        }
        Debug.LogError(" ParseElevatorIf " + tables.ToString());
        IEnumerator enumerator = tables.GetEnumerator();
        while (enumerator.MoveNext())
        {
            CSVDataObject curData = enumerator.Current as CSVDataObject;
            // The level is the dictionary key; a repeated level makes Add throw and stops the
            // parse there.
            int level = int.Parse(curData["level"]);
            float load = float.Parse(curData["load"], CultureInfo.InvariantCulture);
            float loadingspeed = float.Parse(curData["loadingspeed"], CultureInfo.InvariantCulture);

            ElevatorIfData data = new ElevatorIfData();
            data.level = level;
            data.load = load;
            data.loadingspeed = loadingspeed;
            _elevatorIfDatas.Add(level, data);
        }
    }

    static void ParseElevatorOverseer(CSVTable tables)
    {
        if (tables == null)
        {
            Debug.LogError("   tables  null  ");
            return;
        }
        Debug.LogError(" ParseElevatorOverseer " + tables.ToString());
        IEnumerator enumerator = tables.GetEnumerator();
        while (enumerator.MoveNext())
        {
            CSVDataObject curData = enumerator.Current as CSVDataObject;
            // The price stays a string and goes to the BigNumber string constructor below, unlike
            // the other costs, which are built from mantissa and units pairs.
            string price = curData["Price"];
            int priceXBefore3 = int.Parse(curData["PriceXBefore3"]);
            int priceXAfter3 = int.Parse(curData["PriceXAfter3"]);
            float sellPriceOff = float.Parse(curData["SellPriceOff"], CultureInfo.InvariantCulture);

            float updatePriceLevel1 = float.Parse(curData["UpdatePriceLevel1"], CultureInfo.InvariantCulture);
            float updatePriceLevel2 = float.Parse(curData["UpdatePriceLevel2"], CultureInfo.InvariantCulture);
            float updatePriceLevel3 = float.Parse(curData["UpdatePriceLevel3"], CultureInfo.InvariantCulture);

            float walkingSpeedLevel1 = float.Parse(curData["WalkingSpeedLevel1"], CultureInfo.InvariantCulture);
            float walkingSpeedLevel2 = float.Parse(curData["WalkingSpeedLevel2"], CultureInfo.InvariantCulture);
            float walkingSpeedLevel3 = float.Parse(curData["WalkingSpeedLevel3"], CultureInfo.InvariantCulture);

            float loadingSpeedLevel1 = float.Parse(curData["LoadingSpeedLevel1"], CultureInfo.InvariantCulture);
            float loadingSpeedLevel2 = float.Parse(curData["LoadingSpeedLevel2"], CultureInfo.InvariantCulture);
            float loadingSpeedLevel3 = float.Parse(curData["LoadingSpeedLevel3"], CultureInfo.InvariantCulture);

            int lv1Activity = int.Parse(curData["lv1Activity"]);
            int lv2Activity = int.Parse(curData["lv2Activity"]);
            int lv3Activity = int.Parse(curData["lv3Activity"]);


            // Every row overwrites the same struct fields, so the last row read determines the
            // overseer data.
            _elevatorOverseerData.price = new BigNumber(price);
            _elevatorOverseerData.priceXBefore3 = priceXBefore3;
            _elevatorOverseerData.priceXAfter3 = priceXAfter3;
            _elevatorOverseerData.sellOff = sellPriceOff;

            _elevatorOverseerData.updatePrice1 = updatePriceLevel1;
            _elevatorOverseerData.updatePrice2 = updatePriceLevel2;
            _elevatorOverseerData.updatePrice3 = updatePriceLevel3;

            _elevatorOverseerData.walkingSpeed1 = walkingSpeedLevel1;
            _elevatorOverseerData.walkingSpeed2 = walkingSpeedLevel2;
            _elevatorOverseerData.walkingSpeed3 = walkingSpeedLevel3;

            _elevatorOverseerData.loadingSpeed1 = loadingSpeedLevel1;
            _elevatorOverseerData.loadingSpeed2 = loadingSpeedLevel2;
            _elevatorOverseerData.loadingSpeed3 = loadingSpeedLevel3;


            // The lv1Activity to lv3Activity columns become the durations GetEffectTime returns
            // for tiers 0 to 2.
            _elevatorOverseerData.effectTime1 = lv1Activity;
            _elevatorOverseerData.effectTime2 = lv2Activity;
            _elevatorOverseerData.effectTime3 = lv3Activity;
        }
    }


    /// <summary>
    /// 获得boost状态
    /// </summary>
    /// <param name="item">电梯</param>
    /// <param name="level1">上一个10的整数的等级</param>
    /// <param name="level2">下一个10的整数的等级</param>
    public static bool GetBoost(ElevatorItem item, out int level1, out int level2)
    {
        // level1 ends as the highest threshold at or below item.level, and level2 as the first
        // threshold above it. With thresholds 10, 20 and 30, level 15 gives 10 and 20, while level
        // 5 gives 0 and 10.
        level1 = 0;
        level2 = 1;
        foreach (int level in _elevatorIfDatas.Keys)
        {
            if (level <= item.level)
            {
                level1 = level;
            }
            else
            {
                level2 = level;
                break;
            }
        }
        // When item.level is at or past the last threshold, level2 keeps its start value of 1.
        // Level 35 with thresholds up to 30 gives 30 and 1, so the result is false; an empty table
        // gives 0 and 1, which is true.
        return level1 < level2;
    }



    /// <summary>
    /// 承载量 当前基于等级*系数的值
    /// </summary>
    public static BigNumber GetLoad(ElevatorItem item, int level)
    {
        // The coefficient is the product of the load multipliers of every threshold at or below
        // level, times the ordinary per-level growth for the remaining steps. Example with
        // loadXBefore20 1.1, thresholds 10 (×2) and 20 (×2), level 12: 2 * 1.1^(12-1-1) = 5.187…,
        // rounded to 5.19.
        BigNumber load = new BigNumber();
        load.SetNumber(item.load);
        double coefficient = 1;
        int levelBefore20Count = 0;
        int levelAfter20Count = 0;
        foreach (ElevatorIfData data in _elevatorIfDatas.Values)
        {
            if (level < data.level)
            {
                break;
            }
            else
            {
                // A threshold at exactly level 20 counts toward the before-20 steps.
                if (data.level > 20)
                {
                    levelAfter20Count++;
                }
                else
                {
                    ++levelBefore20Count;
                }
                coefficient *= data.load;
            }
        }

        if (level <= 20)
        {
            // Each threshold already reached replaces one ordinary growth step, so it is
            // subtracted from the step count; level 1 with no threshold gives 1.1^0 = 1.
            coefficient *= Math.Pow(item.loadXBefore20, level - 1 - levelBefore20Count);
        }
        else
        {
            // Levels 2 to 20 use the before-20 factor, 19 steps minus the thresholds in that
            // range, and the levels above 20 use the after-20 factor.
            coefficient *= Math.Pow(item.loadXBefore20, 19 - levelBefore20Count);
            coefficient *= Math.Pow(item.loadXAfter20, level - 20 - levelAfter20Count);
        }
        // Math.Round uses banker's rounding by default, so an exact midpoint rounds to the even
        // second decimal.
        coefficient = Math.Round(coefficient, 2);
        return load.Multiply(coefficient);
    }
    /// <summary>
    /// Convenience overload that evaluates the item's current level.
    /// </summary>
    public static BigNumber GetLoad(ElevatorItem item)
    {
        return GetLoad(item, item.level);
    }


    /// <summary>
    /// 装载速度 当前基于等级*系数的值
    /// </summary>
    public static BigNumber GetLoadingSpeed(ElevatorItem item, int level)
    {
        BigNumber loadingSpeed = new BigNumber();
        loadingSpeed.SetNumber(item.loadingSpeed);
        double coefficient = 1;
        int levelBefore20Count = 0;
        int levelAfter20Count = 0;
        foreach (ElevatorIfData data in _elevatorIfDatas.Values)
        {
            if (level < data.level)
            {
                break;
            }
            else
            {
                if (data.level > 20)
                {
                    levelAfter20Count++;
                }
                else
                {
                    ++levelBefore20Count;
                }
                coefficient *= data.loadingspeed;
            }
        }

        // This uses < 20 where GetLoad uses <= 20, but at level 20 both branches give the same
        // exponent, since no threshold above 20 can be counted yet.
        if (level < 20)
        {
            coefficient *= Math.Pow(item.loadingSpeedXBefore20, level - 1 - levelBefore20Count); // 每级因素  20级前
        }
        else
        {
            coefficient *= Math.Pow(item.loadingSpeedXBefore20, 19 - levelBefore20Count);
            coefficient *= Math.Pow(item.loadingSpeedXAfter20, level - 20 - levelAfter20Count); // 每级因素  20-最大等级
        }
        coefficient = Math.Round(coefficient, 2);

        return loadingSpeed.Multiply(coefficient);
    }
    public static BigNumber GetLoadingSpeed(ElevatorItem item)
    {
        return GetLoadingSpeed(item,item.level);
    }


    /// <summary>
    /// 获取金币产速度
    /// </summary>
    public static BigNumber GetExtraction(ElevatorItem item, int level, MineType mineType)
    {
        // Load at that level times the movement factor, divided by 4 per shaft of the mine type.
        // Example: load 100, movement 1.21 and 2 shafts give 100 * 1.21 / 8 = 15.125. With zero
        // shafts the double division yields infinity or NaN.
        BigNumber extraction = GetLoad(item, level);
        int count = ZGameDataMgr._shaftDataMgr.GetShaftListCount(mineType);
        double totalMovemontSpeed = GetMovemontSpeed(item, level);
        return extraction.Multiply(totalMovemontSpeed / (4 * count));
    }
    public static BigNumber GetExtraction(ElevatorItem item, MineType mineType)
    {
        return GetExtraction(item, item.level, mineType);
    }



    /// <summary>
    /// 移动速度 当前基于等级*系数的值
    /// </summary>
    public static float GetMovemontSpeed(ElevatorItem item, int level)
    {
        // Pure growth from level 1 with no base value: factor 1.1 at level 3 gives 1.21, and level
        // 1 gives 1.
        double newValue = Math.Pow(item.movementSpeedX, level - 1);
        return (float)Math.Round(newValue, 2);
    }
    public static float GetMovemontSpeed(ElevatorItem item)
    {
        return GetMovemontSpeed(item,item.level);
    }


    /// <summary>
    /// 指定等级的升级消耗
    /// </summary>
    public static BigNumber GetUpdateCost(ElevatorItem item, int level)
    {
        BigNumber updateCost = new BigNumber();
        updateCost.SetNumber(item.updateCost);
        double coefficient = 1;
        // Example with updateCostXBefore20 1.15 at level 3: 1.15^2 = 1.3225, rounded to 1.32,
        // times the base updateCost. Above 20, the nineteen before-20 steps are followed by
        // (level-20) after-20 steps.
        if (level <= 20)
            coefficient *= Math.Pow(item.updateCostXBefore20, level - 1); // 每级因素  20级前
        else
        {
            coefficient *= Math.Pow(item.updateCostXBefore20, 19);
            coefficient *= Math.Pow(item.updateCostXAfter20, level - 20); // 每级因素  20-最大等级
        }
        coefficient = Math.Round(coefficient, 2);
        return updateCost.Multiply(coefficient);
    }


    /// <summary>
    /// 批量升级的总金额
    /// </summary>
    public static BigNumber GetTotalUpdateCost(ElevatorItem item, int level)
    {
        BigNumber total = new BigNumber();
        // Adds the cost of each level from item.level+1 up to level; from level 5 to 8 it sums
        // levels 6, 7 and 8. A target at or below the current level leaves the freshly constructed
        // total.
        for (int i = 1; i <= level - item.level; i++)
        {
            total.Add(GetUpdateCost(item, item.level + i));
        }
        return total;
    }

    /// <summary>
    /// 获取最多可升级范围
    /// </summary>
    public static int GetMaxLevel(ElevatorItem item, float discount = 1f)
    {
        // Keeps adding the next level's discounted cost until the running total exceeds the
        // player's coins, then backs off by one. With 100 coins and costs 40, 50, 60: the total
        // goes 40, 90, 150, max reaches 3 and returns 2.
        BigNumber total = new BigNumber();
        bool loop = true;
        int max = 0;
        while (loop)
        {
            // The comparison is strict, so a total exactly equal to the coins still counts as
            // affordable.
            if (total.IsBiggerAndNotEquals(ZGameDataMgr._warehouseDataMgr.gameCoin))
            {
                loop = false;
                max--;
            }
            else
            {
                max++;
                total.Add(GetUpdateCost(item, item.level + max).Multiply(discount));
            }
        }
        return max;
    }
}

public class LMineManager
{
    /// <summary>
    /// Unlock cost per mine type, read from the MapUnlock table.
    /// </summary>
    static Dictionary<MineType, BigNumber> _mapUnlockCostInfos = new Dictionary<MineType, BigNumber>();
    /// <summary>
    /// Prestige rows keyed by Level, each with a reward amount and a cost per currency.
    /// </summary>
    static Dictionary<int, MineLevelItem> _mineLevelInfos = new Dictionary<int, MineLevelItem>();


    public static void LoadDataMgr()
    {
        CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("MapUnlock", ParseMineUnlockFile);
        CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("Map1Prestige", ParseMineLevelFile);
    }

    private static void ParseMineUnlockFile(CSVTable tables)
    {
        if (tables == null)
        {
            Debug.LogError("   tables  null  ");
            return;
        }

        Debug.LogError(" ParseMineUnlockFile " + tables.ToString());


        IEnumerator enuItem = tables.GetEnumerator();
        while (enuItem.MoveNext())
        {
            CSVDataObject curData = enuItem.Current as CSVDataObject;

            // 解析
            MineType type = (MineType)int.Parse(curData["MineType"]);
            double unlockCost = double.Parse(curData["UnlockCost"], CultureInfo.InvariantCulture);
            int unlockCostUnits = int.Parse(curData["UnlockCostUnits"]);
            // The int-to-MineType cast accepts any integer, even one without a named enum member,
            // and Add throws if a mine type appears twice.
            BigNumber cost = new BigNumber(unlockCost, unlockCostUnits);


            _mapUnlockCostInfos.Add(type, cost);
        }
    }

    private static void ParseMineLevelFile(CSVTable tables)
    {
        if (tables == null)
        {
            Debug.LogError("   tables  null  ");
            return;
        }

        Debug.LogError(" ParseMineLevelFile " + tables.ToString());


        IEnumerator enuItem = tables.GetEnumerator();
        while (enuItem.MoveNext())
        {
            CSVDataObject curData = enuItem.Current as CSVDataObject;

            // 解析
            int level = int.Parse(curData["Level"]);
            // Reward and income columns are plain ints; only the costs are mantissa and units
            // pairs turned into BigNumbers.
            int prestige = int.Parse(curData["PrestigeReward"]);
            // 金币
            int gold_rewards = int.Parse(curData["GoldIncome"]);
            double gold_cost = double.Parse(curData["GoldCost"], CultureInfo.InvariantCulture);
            int gold_costUnits = int.Parse(curData["GoldCostUnits"]);
            // 钻石
            int Diamond_rewards = int.Parse(curData["DiamondIncome"]);
            double Diamond_cost = double.Parse(curData["DiamondCost"], CultureInfo.InvariantCulture);
            int Diamond_costUnits = int.Parse(curData["DiamondCostUnits"]);
            // 红宝石
            int ruby_rewards = int.Parse(curData["RubyIncome"]);
            double ruby_cost = double.Parse(curData["RubyCost"], CultureInfo.InvariantCulture);
            int ruby_costUnits = int.Parse(curData["RubyCostUnits"]);
            // 蓝宝石
            int sapphire_rewards = int.Parse(curData["SapphireIncome"]);
            double sapphire_cost = double.Parse(curData["SapphireCost"], CultureInfo.InvariantCulture);
            int sapphire_costUnits = int.Parse(curData["SapphireCostUnits"]);
            // 水晶
            int crystal_rewards = int.Parse(curData["CrystalIncome"]);
            double crystal_cost = double.Parse(curData["CrystalCost"], CultureInfo.InvariantCulture);
            int crystal_costUnits = int.Parse(curData["CrystalCostUnits"]);


            BigNumber gold = new BigNumber(gold_cost, gold_costUnits);
            BigNumber diamond = new BigNumber(Diamond_cost, Diamond_costUnits);
            BigNumber ruby = new BigNumber(ruby_cost, ruby_costUnits);
            BigNumber sapphire = new BigNumber(sapphire_cost, sapphire_costUnits);
            BigNumber crystal = new BigNumber(crystal_cost, crystal_costUnits);

            MineLevelItem itemData = new MineLevelItem(level, prestige, gold_rewards, Diamond_rewards, ruby_rewards, sapphire_rewards, crystal_rewards,
                gold, diamond, ruby, sapphire, crystal);

            // A repeated Level makes Dictionary.Add throw, ending the parse at that row.
            _mineLevelInfos.Add(level, itemData);
        }
    }


    /// <summary>
    /// An instance method reading only static data; a mine type without a row gets a newly
    /// constructed BigNumber rather than an exception.
    /// </summary>
    public BigNumber GetUnlockCost(MineType type)
    {
        if (_mapUnlockCostInfos.ContainsKey(type))
        {
            return _mapUnlockCostInfos[type];
        }
        else
        {
            return new BigNumber();
        }
    }

}


public class LNameManager
{
    private static List<string> secondNames = new List<string>();
    private static List<string> firstNames = new List<string>();

    public static void LoadDataMgr()
    {
        // Chooses the name table by the system language string; anything other than "Chinese"
        // reads the default table.
        if (ConfigFileMgr.GetSysLanguage().Equals("Chinese"))
        {
            CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("RandomName_CHN", ParseRandomName);
        }
        else
        {
            CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("RandomName", ParseRandomName);
        }
    }

    private static void ParseRandomName(CSVTable tables)
    {
        // Unlike the other parsers, a missing table returns without logging.
        if (tables == null)
        {
            return;
        }
        Debug.LogError(" ParseRandomName " + tables.ToString());

        IEnumerator enuItem = tables.GetEnumerator();
        while (enuItem.MoveNext())
        {
            CSVDataObject curData = enuItem.Current as CSVDataObject;

            string secondName = curData["SecondName"];
            string firstName = curData["FirstName"];

            // Blank cells are skipped, so the two name columns may have different lengths and both
            // lists grow independently.
            if (!secondName.Equals(""))
            {
                secondNames.Add(secondName);
            }

            if (!firstName.Equals(""))
            {
                firstNames.Add(firstName);
            }
        }
    }

    /// <summary>
    /// UnityEngine.Random.Range with ints excludes the upper bound, so any index of each list can
    /// be picked. Both lists must be non-empty, since index 0 of an empty list is out of range.
    /// </summary>
    public static string GetRandomName()
    {
        int secondNamesIndex = UnityEngine.Random.Range(0, secondNames.Count);
        int firstNamesIndex = UnityEngine.Random.Range(0, firstNames.Count);

        return secondNames[secondNamesIndex] + " " + firstNames[firstNamesIndex];
    }
}
public class LResearchManager
{
    /// <summary>
    /// Skill-point shop entries keyed by ShopID.
    /// </summary>
    static Dictionary<int, SkillShopItem> _skillShopItemData = new Dictionary<int, SkillShopItem>();


  
    /// <summary>
    /// Reads the skill-point cost table first and then the research tree table.
    /// </summary>
    public static void LoadDataMgr()
    {
        CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("SkillpointsCost", ParseCostFile);

        CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("ResearchTree", ParseResearchTreeFile);
    }

    static void ParseCostFile(CSVTable tables)
    {
        if (tables == null)
        {
            Debug.LogError("   tables  null  ");
            return;
        }
        Debug.LogError(" ParseCostFile " + tables.ToString());
        IEnumerator enumerator = tables.GetEnumerator();
        while (enumerator.MoveNext())
        {
            CSVDataObject curData = enumerator.Current as CSVDataObject;

            int id = int.Parse(curData["ShopID"]);
            int skillpointGet = int.Parse(curData["SkillpointGet"]);
            // The type arrives as an int and is cast to SkillpointType when the item is built.
            int skillpointType = int.Parse(curData["SkillpointType"]);
            int diamondCost = int.Parse(curData["DiamondCost"]);
            double goldCost = double.Parse(curData["GoldCost"], CultureInfo.InvariantCulture);
            int goldCostUnits = int.Parse(curData["GoldCostUnits"]);
            // Parsed with InvariantCulture so a dot decimal separator works on any locale; stored
            // on the item next to the base gold cost.
            float goldCostX = float.Parse(curData["GoldCostX"], CultureInfo.InvariantCulture);

            BigNumber cost = new BigNumber(goldCost, goldCostUnits);

            SkillShopItem item = new SkillShopItem(id, (SkillpointType)skillpointType, skillpointGet, diamondCost, cost, goldCostX);

            // A repeated ShopID makes Dictionary.Add throw, leaving the rows read before it
            // stored.
            _skillShopItemData.Add(id, item);
        }
    }

    /// <summary>
    /// Yields the shop entries as objects for callers to cast to SkillShopItem, in Dictionary
    /// enumeration order.
    /// </summary>
    public static IEnumerator GetSkillpointEnumerator()
    {
        foreach (SkillShopItem item in _skillShopItemData.Values)
        {
            yield return item;
        }
    }

    static void ParseResearchTreeFile(CSVTable tables)
    {
        if (tables == null)
        {
            Debug.LogError("   ResearchTree  表配置错误  ");
            return;
        }

        Debug.LogError(" ParseResearchTreeFile " + tables.ToString());


        IEnumerator enuItem = tables.GetEnumerator();
        while (enuItem.MoveNext())
        {
            CSVDataObject curData = enuItem.Current as CSVDataObject;

            // 解析
            int skillId = int.Parse(curData["SkillID"]);
            int level = int.Parse(curData["Level"]);

            string costsStr = curData["Cost"];
            string effectsStr = curData["Effect"];

            string[] costs = costsStr.Split('=');
            string[] effects = effectsStr.Split('=');
        }

    }
}
