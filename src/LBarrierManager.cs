/*
 * Loads the blockUnlockCost table into a static list of BarrierItem through a CSV manager
 * callback, and offers lookups over that list in table order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class LBarrierManager
{
    private static List<BarrierItem> _barrierItems = new List<BarrierItem>();

    public static void LoadDataMgr()
    {
        CSingletonMonoBehaviour<CSVManager>.Instance.ReadGameConfigTable("blockUnlockCost",
            new System.Action<CSVTable>(ParseBarrierFile));
    }

    private static void ParseBarrierFile(CSVTable tables)
    {
        if (tables == null)
        {
            UnityEngine.Debug.LogError("   tables  null  ");
            return;
        }

        Debug.LogError(" ParseBarrierFile " + tables.ToString());
        var enumTables = tables.GetEnumerator();
        while (enumTables.MoveNext())
        {
            var table = (CSVDataObject) enumTables.Current;

            var id = int.Parse(table["id"]);
            var index = int.Parse(table["index"]);
            // InvariantCulture makes '.' the decimal point regardless of device locale; this float
            // and the units column together build the BigNumber cost.
            var coinFloat = float.Parse(table["cost"], CultureInfo.InvariantCulture);
            var coinUnits = int.Parse(table["units"]);
            var timeSecond = int.Parse(table["time"]);
            var coin = new BigNumber(coinFloat, coinUnits);

            var item = new BarrierItem(id, index, timeSecond, coin);
            // Appended without a duplicate check, so a lookup by id returns the first matching
            // row.
            _barrierItems.Add(item);
        }
    }

    public static IEnumerator GetEnumerator()
    {
        // Yields items lazily; changing the list during enumeration makes List's enumerator throw.
        foreach (var item in _barrierItems)
            yield return item;
    }

    public static BarrierItem GetBarrierItemByID(int id)
    {
        foreach (var item in _barrierItems)
        {
            if (item.id == id)
            {
                return item;
            }
        }

        return null;
    }
}
