/*
 * Loads CSV text and hands it to a callback as a CSVTable. ReadGameConfigTable reads synchronously
 * from Resources under Config. FileFullPath and ParseCSV build a StreamingAssets URL and fetch it
 * with WWW inside a coroutine.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using System.Collections;

public class CSVManager : CSingletonMonoBehaviour<CSVManager>
{
	private static string CSV_SUBFIX = ".csv";

	public void ReadGameConfigTable(string csvName, Action<CSVTable> callback)
	{
        TextAsset data = Resources.Load("Config/" + csvName) as TextAsset;
        // If the asset is missing, the callback is never invoked, so callers get no signal.
        if(data != null)
        {
            string fileContents = data.text;

            CSVTable table = CSVTable.CreateTable(csvName, fileContents);
            callback(table);
        }
	}

	private string FileFullPath(string csvName)
	{
		// "shaft" becomes "shaft.csv", while "shaft.csv" is left unchanged.
		if (!csvName.EndsWith(CSV_SUBFIX))
			csvName += CSV_SUBFIX;

		string url = "";
		if (Application.platform == RuntimePlatform.Android)
		{
			url = Application.streamingAssetsPath + "/Config/" + csvName;
		
		}
		else
		{
			url = "file://" + Application.streamingAssetsPath + "/Config/" + csvName;
		}
		return url;
	}

	private IEnumerator ParseCSV(string fullpath, Action<CSVTable> callback)
	{
		WWW reader = new WWW(fullpath);
		yield return reader;

		if (reader.isDone)
		{
			string fileContents = reader.text;

			// Here the table is named with the full URL, not the bare csv name.
			CSVTable table = CSVTable.CreateTable(fullpath, fileContents);
			callback(table);
		}
	}
}
