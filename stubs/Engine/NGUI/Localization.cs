// Stand-in for NGUI 3.x Localization and UILocalize. LoadCSV reads NGUI's CSV format: a header row
// "KEY,English,Korean,…" naming the languages, then one row a key with one value per language (quoted fields may
// hold commas, doubled quotes and line breaks; a literal \n in a value becomes a line break). As in NGUI, the first
// Get before any table is loaded loads the bundled one, the TextAsset Resources/Localization.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	static string[] mLanguages = new string[0];
	static string mLanguage;
	static bool mLoaded;

	/// <summary>A new process: no table, no language (Host.Reset).</summary>
	internal static void Reset() { mDictionary.Clear(); mLanguages = new string[0]; mLanguage = null; mLoaded = false; }

	/// <summary>Setting it (even to the same value) selects that column and updates every active UILocalize.</summary>
	public static string language
	{
		get => mLanguage ?? (mLanguages.Length > 0 ? mLanguages[0] : "English");
		set
		{
			mLanguage = value;
			foreach (var l in UILocalize.list.ToArray()) l.OnLocalize();
		}
	}

	/// <summary>Replaces the table with the CSV's; false when the header names no language.</summary>
	public static bool LoadCSV(byte[] bytes, bool merge = false)
	{
		var rows = ReadCSV(Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'));
		if (rows.Count == 0 || rows[0].Count < 2) return false;
		if (!merge) mDictionary.Clear();
		mLoaded = true;
		mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		for (int i = 1; i < rows.Count; i++)
			if (rows[i].Count >= 2 && rows[i][0] != "")
				mDictionary[rows[i][0]] = rows[i].GetRange(1, rows[i].Count - 1).ConvertAll(v => v.Replace("\\n", "\n")).ToArray();
		return true;
	}

	/// <summary>The key's value in the current language (the first language's when that is empty or missing); the key itself when unknown.</summary>
	public static string Get(string key)
	{
		if (!mLoaded && Resources.Load("Localization", typeof(TextAsset)) is TextAsset bundled) LoadCSV(bundled.bytes);
		if (key == null || !mDictionary.TryGetValue(key, out var vals) || vals.Length == 0) return key;
		int i = Array.IndexOf(mLanguages, language);
		return i >= 0 && i < vals.Length && vals[i] != "" ? vals[i] : vals[0];
	}

	static List<List<string>> ReadCSV(string text)
	{
		var rows = new List<List<string>>();
		var row = new List<string>();
		var field = new StringBuilder();
		bool quoted = false;
		void EndField() { row.Add(field.ToString()); field.Clear(); }
		void EndRow() { EndField(); if (row.Count > 1 || row[0] != "") rows.Add(row); row = new List<string>(); }
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c == '\r') continue;
			if (quoted)
			{
				if (c != '"') field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
				else quoted = false;
			}
			else if (c == '"' && field.Length == 0) quoted = true;
			else if (c == ',') EndField();
			else if (c == '\n') EndRow();
			else field.Append(c);
		}
		EndRow();
		return rows;
	}
}

/// <summary>Shows the value of key (or of the label's own text when key is empty) on the UILabel of its object, from Start, on enable and whenever Localization.language is set.</summary>
public class UILocalize : MonoBehaviour
{
	internal static readonly List<UILocalize> list = new List<UILocalize>();
	public string key;
	bool mStarted;

	void OnEnable() { list.Add(this); if (mStarted) OnLocalize(); }
	void OnDisable() { list.Remove(this); }
	void Start() { mStarted = true; OnLocalize(); }

	internal void OnLocalize()
	{
		var label = GetComponent<UILabel>();
		if (label == null) return;
		if (string.IsNullOrEmpty(key)) key = label.text;
		label.text = Localization.Get(key);
	}
}
