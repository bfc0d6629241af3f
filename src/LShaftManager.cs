using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class LShaftManager
{
	public struct MiningIfData
	{
		public int level;

		public int miners;

		public float walkingSpeed;

		public float miningSpeed;

		public float workerCapacity;
	}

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

	private static Dictionary<int, ShaftItem> _shaftItemData = new Dictionary<int, ShaftItem>();

	private static MiningOverseer _overseerData;

	private static Dictionary<int, MiningIfData> _miningIfDatas = new Dictionary<int, MiningIfData>();

	public static List<PropertyType> _prolist = new List<PropertyType>();

	public static MiningOverseer overseerData => _overseerData;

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
		IEnumerator enumerator = tables.GetEnumerator();
		try
		{
			// Index must be unique across rows; Dictionary.Add throws on a repeated Index and
			// stops loading the remaining rows.
			while (enumerator.MoveNext())
			{
				CSVDataObject cSVDataObject = (CSVDataObject)enumerator.Current;
				int num = int.Parse(cSVDataObject["Index"]);
				int lvl = int.Parse(cSVDataObject["Level"]);
				double num2 = double.Parse(cSVDataObject["UnlockCost"], CultureInfo.InvariantCulture);
				int units = int.Parse(cSVDataObject["UnlockUnits"]);
				double num3 = double.Parse(cSVDataObject["UpdateCost"], CultureInfo.InvariantCulture);
				int unitsUpdate = int.Parse(cSVDataObject["UpdateCostUnits"]);
				float updatePriceX = float.Parse(cSVDataObject["UpdatePriceX"], CultureInfo.InvariantCulture);
				int minersBase = int.Parse(cSVDataObject["MinersBase"]);
				int walkingSpeedBase = int.Parse(cSVDataObject["WalkingSpeedBase"]);
				double num4 = double.Parse(cSVDataObject["MiningSpeedBase"], CultureInfo.InvariantCulture);
				int miningSpeedBaseUnits = int.Parse(cSVDataObject["MiningSpeedBaseUnits"]);
				float miningSpeedXBefore = float.Parse(cSVDataObject["MiningSpeedX"], CultureInfo.InvariantCulture);
				double num5 = double.Parse(cSVDataObject["WorkerCapactiyBase"], CultureInfo.InvariantCulture);
				int workerCapactiyBaseUnits = int.Parse(cSVDataObject["WorkerCapactiyBaseUnits"]);
				float workerCapactiyBaseX = float.Parse(cSVDataObject["WorkerCapactiyBaseX"], CultureInfo.InvariantCulture);
				BigNumber bigNumber = new BigNumber(num2, units);
				BigNumber bigNumber2 = new BigNumber(num3, unitsUpdate);
				BigNumber bigNumber3 = new BigNumber(num4, miningSpeedBaseUnits);
				BigNumber bigNumber4 = new BigNumber(num5, workerCapactiyBaseUnits);
				ShaftItem value = new ShaftItem(num, lvl, bigNumber, bigNumber2, updatePriceX, minersBase, walkingSpeedBase, bigNumber3, miningSpeedXBefore, bigNumber4, workerCapactiyBaseX);
				_shaftItemData.Add(num, value);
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
	/// Threshold rows keyed by level. The lookups below walk these rows in table order and stop at
	/// the first level above the target, so rows must be listed in ascending Level.
	/// </summary>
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
				int num = int.Parse(cSVDataObject["Level"]);
				int num2 = int.Parse(cSVDataObject["Miners"]);
				float num3 = float.Parse(cSVDataObject["WalkingSpeed"], CultureInfo.InvariantCulture);
				float num4 = float.Parse(cSVDataObject["MiningSpeed"], CultureInfo.InvariantCulture);
				float num5 = float.Parse(cSVDataObject["WorkerCapacity"], CultureInfo.InvariantCulture);
				MiningIfData value = default(MiningIfData);
				value.level = num;
				value.miners = num2;
				value.walkingSpeed = num3;
				value.miningSpeed = num4;
				value.workerCapacity = num5;
				// A repeated Level throws here and leaves the remaining rows unloaded.
				_miningIfDatas.Add(num, value);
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
	/// Every row writes the same single struct, so only the last row of the table takes effect.
	/// </summary>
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
				int num = int.Parse(cSVDataObject["PriceXBefore3"]);
				int num2 = int.Parse(cSVDataObject["PriceXAfter3"]);
				float num3 = float.Parse(cSVDataObject["SellPriceOff"], CultureInfo.InvariantCulture);
				float num4 = float.Parse(cSVDataObject["UpdatePriceLevel1"], CultureInfo.InvariantCulture);
				float num5 = float.Parse(cSVDataObject["UpdatePriceLevel2"], CultureInfo.InvariantCulture);
				float num6 = float.Parse(cSVDataObject["UpdatePriceLevel3"], CultureInfo.InvariantCulture);
				float num7 = float.Parse(cSVDataObject["WalkingSpeedLevel1"], CultureInfo.InvariantCulture);
				float num8 = float.Parse(cSVDataObject["WalkingSpeedLevel2"], CultureInfo.InvariantCulture);
				float num9 = float.Parse(cSVDataObject["WalkingSpeedLevel3"], CultureInfo.InvariantCulture);
				float num10 = float.Parse(cSVDataObject["MiningSpeedLevel1"], CultureInfo.InvariantCulture);
				float num11 = float.Parse(cSVDataObject["MiningSpeedLevel2"], CultureInfo.InvariantCulture);
				float num12 = float.Parse(cSVDataObject["MiningSpeedLevel3"], CultureInfo.InvariantCulture);
				int num13 = int.Parse(cSVDataObject["lv1Activity"]);
				int num14 = int.Parse(cSVDataObject["lv2Activity"]);
				int num15 = int.Parse(cSVDataObject["lv3Activity"]);
				_overseerData.price = new BigNumber(text_price);
				_overseerData.priceXBefore3 = num;
				_overseerData.priceXAfter3 = num2;
				_overseerData.sellOff = num3;
				_overseerData.updatePrice1 = num4;
				_overseerData.updatePrice2 = num5;
				_overseerData.updatePrice3 = num6;
				_overseerData.walkingSpeed1 = num7;
				_overseerData.walkingSpeed2 = num8;
				_overseerData.walkingSpeed3 = num9;
				_overseerData.miningSpeed1 = num10;
				_overseerData.miningSpeed2 = num11;
				_overseerData.miningSpeed3 = num12;
				_overseerData.effectTime1 = num13;
				_overseerData.effectTime2 = num14;
				_overseerData.effectTime3 = num15;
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
	/// Level is the overseer tier from 0 to 2. Any other level, or any other kind, yields 0, which
	/// callers get as "no bonus".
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
	/// Level 0 to 2 maps to the lv1 to lv3 Activity columns; anything else returns 0 seconds.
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
	/// Price grows by priceXBefore3 for each of the first three hires and by priceXAfter3 after
	/// that. For example, with factors 2 and 3 and count 5 the multiplier is 2^3 * 3^2 = 72.
	/// </summary>
	public static BigNumber GetHireManagerCost(int count)
	{
		new BigNumber(1.0, 1);
		double num = 1.0;
		BigNumber bigNumber = _overseerData.price;
		if (count <= 3)
		{
			num *= Math.Pow(_overseerData.priceXBefore3, count);
		}
		else
		{
			num *= Math.Pow(_overseerData.priceXBefore3, 3.0);
			num *= Math.Pow(_overseerData.priceXAfter3, count - 3);
		}
		// Truncates to two decimals rather than rounding, so 1.239 becomes 1.23.
		num = Math.Truncate(num * 100.0) / 100f;
		return bigNumber.Multiply(num);
	}

	/// <summary>
	/// Finds the threshold rows around the item's level: level1 is the last one reached (0 if
	/// none), and level2 is the next one above (left at 1 if none is above). It returns true when a
	/// next threshold exists or none has been reached yet.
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
	/// Starts from the base miner count, and each threshold row reached replaces the count
	/// outright; the counts are not summed.
	/// </summary>
	public static int GetMiners(ShaftItem item, int level)
	{
		int num = item.minersBase;
		foreach (MiningIfData value in _miningIfDatas.Values)
		{
			if (level >= value.level)
			{
				num = value.miners;
				continue;
			}
			break;
		}
		return num;
	}

	public static int GetMiners(ShaftItem item)
	{
		return GetMiners(item, item.level);
	}

	public static float GetWalkingSpeed(ShaftItem item, int level)
	{
		float num = item.walkingSpeedBase;
		foreach (MiningIfData value in _miningIfDatas.Values)
		{
			if (level >= value.level)
			{
				num = value.walkingSpeed;
				continue;
			}
			break;
		}
		return num;
	}

	public static float GetWalkingSpeed(ShaftItem item)
	{
		return GetWalkingSpeed(item, item.level);
	}

	/// <summary>
	/// Each threshold row reached multiplies speed by its own factor and takes the place of one
	/// ordinary miningSpeedX step. For example, at level 10 with two rows reached (2.0 and 1.5) and
	/// miningSpeedX 1.1, the multiplier is 2 * 1.5 * 1.1^7.
	/// </summary>
	public static BigNumber GetMiningSpeed(ShaftItem item, int level)
	{
		BigNumber bigNumber = new BigNumber();
		bigNumber.SetNumber(item.miningSpeedBase);
		double num = 1.0;
		int num2 = 0;
		foreach (MiningIfData value in _miningIfDatas.Values)
		{
			if (level >= value.level)
			{
				num2++;
				num *= value.miningSpeed;
				continue;
			}
			break;
		}
		// Level 1 with no rows reached gives an exponent of 0, so the base speed applies
		// unchanged.
		num *= Math.Pow(item.miningSpeedX, level - 1 - num2);
		// The multiplier is rounded to two decimals before it is applied to the BigNumber.
		num = Math.Round(num, 2);
		return bigNumber.Multiply(num);
	}

	public static BigNumber GetMiningSpeed(ShaftItem item)
	{
		return GetMiningSpeed(item, item.level);
	}

	/// <summary>
	/// Uses the same scheme as GetMiningSpeed, with the workerCapacity factors and
	/// workerCapactiyBaseX.
	/// </summary>
	public static BigNumber GetWorkerCapacity(ShaftItem item, int level)
	{
		BigNumber bigNumber = new BigNumber();
		bigNumber.SetNumber(item.workerCapactiyBase);
		double num = 1.0;
		int num2 = 0;
		foreach (MiningIfData value in _miningIfDatas.Values)
		{
			if (level >= value.level)
			{
				num2++;
				num *= value.workerCapacity;
				continue;
			}
			break;
		}
		num *= Math.Pow(item.workerCapactiyBaseX, level - 1 - num2);
		num = Math.Round(num, 2);
		return bigNumber.Multiply(num);
	}

	public static BigNumber GetWorkerCapacity(ShaftItem item)
	{
		return GetWorkerCapacity(item, item.level);
	}

	/// <summary>
	/// Cost to reach the given level: updateCost * updatePriceX^(level-1), with the factor rounded
	/// to two decimals.
	/// </summary>
	public static BigNumber GetUpdateCost(ShaftItem item, int level)
	{
		BigNumber bigNumber = new BigNumber();
		bigNumber.SetNumber(item.updateCost);
		double num = 1.0;
		num *= Math.Pow(item.updatePriceX, level - 1);
		num = Math.Round(num, 2);
		return bigNumber.Multiply(num);
	}

	/// <summary>
	/// Sums the cost of every level after the current one up to and including the target. If the
	/// target is at or below the current level, the result is an empty BigNumber.
	/// </summary>
	public static BigNumber GetTotalUpdateCost(ShaftItem item, int level)
	{
		BigNumber bigNumber = new BigNumber();
		for (int i = 1; i <= level - item.level; i++)
		{
			bigNumber.Add(GetUpdateCost(item, item.level + i));
		}
		return bigNumber;
	}

	/// <summary>
	/// Counts how many further upgrades the current coins cover. It adds one discounted cost at a
	/// time until the running sum exceeds the coins, then drops the last step. Returns 0 when even
	/// the next level is out of reach.
	/// </summary>
	public static int GetMaxLevel(ShaftItem item, float discount = 1f)
	{
		BigNumber bigNumber = new BigNumber();
		bool flag = true;
		int num = 0;
		while (flag)
		{
			if (bigNumber.IsBiggerAndNotEquals(ZGameDataMgr._warehouseDataMgr.gameCoin))
			{
				flag = false;
				num--;
			}
			else
			{
				num++;
				bigNumber.Add(GetUpdateCost(item, item.level + num).Multiply(discount));
			}
		}
		return num;
	}

	/// <summary>
	/// Output is capacity times miners/8; for example, 4 miners give capacity * 0.5.
	/// </summary>
	public static BigNumber GetExtraction(ShaftItem item, int level)
	{
		BigNumber bigNumber = GetWorkerCapacity(item, level);
		int num = GetMiners(item, level);
		return bigNumber.Multiply((float)num / 8f);
	}

	public static BigNumber GetExtraction(ShaftItem item)
	{
		return GetExtraction(item, item.level);
	}

	public static BigNumber GetUnlockCost(int index)
	{
		BigNumber bigNumber = new BigNumber();
		ShaftItem shaftItem = GetShaftItem(index);
		if (shaftItem != null)
		{
			bigNumber.SetNumber(shaftItem.unlockCost);
		}
		return bigNumber;
	}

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
		// 100000 is the Index of the shaft used as the default.
		return GetShaftItem(100000);
	}

	public static IEnumerator GetEnumerator()
	{
		foreach (ShaftItem value in _shaftItemData.Values)
		{
			yield return value;
		}
	}
}
