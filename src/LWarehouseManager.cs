/*
 * Loads the warehouse configuration tables into static storage and derives the warehouse's
 * per-level transport figures and upgrade costs. ParseWarehouse keeps a single WarehouseItem,
 * ParseWarehouseIf fills milestone rows keyed by level, and ParseWarehouseOverseer keeps one set
 * of overseer values. The getters combine the item's base values with the milestone factors
 * reached at a level. They also apply per-level multipliers that change after level 20 for loading
 * and after level 25 for upgrade cost. The one-argument overloads pass the item's own level, and
 * the tables must be loaded before the getters give meaningful figures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class LWarehouseManager
{
	/// <summary>
	/// Milestone row: at or above this level, transporters replaces the base count, while
	/// transporterLoad and loadingspeed act as multiplying factors.
	/// </summary>
	public struct WarehouseIfData
	{
		public int level;

		public float transporterLoad;

		public float loadingspeed;

		public int transporters;
	}

	/// <summary>
	/// Overseer values; the numbered fields 1 to 3 serve levels 0 to 2 in GetBufValue and
	/// GetEffectTime.
	/// </summary>
	public struct WarehouseOverseer
	{
		public BigNumber price;

		public int priceXBefore3;

		public int priceXAfter3;

		public float sellOff;

		public float updatePrice1;

		public float updatePrice2;

		public float updatePrice3;

		public float walkingSpeed1;

		public float walkingSpeed2;

		public float walkingSpeed3;

		public float loadingSpeed1;

		public float loadingSpeed2;

		public float loadingSpeed3;

		public int effectTime1;

		public int effectTime2;

		public int effectTime3;
	}

	/// <summary>
	/// Every parsed row replaces this single item, so only the last row of warehouseLvData
	/// survives.
	/// </summary>
	private static WarehouseItem _warehouseData;

	private static WarehouseOverseer _warehouseOverseerData;

	/// <summary>
	/// Keyed by level and walked in enumeration order with an early stop, so milestone rows are
	/// expected in ascending level.
	/// </summary>
	private static Dictionary<int, WarehouseIfData> _warehouseIfDatas = new Dictionary<int, WarehouseIfData>();

	public static List<PropertyType> _prolist = new List<PropertyType>();

	public static WarehouseItem warehouseData => _warehouseData;

	public static WarehouseOverseer warehouseOverseerData => _warehouseOverseerData;

	/// <summary>
	/// Queues the three table reads, then appends the five warehouse property types; each call
	/// appends them again.
	/// </summary>
	public static void LoadDataMgr()
	{
		CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("warehouseLvData", ParseWarehouse);
		CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("warehouseLvDataIf", ParseWarehouseIf);
		CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("warehouseOverseer", ParseWarehouseOverseer);
		_prolist.Add(PropertyType.TranExtraction);
		_prolist.Add(PropertyType.LoadingSpeed);
		_prolist.Add(PropertyType.LoadperTransporter);
		_prolist.Add(PropertyType.Transporters);
		_prolist.Add(PropertyType.WalkingSpeed);
	}

	private static void ParseWarehouse(CSVTable tables)
	{
		if (tables == null)
		{
			Debug.LogError("   tables  null  ");
			return;
		}
		Debug.LogError(" ParseElevator " + tables.ToString());
		IEnumerator enumerator = tables.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				CSVDataObject cSVDataObject = (CSVDataObject)enumerator.Current;
				int index = int.Parse(cSVDataObject["Index"]);
				double loadingSpeed = double.Parse(cSVDataObject["LoadingSpeed"], CultureInfo.InvariantCulture);
				int loadingSpeedBaseUnits = int.Parse(cSVDataObject["LoadingSpeedUnits"]);
				float loadingSpeedXBefore = float.Parse(cSVDataObject["LoadingSpeedXBefore20"], CultureInfo.InvariantCulture);
				float loadingSpeedXAfter = float.Parse(cSVDataObject["LoadingSpeedXAfter20"], CultureInfo.InvariantCulture);
				double loadPerTransporter = double.Parse(cSVDataObject["LoadPerTransporter"], CultureInfo.InvariantCulture);
				int transporterLoadUnits = int.Parse(cSVDataObject["LoadPerTransporterUnits"]);
				float walkingSpeed = float.Parse(cSVDataObject["WalkingSpeed"], CultureInfo.InvariantCulture);
				int transporters = int.Parse(cSVDataObject["Transporters"]);
				double updateCost = double.Parse(cSVDataObject["UpdateCost"], CultureInfo.InvariantCulture);
				int updateUnits = int.Parse(cSVDataObject["UpdateCostUnits"]);
				float updateCostXBefore = float.Parse(cSVDataObject["UpdateCostXBefore25"], CultureInfo.InvariantCulture);
				float updateCostXAfter = float.Parse(cSVDataObject["UpdateCostXAfter25"], CultureInfo.InvariantCulture);
				BigNumber loadingSpeedBase = new BigNumber(loadingSpeed, loadingSpeedBaseUnits);
				BigNumber transporterLoadBase = new BigNumber(loadPerTransporter, transporterLoadUnits);
				BigNumber updateCostBig = new BigNumber(updateCost, updateUnits);
				// Overwrites _warehouseData on each row.
				_warehouseData = new WarehouseItem(index, loadingSpeedBase, loadingSpeedXBefore, loadingSpeedXAfter, transporterLoadBase, walkingSpeed, transporters, updateCostBig, updateCostXBefore, updateCostXAfter);
			}
		}
		finally
		{
			IDisposable disposable;
			if ((disposable = (enumerator as IDisposable)) != null)
			{
				disposable.Dispose();
			}
		}
	}

	private static void ParseWarehouseIf(CSVTable tables)
	{
		if (tables == null)
		{
			Debug.LogError("   tables  null  ");
			return;
		}
		Debug.LogError(" ParseElevatorIf " + tables.ToString());
		IEnumerator enumerator = tables.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				CSVDataObject cSVDataObject = (CSVDataObject)enumerator.Current;
				int level = int.Parse(cSVDataObject["Level"]);
				float loadPerTransporter = float.Parse(cSVDataObject["loadpertransporter"], CultureInfo.InvariantCulture);
				float loadingSpeed = float.Parse(cSVDataObject["loadingspeed"], CultureInfo.InvariantCulture);
				int transporters = int.Parse(cSVDataObject["transporters"]);
				WarehouseIfData data = default(WarehouseIfData);
				data.level = level;
				data.transporterLoad = loadPerTransporter;
				data.loadingspeed = loadingSpeed;
				data.transporters = transporters;
				// A repeated Level throws ArgumentException.
				_warehouseIfDatas.Add(level, data);
			}
		}
		finally
		{
			IDisposable disposable;
			if ((disposable = (enumerator as IDisposable)) != null)
			{
				disposable.Dispose();
			}
		}
	}

	private static void ParseWarehouseOverseer(CSVTable tables)
	{
		if (tables == null)
		{
			Debug.LogError("   tables  null  ");
			return;
		}
		Debug.LogError(" ParseWarehouseOverseer " + tables.ToString());
		IEnumerator enumerator = tables.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				CSVDataObject cSVDataObject = (CSVDataObject)enumerator.Current;
				string text_price = cSVDataObject["Price"];
				int priceXBefore3 = int.Parse(cSVDataObject["PriceXBefore3"]);
				int priceXAfter3 = int.Parse(cSVDataObject["PriceXAfter3"]);
				float sellPriceOff = float.Parse(cSVDataObject["SellPriceOff"], CultureInfo.InvariantCulture);
				float updatePriceLevel1 = float.Parse(cSVDataObject["UpdatePriceLevel1"], CultureInfo.InvariantCulture);
				float updatePriceLevel2 = float.Parse(cSVDataObject["UpdatePriceLevel2"], CultureInfo.InvariantCulture);
				float updatePriceLevel3 = float.Parse(cSVDataObject["UpdatePriceLevel3"], CultureInfo.InvariantCulture);
				float walkingSpeedLevel1 = float.Parse(cSVDataObject["WalkingSpeedLevel1"], CultureInfo.InvariantCulture);
				float walkingSpeedLevel2 = float.Parse(cSVDataObject["WalkingSpeedLevel2"], CultureInfo.InvariantCulture);
				float walkingSpeedLevel3 = float.Parse(cSVDataObject["WalkingSpeedLevel3"], CultureInfo.InvariantCulture);
				float loadingSpeedLevel1 = float.Parse(cSVDataObject["LoadingSpeedLevel1"], CultureInfo.InvariantCulture);
				float loadingSpeedLevel2 = float.Parse(cSVDataObject["LoadingSpeedLevel2"], CultureInfo.InvariantCulture);
				float loadingSpeedLevel3 = float.Parse(cSVDataObject["LoadingSpeedLevel3"], CultureInfo.InvariantCulture);
				int lv1Activity = int.Parse(cSVDataObject["lv1Activity"]);
				int lv2Activity = int.Parse(cSVDataObject["lv2Activity"]);
				int lv3Activity = int.Parse(cSVDataObject["lv3Activity"]);
				// Each row rewrites the shared struct, leaving the last row's values.
				_warehouseOverseerData.price = new BigNumber(text_price);
				_warehouseOverseerData.priceXBefore3 = priceXBefore3;
				_warehouseOverseerData.priceXAfter3 = priceXAfter3;
				_warehouseOverseerData.sellOff = sellPriceOff;
				_warehouseOverseerData.updatePrice1 = updatePriceLevel1;
				_warehouseOverseerData.updatePrice2 = updatePriceLevel2;
				_warehouseOverseerData.updatePrice3 = updatePriceLevel3;
				_warehouseOverseerData.walkingSpeed1 = walkingSpeedLevel1;
				_warehouseOverseerData.walkingSpeed2 = walkingSpeedLevel2;
				_warehouseOverseerData.walkingSpeed3 = walkingSpeedLevel3;
				_warehouseOverseerData.loadingSpeed1 = loadingSpeedLevel1;
				_warehouseOverseerData.loadingSpeed2 = loadingSpeedLevel2;
				_warehouseOverseerData.loadingSpeed3 = loadingSpeedLevel3;
				_warehouseOverseerData.effectTime1 = lv1Activity;
				_warehouseOverseerData.effectTime2 = lv2Activity;
				_warehouseOverseerData.effectTime3 = lv3Activity;
			}
		}
		finally
		{
			IDisposable disposable;
			if ((disposable = (enumerator as IDisposable)) != null)
			{
				disposable.Dispose();
			}
		}
	}

	/// <summary>
	/// Level 0, 1 or 2 selects overseer column 1, 2 or 3 for LoadingSpeed, MovementSpeed or
	/// UpgradeCost; any other kind or level gives 0.
	/// </summary>
	public static float GetBufValue(EManagerBufKind kind, int level)
	{
		if (kind == EManagerBufKind.LoadingSpeed)
		{
			switch (level)
			{
			case 0:
				return _warehouseOverseerData.loadingSpeed1;
			case 1:
				return _warehouseOverseerData.loadingSpeed2;
			case 2:
				return _warehouseOverseerData.loadingSpeed3;
			}
		}
		else if (kind == EManagerBufKind.MovementSpeed)
		{
			switch (level)
			{
			case 0:
				return _warehouseOverseerData.walkingSpeed1;
			case 1:
				return _warehouseOverseerData.walkingSpeed2;
			case 2:
				return _warehouseOverseerData.walkingSpeed3;
			}
		}
		else if (kind == EManagerBufKind.UpgradeCost)
		{
			switch (level)
			{
			case 0:
				return _warehouseOverseerData.updatePrice1;
			case 1:
				return _warehouseOverseerData.updatePrice2;
			case 2:
				return _warehouseOverseerData.updatePrice3;
			}
		}
		return 0f;
	}

	/// <summary>
	/// Returns the effect duration for levels 0 to 2, otherwise 0.
	/// </summary>
	public static int GetEffectTime(int level)
	{
		switch (level)
		{
		case 0:
			return _warehouseOverseerData.effectTime1;
		case 1:
			return _warehouseOverseerData.effectTime2;
		case 2:
			return _warehouseOverseerData.effectTime3;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Grows the same way as the shaft version: priceXBefore3 for each of the first three hires and
	/// priceXAfter3 beyond that. Example: factors 2 and 3 with count 4 give 8 × 3 = 24.
	/// </summary>
	public static BigNumber GetHireManagerCost(int count)
	{
		new BigNumber(1.0, 1);
		double coefficient = 1.0;
		BigNumber price = _warehouseOverseerData.price;
		if (count <= 3)
		{
			coefficient *= Math.Pow(_warehouseOverseerData.priceXBefore3, count);
		}
		else
		{
			coefficient *= Math.Pow(_warehouseOverseerData.priceXBefore3, 3.0);
			coefficient *= Math.Pow(_warehouseOverseerData.priceXAfter3, count - 3);
		}
		// Rounds to two decimals with midpoint-to-even instead of truncating.
		coefficient = Math.Round(coefficient, 2);
		return price.Multiply(coefficient);
	}

	/// <summary>
	/// Reports the last milestone at or below item.level and the next one above it; when none is
	/// above, level2 keeps its default of 1. Example: milestones 10 and 30 with level 15 give 10
	/// and 30, true.
	/// </summary>
	public static bool GetBoost(WarehouseItem item, out int level1, out int level2)
	{
		level1 = 0;
		level2 = 1;
		foreach (int key in _warehouseIfDatas.Keys)
		{
			if (key <= item.level)
			{
				level1 = key;
			}
			else
			{
				level2 = key;
				break;
			}
		}
		return level1 < level2;
	}

	/// <summary>
	/// Starts from the base transporter count, which each milestone reached replaces. Example:
	/// milestones 10 (2 transporters) and 30 (4 transporters) with level 31 give 4.
	/// </summary>
	public static int GetTransporters(WarehouseItem item, int level)
	{
		int transporters = item.transporters;
		foreach (WarehouseIfData data in _warehouseIfDatas.Values)
		{
			if (level >= data.level)
			{
				transporters = data.transporters;
				continue;
			}
			break;
		}
		return transporters;
	}

	public static int GetTransporters(WarehouseItem item)
	{
		return GetTransporters(item, item.level);
	}

	/// <summary>
	/// The level is ignored; walking speed is the base value at every level.
	/// </summary>
	public static float GetWalkingSpeed(WarehouseItem item, int level)
	{
		return item.walkingSpeed;
	}

	public static float GetWalkingSpeed(WarehouseItem item)
	{
		return GetWalkingSpeed(item, item.level);
	}

	/// <summary>
	/// Levels 2 to 20 each apply loadingSpeedXBefore20, and levels from 21 apply
	/// loadingSpeedXAfter20. Each milestone reached replaces one of those factors with its own
	/// loadingspeed factor, counted on the side of 20 where it lies. Example: a milestone at 10
	/// with factor 2 and level 25 give 2 × X1^18 × X2^5.
	/// </summary>
	public static BigNumber GetLoadingSpeed(WarehouseItem item, int level)
	{
		BigNumber loadingSpeed = new BigNumber();
		loadingSpeed.SetNumber(item.loadingSpeed);
		double coefficient = 1.0;
		int levelBefore20Count = 0;
		int levelAfter20Count = 0;
		foreach (WarehouseIfData data in _warehouseIfDatas.Values)
		{
			if (level >= data.level)
			{
				if (data.level > 20)
				{
					levelAfter20Count++;
				}
				else
				{
					levelBefore20Count++;
				}
				coefficient *= data.loadingspeed;
				continue;
			}
			break;
		}
		if (level <= 20)
		{
			coefficient *= Math.Pow(item.loadingSpeedXBefore20, level - 1 - levelBefore20Count);
		}
		else
		{
			// 19 is the number of per-level factors for levels 2 through 20.
			coefficient *= Math.Pow(item.loadingSpeedXBefore20, 19 - levelBefore20Count);
			coefficient *= Math.Pow(item.loadingSpeedXAfter20, level - 20 - levelAfter20Count);
		}
		// Rounds to two decimals (midpoint-to-even) only after all factors are multiplied.
		coefficient = Math.Round(coefficient, 2);
		return loadingSpeed.Multiply(coefficient);
	}

	public static BigNumber GetLoadingSpeed(WarehouseItem item)
	{
		return GetLoadingSpeed(item, item.level);
	}

	/// <summary>
	/// Levels 2 to 25 apply updateCostXBefore25 and later levels apply updateCostXAfter25; the
	/// exponent 24 counts levels 2 through 25. Example: level 27 gives Xb^24 × Xa^2, and level 1
	/// gives the base cost.
	/// </summary>
	public static BigNumber GetUpdateCost(WarehouseItem item, int level)
	{
		BigNumber updateCost = new BigNumber();
		updateCost.SetNumber(item.updateCost);
		double coefficient = 1.0;
		if (level <= 25)
		{
			coefficient *= Math.Pow(item.updateCostXBefore25, level - 1);
		}
		else
		{
			coefficient *= Math.Pow(item.updateCostXBefore25, 24.0);
			coefficient *= Math.Pow(item.updateCostXAfter25, level - 25);
		}
		coefficient = Math.Round(coefficient, 2);
		return updateCost.Multiply(coefficient);
	}

	/// <summary>
	/// Adds the costs of levels item.level + 1 through level; nothing is added when level does not
	/// exceed item.level.
	/// </summary>
	public static BigNumber GetTotalUpdateCost(WarehouseItem item, int level)
	{
		BigNumber total = new BigNumber();
		for (int i = 1; i <= level - item.level; i++)
		{
			total.Add(GetUpdateCost(item, item.level + i));
		}
		return total;
	}

	/// <summary>
	/// Extends the upgrade count while the discounted running total does not exceed the shared coin
	/// balance, then steps back once. Example: 50 coins and costs 20, 30, 40 give totals 20, 50, 90
	/// and a result of 2.
	/// </summary>
	public static int GetMaxLevel(WarehouseItem item, float discount = 1f)
	{
		BigNumber total = new BigNumber();
		bool loop = true;
		int max = 0;
		while (loop)
		{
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

	/// <summary>
	/// Uses the same milestone and before/after-20 exponent scheme as GetLoadingSpeed. Milestones
	/// contribute transporterLoad factors, and the per-level steps use loadingSpeedXBefore20 and
	/// loadingSpeedXAfter20.
	/// </summary>
	public static BigNumber GetLoadPerTransporter(WarehouseItem item, int level)
	{
		BigNumber loadPerTransporter = new BigNumber();
		loadPerTransporter.SetNumber(item.loadPerTransporter);
		double coefficient = 1.0;
		int levelBefore20Count = 0;
		int levelAfter20Count = 0;
		foreach (WarehouseIfData data in _warehouseIfDatas.Values)
		{
			if (level >= data.level)
			{
				if (data.level > 20)
				{
					levelAfter20Count++;
				}
				else
				{
					levelBefore20Count++;
				}
				coefficient *= data.transporterLoad;
				continue;
			}
			break;
		}
		if (level <= 20)
		{
			coefficient *= Math.Pow(item.loadingSpeedXBefore20, level - 1 - levelBefore20Count);
		}
		else
		{
			coefficient *= Math.Pow(item.loadingSpeedXBefore20, 19 - levelBefore20Count);
			coefficient *= Math.Pow(item.loadingSpeedXAfter20, level - 20 - levelAfter20Count);
		}
		coefficient = Math.Round(coefficient, 2);
		return loadPerTransporter.Multiply(coefficient);
	}

	public static BigNumber GetLoadPerTransporter(WarehouseItem item)
	{
		return GetLoadPerTransporter(item, item.level);
	}

	/// <summary>
	/// Returns load per transporter times transporter count, both at the item's current level.
	/// </summary>
	public static BigNumber GetTotalLoad(WarehouseItem item)
	{
		return GetLoadPerTransporter(item).Multiply(GetTransporters(item));
	}

	/// <summary>
	/// Returns load per transporter times transporters divided by 14.6; for example, a load of 73
	/// with 2 transporters gives 10.
	/// </summary>
	public static BigNumber GetExtraction(WarehouseItem item, int level)
	{
		BigNumber loadPerTransporter = GetLoadPerTransporter(item, level);
		int transporters = GetTransporters(item, level);
		return loadPerTransporter.Multiply(transporters / 14.6f);
	}

	public static BigNumber GetExtraction(WarehouseItem item)
	{
		return GetExtraction(item, item.level);
	}
}
