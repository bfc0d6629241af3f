/*
 * Loads three mining configuration tables into static storage and turns them into per-level shaft
 * statistics and costs. ParseMiningFile fills per-shaft base rows keyed by Index,
 * ParseMiningIfFile fills milestone rows keyed by level, and ParseMiningOverseerFile keeps one set
 * of overseer values. The Get* methods combine a ShaftItem's base values and per-level multipliers
 * with the milestone rows reached at a given level, and the one-argument overloads pass the item's
 * own level. LoadDataMgr must have filled the tables before the getters are used; until then the
 * milestone-based getters fall back to base values and GetShaftItem returns null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class LShaftManager
{
	/// <summary>
	/// One milestone row from the miningLvDataIf table. Once a shaft reaches this level, miners and
	/// walkingSpeed replace the base values, while miningSpeed and workerCapacity become
	/// multiplying factors.
	/// </summary>
	public struct MiningIfData
	{
		public int level;

		public int miners;

		public float walkingSpeed;

		public float miningSpeed;

		public float workerCapacity;
	}

	/// <summary>
	/// Overseer settings from the miningOverseer table; the numbered fields 1 to 3 are read by
	/// GetBufValue and GetEffectTime for levels 0 to 2.
	/// </summary>
	public struct MiningOverseer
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

		public float miningSpeed1;

		public float miningSpeed2;

		public float miningSpeed3;

		public int effectTime1;

		public int effectTime2;

		public int effectTime3;
	}

	/// <summary>
	/// Shaft base rows keyed by the Index column; a repeated Index makes Dictionary.Add throw
	/// ArgumentException.
	/// </summary>
	private static Dictionary<int, ShaftItem> _shaftItemData = new Dictionary<int, ShaftItem>();

	private static MiningOverseer _overseerData;

	/// <summary>
	/// Milestone rows keyed by level. The getters walk them in enumeration order and stop at the
	/// first level above the one asked for, so they expect rows in ascending level.
	/// </summary>
	private static Dictionary<int, MiningIfData> _miningIfDatas = new Dictionary<int, MiningIfData>();

	/// <summary>
	/// Property types for shafts; LoadDataMgr appends five entries on every call, so a second call
	/// duplicates them.
	/// </summary>
	public static List<PropertyType> _prolist = new List<PropertyType>();

	public static MiningOverseer overseerData => _overseerData;

	/// <summary>
	/// Queues the three table reads with their parse callbacks, then fills _prolist.
	/// </summary>
	public static void LoadDataMgr()
	{
		CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("miningLvData", ParseMiningFile);
		CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("miningLvDataIf", ParseMiningIfFile);
		CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("miningOverseer", ParseMiningOverseerFile);
		_prolist.Add(PropertyType.MineExtraction);
		_prolist.Add(PropertyType.Miners);
		_prolist.Add(PropertyType.MinerWalkingSpeed);
		_prolist.Add(PropertyType.MiningSpeed);
		_prolist.Add(PropertyType.WorkerCapacity);
	}

	private static void ParseMiningFile(CSVTable tables)
	{
		if (tables == null)
		{
			Debug.LogError("   tables  null  ");
			return;
		}
		Debug.LogError(" ParseMiningFile " + tables.ToString());
		// The enumerator is walked by hand, and the finally disposes it when it implements
		// IDisposable, so disposal happens even when a Parse call throws on a malformed cell.
		IEnumerator enumerator = tables.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				CSVDataObject cSVDataObject = (CSVDataObject)enumerator.Current;
				int index = int.Parse(cSVDataObject["Index"]);
				int lvl = int.Parse(cSVDataObject["Level"]);
				double unlockCost = double.Parse(cSVDataObject["UnlockCost"], CultureInfo.InvariantCulture);
				int units = int.Parse(cSVDataObject["UnlockUnits"]);
				double updateCost = double.Parse(cSVDataObject["UpdateCost"], CultureInfo.InvariantCulture);
				int unitsUpdate = int.Parse(cSVDataObject["UpdateCostUnits"]);
				float updatePriceX = float.Parse(cSVDataObject["UpdatePriceX"], CultureInfo.InvariantCulture);
				int minersBase = int.Parse(cSVDataObject["MinersBase"]);
				int walkingSpeedBase = int.Parse(cSVDataObject["WalkingSpeedBase"]);
				double miningSpeedBase = double.Parse(cSVDataObject["MiningSpeedBase"], CultureInfo.InvariantCulture);
				int miningSpeedBaseUnits = int.Parse(cSVDataObject["MiningSpeedBaseUnits"]);
				float miningSpeedXBefore = float.Parse(cSVDataObject["MiningSpeedX"], CultureInfo.InvariantCulture);
				double workerCapactiyBase = double.Parse(cSVDataObject["WorkerCapactiyBase"], CultureInfo.InvariantCulture);
				int workerCapactiyBaseUnits = int.Parse(cSVDataObject["WorkerCapactiyBaseUnits"]);
				float workerCapactiyBaseX = float.Parse(cSVDataObject["WorkerCapactiyBaseX"], CultureInfo.InvariantCulture);
				// Each cost or rate column pairs a value with a units column, and the two are
				// combined here into a BigNumber.
				BigNumber unlockCostBig = new BigNumber(unlockCost, units);
				BigNumber updateCostBig = new BigNumber(updateCost, unitsUpdate);
				BigNumber miningSpeedBaseBig = new BigNumber(miningSpeedBase, miningSpeedBaseUnits);
				BigNumber workerCapactiyBaseBig = new BigNumber(workerCapactiyBase, workerCapactiyBaseUnits);
				ShaftItem item = new ShaftItem(index, lvl, unlockCostBig, updateCostBig, updatePriceX, minersBase, walkingSpeedBase, miningSpeedBaseBig, miningSpeedXBefore, workerCapactiyBaseBig, workerCapactiyBaseX);
				_shaftItemData.Add(index, item);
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

	private static void ParseMiningIfFile(CSVTable tables)
	{
		if (tables == null)
		{
			Debug.LogError("   tables  null  ");
			return;
		}
		Debug.LogError(" ParseMiningIfFile " + tables.ToString());
		IEnumerator enumerator = tables.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				CSVDataObject cSVDataObject = (CSVDataObject)enumerator.Current;
				int level = int.Parse(cSVDataObject["Level"]);
				int miners = int.Parse(cSVDataObject["Miners"]);
				float walkingSpeed = float.Parse(cSVDataObject["WalkingSpeed"], CultureInfo.InvariantCulture);
				float miningSpeed = float.Parse(cSVDataObject["MiningSpeed"], CultureInfo.InvariantCulture);
				float workerCapacity = float.Parse(cSVDataObject["WorkerCapacity"], CultureInfo.InvariantCulture);
				MiningIfData data = default(MiningIfData);
				data.level = level;
				data.miners = miners;
				data.walkingSpeed = walkingSpeed;
				data.miningSpeed = miningSpeed;
				data.workerCapacity = workerCapacity;
				// A repeated Level throws here, since levels are the dictionary keys.
				_miningIfDatas.Add(level, data);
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

	private static void ParseMiningOverseerFile(CSVTable tables)
	{
		if (tables == null)
		{
			Debug.LogError("   tables  null  ");
			return;
		}
		Debug.LogError(" ParseMiningOverseerFile " + tables.ToString());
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
				float miningSpeedLevel1 = float.Parse(cSVDataObject["MiningSpeedLevel1"], CultureInfo.InvariantCulture);
				float miningSpeedLevel2 = float.Parse(cSVDataObject["MiningSpeedLevel2"], CultureInfo.InvariantCulture);
				float miningSpeedLevel3 = float.Parse(cSVDataObject["MiningSpeedLevel3"], CultureInfo.InvariantCulture);
				int lv1Activity = int.Parse(cSVDataObject["lv1Activity"]);
				int lv2Activity = int.Parse(cSVDataObject["lv2Activity"]);
				int lv3Activity = int.Parse(cSVDataObject["lv3Activity"]);
				// Every row writes the same static struct, so with several rows only the last
				// row's values remain.
				_overseerData.price = new BigNumber(text_price);
				_overseerData.priceXBefore3 = priceXBefore3;
				_overseerData.priceXAfter3 = priceXAfter3;
				_overseerData.sellOff = sellPriceOff;
				_overseerData.updatePrice1 = updatePriceLevel1;
				_overseerData.updatePrice2 = updatePriceLevel2;
				_overseerData.updatePrice3 = updatePriceLevel3;
				_overseerData.walkingSpeed1 = walkingSpeedLevel1;
				_overseerData.walkingSpeed2 = walkingSpeedLevel2;
				_overseerData.walkingSpeed3 = walkingSpeedLevel3;
				_overseerData.miningSpeed1 = miningSpeedLevel1;
				_overseerData.miningSpeed2 = miningSpeedLevel2;
				_overseerData.miningSpeed3 = miningSpeedLevel3;
				_overseerData.effectTime1 = lv1Activity;
				_overseerData.effectTime2 = lv2Activity;
				_overseerData.effectTime3 = lv3Activity;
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
	/// Maps a boost kind and level 0, 1 or 2 to overseer column 1, 2 or 3; an unhandled kind or any
	/// other level yields 0. Example: MiningSpeed with level 1 returns miningSpeed2.
	/// </summary>
	public static float GetBufValue(EManagerBufKind kind, int level)
	{
		if (kind == EManagerBufKind.MiningSpeed)
		{
			switch (level)
			{
			case 0:
				return _overseerData.miningSpeed1;
			case 1:
				return _overseerData.miningSpeed2;
			case 2:
				return _overseerData.miningSpeed3;
			}
		}
		else if (kind == EManagerBufKind.MovementSpeed)
		{
			switch (level)
			{
			case 0:
				return _overseerData.walkingSpeed1;
			case 1:
				return _overseerData.walkingSpeed2;
			case 2:
				return _overseerData.walkingSpeed3;
			}
		}
		else if (kind == EManagerBufKind.UpgradeCost)
		{
			switch (level)
			{
			case 0:
				return _overseerData.updatePrice1;
			case 1:
				return _overseerData.updatePrice2;
			case 2:
				return _overseerData.updatePrice3;
			}
		}
		return 0f;
	}

	/// <summary>
	/// Uses the same 0-to-2 mapping for effect durations and returns 0 outside it.
	/// </summary>
	public static int GetEffectTime(int level)
	{
		switch (level)
		{
		case 0:
			return _overseerData.effectTime1;
		case 1:
			return _overseerData.effectTime2;
		case 2:
			return _overseerData.effectTime3;
		default:
			return 0;
		}
	}

	/// <summary>
	/// The price grows by priceXBefore3 per hire up to the third and by priceXAfter3 after that.
	/// Example: with factors 2 and 3, count 5 gives 2^3 × 3^2 = 72 times the price, and count 0
	/// gives the price itself.
	/// </summary>
	public static BigNumber GetHireManagerCost(int count)
	{
		new BigNumber(1.0, 1);
		double coefficient = 1.0;
		BigNumber price = _overseerData.price;
		if (count <= 3)
		{
			coefficient *= Math.Pow(_overseerData.priceXBefore3, count);
		}
		else
		{
			coefficient *= Math.Pow(_overseerData.priceXBefore3, 3.0);
			coefficient *= Math.Pow(_overseerData.priceXAfter3, count - 3);
		}
		// Truncates to two decimals rather than rounding, so 1.239 becomes 1.23.
		coefficient = Math.Truncate(coefficient * 100.0) / 100f;
		return price.Multiply(coefficient);
	}

	/// <summary>
	/// level1 ends as the last milestone at or below item.level and level2 as the next one above
	/// it. With no milestone above, level2 stays 1, and the result is false unless level1 is 0.
	/// Example: milestones 10, 25 and 50 with level 30 give 25 and 50, true; level 60 gives 50 and
	/// 1, false.
	/// </summary>
	public static bool GetBoost(ShaftItem item, out int level1, out int level2)
	{
		level1 = 0;
		level2 = 1;
		foreach (int key in _miningIfDatas.Keys)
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
	/// Returns the miners count of the highest milestone reached, or minersBase below the first
	/// milestone. Example: milestones 10 (3 miners) and 25 (5 miners) with level 12 give 3.
	/// </summary>
	public static int GetMiners(ShaftItem item, int level)
	{
		int miners = item.minersBase;
		foreach (MiningIfData data in _miningIfDatas.Values)
		{
			if (level >= data.level)
			{
				miners = data.miners;
				continue;
			}
			break;
		}
		return miners;
	}

	public static int GetMiners(ShaftItem item)
	{
		return GetMiners(item, item.level);
	}

	/// <summary>
	/// Applies the same replacement rule as GetMiners to walking speed.
	/// </summary>
	public static float GetWalkingSpeed(ShaftItem item, int level)
	{
		float walkingSpeed = item.walkingSpeedBase;
		foreach (MiningIfData data in _miningIfDatas.Values)
		{
			if (level >= data.level)
			{
				walkingSpeed = data.walkingSpeed;
				continue;
			}
			break;
		}
		return walkingSpeed;
	}

	public static float GetWalkingSpeed(ShaftItem item)
	{
		return GetWalkingSpeed(item, item.level);
	}

	/// <summary>
	/// Each level above 1 contributes one factor: milestone levels use their own miningSpeed factor
	/// and every other level uses item.miningSpeedX, so levelCount takes the milestone levels out
	/// of the exponent. Example: with X 1.1 and one milestone at 10 with factor 2, level 12 gives 2
	/// × 1.1^10 ≈ 5.19 after rounding.
	/// </summary>
	public static BigNumber GetMiningSpeed(ShaftItem item, int level)
	{
		BigNumber miningSpeed = new BigNumber();
		miningSpeed.SetNumber(item.miningSpeedBase);
		double coefficient = 1.0;
		int levelCount = 0;
		foreach (MiningIfData data in _miningIfDatas.Values)
		{
			if (level >= data.level)
			{
				levelCount++;
				coefficient *= data.miningSpeed;
				continue;
			}
			break;
		}
		coefficient *= Math.Pow(item.miningSpeedX, level - 1 - levelCount);
		// Rounds the whole coefficient to two decimals, using Math.Round's default
		// midpoint-to-even rule, before multiplying the base.
		coefficient = Math.Round(coefficient, 2);
		return miningSpeed.Multiply(coefficient);
	}

	public static BigNumber GetMiningSpeed(ShaftItem item)
	{
		return GetMiningSpeed(item, item.level);
	}

	/// <summary>
	/// Uses the same scheme as GetMiningSpeed, with the milestone workerCapacity factors and
	/// workerCapactiyBaseX.
	/// </summary>
	public static BigNumber GetWorkerCapacity(ShaftItem item, int level)
	{
		BigNumber workerCapacity = new BigNumber();
		workerCapacity.SetNumber(item.workerCapactiyBase);
		double coefficient = 1.0;
		int levelCount = 0;
		foreach (MiningIfData data in _miningIfDatas.Values)
		{
			if (level >= data.level)
			{
				levelCount++;
				coefficient *= data.workerCapacity;
				continue;
			}
			break;
		}
		coefficient *= Math.Pow(item.workerCapactiyBaseX, level - 1 - levelCount);
		coefficient = Math.Round(coefficient, 2);
		return workerCapacity.Multiply(coefficient);
	}

	public static BigNumber GetWorkerCapacity(ShaftItem item)
	{
		return GetWorkerCapacity(item, item.level);
	}

	/// <summary>
	/// Level 1 costs exactly updateCost, and each later level multiplies by updatePriceX. Example:
	/// X 1.15 at level 3 gives 1.3225, rounded to 1.32.
	/// </summary>
	public static BigNumber GetUpdateCost(ShaftItem item, int level)
	{
		BigNumber updateCost = new BigNumber();
		updateCost.SetNumber(item.updateCost);
		double coefficient = 1.0;
		coefficient *= Math.Pow(item.updatePriceX, level - 1);
		coefficient = Math.Round(coefficient, 2);
		return updateCost.Multiply(coefficient);
	}

	/// <summary>
	/// Sums the costs of levels item.level + 1 through level. For a level at or below item.level
	/// the loop runs zero times and the fresh BigNumber comes back unchanged. Example: item level 5
	/// and level 8 add the costs of levels 6, 7 and 8.
	/// </summary>
	public static BigNumber GetTotalUpdateCost(ShaftItem item, int level)
	{
		BigNumber total = new BigNumber();
		for (int i = 1; i <= level - item.level; i++)
		{
			total.Add(GetUpdateCost(item, item.level + i));
		}
		return total;
	}

	/// <summary>
	/// Counts how many consecutive upgrades from item.level the shared coin balance covers, with
	/// each cost scaled by discount. It keeps adding until the total strictly exceeds the coins,
	/// then drops the last step, so an exact match still counts. Example: 100 coins and costs 30,
	/// 40, 50 give totals 30, 70, 120 and a result of 2; coins below the first cost give 0.
	/// </summary>
	public static int GetMaxLevel(ShaftItem item, float discount = 1f)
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
	/// Returns capacity times miners divided by 8; for example, capacity 100 with 4 miners gives
	/// 50.
	/// </summary>
	public static BigNumber GetExtraction(ShaftItem item, int level)
	{
		BigNumber workerCapacity = GetWorkerCapacity(item, level);
		int miners = GetMiners(item, level);
		return workerCapacity.Multiply(miners / 8f);
	}

	public static BigNumber GetExtraction(ShaftItem item)
	{
		return GetExtraction(item, item.level);
	}

	/// <summary>
	/// Returns a new, unset BigNumber when no shaft has this index, otherwise one set from that
	/// shaft's unlock cost.
	/// </summary>
	public static BigNumber GetUnlockCost(int index)
	{
		BigNumber unlockCost = new BigNumber();
		ShaftItem shaftItem = GetShaftItem(index);
		if (shaftItem != null)
		{
			unlockCost.SetNumber(shaftItem.unlockCost);
		}
		return unlockCost;
	}

	/// <summary>
	/// Returns null for an unknown index, including before the table is loaded.
	/// </summary>
	public static ShaftItem GetShaftItem(int index)
	{
		if (_shaftItemData.TryGetValue(index, out ShaftItem value))
		{
			return value;
		}
		return null;
	}

	public static ShaftItem GetDefaultShaftItem()
	{
		return GetShaftItem(100000);
	}

	/// <summary>
	/// Lazy iterator over the loaded shaft items; changing _shaftItemData while it is being walked
	/// makes the dictionary enumerator throw.
	/// </summary>
	public static IEnumerator GetEnumerator()
	{
		foreach (ShaftItem value in _shaftItemData.Values)
		{
			yield return value;
		}
	}
}
