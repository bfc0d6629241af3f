/*
 * Loads the Units table into Unit objects keyed by the ID column and exposes them through an
 * iterator. LoadDataMgr queues the read with ParseUnitFile as the callback, and Unit only stores
 * its id and part string and can log them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Unit
{
	private int _id;

	private string _part;

	public Unit(int id, string part)
	{
		_id = id;
		_part = part;
	}

	public void LogToString()
	{
		Debug.LogError("id:" + _id + "part:" + _part);
	}
}
public class LUnits
{
	private static Dictionary<int, Unit> _Units = new Dictionary<int, Unit>();

	public static void LoadDataMgr()
	{
		CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("Units", ParseUnitFile);
	}

	private static void ParseUnitFile(CSVTable tables)
	{
		if (tables == null)
		{
			Debug.LogError("   tables  null  ");
			return;
		}
		Debug.LogError(" ParseUnitFile " + tables.ToString());
		IEnumerator enumerator = tables.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				CSVDataObject cSVDataObject = (CSVDataObject)enumerator.Current;
				int id = int.Parse(cSVDataObject["ID"]);
				string part = cSVDataObject["Part"];
				Unit unit = new Unit(id, part);
				// A repeated ID throws ArgumentException.
				_Units.Add(id, unit);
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
	/// Yields units lazily; altering _Units during iteration makes the dictionary enumerator throw.
	/// </summary>
	public static IEnumerator GetEnumerator()
	{
		foreach (Unit value in _Units.Values)
		{
			yield return value;
		}
	}
}
