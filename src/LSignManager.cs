/*
 * Loads the signReward table into a day-to-reward map and answers reward lookups by day.
 * LoadDataMgr queues the read; a null table is skipped without logging, and a repeated Day makes
 * Dictionary.Add throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LSignManager
{
	private static Dictionary<int, int> _reward = new Dictionary<int, int>();

	public static void LoadDataMgr()
	{
		CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("signReward", ParseSingName);
	}

	private static void ParseSingName(CSVTable tables)
	{
		if (tables != null)
		{
			Debug.LogError(" ParseSingName " + tables.ToString());
			IEnumerator enumerator = tables.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					CSVDataObject cSVDataObject = (CSVDataObject)enumerator.Current;
					int day = int.Parse(cSVDataObject["Day"]);
					int reward = int.Parse(cSVDataObject["Reward"]);
					_reward.Add(day, reward);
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
	}

	/// <summary>
	/// Days without a row, including every day before loading, return 0.
	/// </summary>
	public static int GetRewardByDay(int day)
	{
		if (_reward.TryGetValue(day, out int value))
		{
			return value;
		}
		return 0;
	}
}
