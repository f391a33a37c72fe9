// Stand-in for NGUI's Localization: the game's Localization.csv (a KEY column, then one column per language, commas quoted) and the chosen language (NGUI is absent).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Localization
{
	public delegate void OnLocalizeNotification();

	// Run after every change of language; UILocalize listens to it.
	public static OnLocalizeNotification onLocalize;

	static string[] mLanguages;
	static Dictionary<string, string[]> mDictionary;
	static int mLanguageIndex;

	static void Load()
	{
		if (mDictionary != null)
			return;
		mDictionary = new Dictionary<string, string[]>();
		mLanguages = new string[0];
		string path = Path.Combine(AppContext.BaseDirectory, "Localization.csv");
		if (!File.Exists(path))
		{
			Debug.LogError("Localization file not found: " + path);
			return;
		}
		string[] lines = File.ReadAllLines(path);
		for (int i = 0; i < lines.Length; i++)
		{
			if (lines[i].Trim().Length == 0)
				continue;
			string[] cells = Cells(lines[i]);
			string[] values = new string[cells.Length - 1];
			Array.Copy(cells, 1, values, 0, values.Length);
			if (mLanguages.Length == 0)
				mLanguages = values;
			else
				mDictionary[cells[0]] = values;
		}
	}

	// A line's cells; a cell in double quotes may hold commas, as NGUI's CSV reader allows.
	static string[] Cells(string line)
	{
		List<string> cells = new List<string>();
		string cell = string.Empty;
		bool quoted = false;
		foreach (char c in line)
		{
			if (c == '"')
				quoted = !quoted;
			else if (c == ',' && !quoted)
			{
				cells.Add(cell);
				cell = string.Empty;
			}
			else
				cell += c;
		}
		cells.Add(cell);
		return cells.ToArray();
	}

	// The first language of the file until one is chosen; an unknown name leaves it unchanged.
	public static string language
	{
		get
		{
			Load();
			return mLanguages.Length > 0 ? mLanguages[mLanguageIndex] : string.Empty;
		}
		set
		{
			Load();
			int index = Array.IndexOf(mLanguages, value);
			if (index < 0)
				return;
			mLanguageIndex = index;
			if (onLocalize != null)
				onLocalize();
		}
	}

	// The text in the current language, else in the first language, else the key itself.
	public static string Get(string key)
	{
		Load();
		string[] values;
		if (key == null || !mDictionary.TryGetValue(key, out values))
			return key;
		string text = mLanguageIndex < values.Length ? values[mLanguageIndex] : null;
		if (string.IsNullOrEmpty(text))
			text = values.Length > 0 ? values[0] : null;
		return string.IsNullOrEmpty(text) ? key : text;
	}
}
