using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

/// <summary>
/// One data sheet as CSV: downloaded from the Google spreadsheet (key, sheet id), or, when
/// useResources is set, read from the bundled TextAsset Resources/Data/&lt;id&gt;. GetInstance maps
/// the header row onto public instance fields of the same name.
/// </summary>
public class WWWData
{
	public delegate void Callback(WWWData data);

	public static bool useResources = false;
	const string DefaultSheetKey = "YOUR_SHEET_KEY";

	public WWW www;
	byte[] m_Bytes;
	public byte[] Bytes { get { return www != null ? www.bytes : m_Bytes; } }

	/// <summary>A sheet already at hand (the bundled copy, or a sheet file read from disk).</summary>
	public WWWData(byte[] bytes = null)
	{
		m_Bytes = bytes;
	}

	public static void RequestReadFromGoogleDrive(int sheetId, Callback cb)
	{
		RequestReadFromGoogleDrive(DefaultSheetKey, sheetId, cb);
	}

	/// <summary>The bundled copy answers at once; a download answers on a later frame (never on an error).</summary>
	public static void RequestReadFromGoogleDrive(string key, int sheetId, Callback cb)
	{
		if (useResources)
		{
			cb(new WWWData(((TextAsset)Resources.Load("Data/" + sheetId, typeof(TextAsset))).bytes));
			return;
		}
		WWWData data = new WWWData();
		data.www = new WWW(string.Format("https://docs.google.com/spreadsheets/d/{0}/export?format=csv&gid={1}", key, sheetId));
		if (s_Poller == null)
		{
			s_Pending.Clear();
			GameObject go = new GameObject("WWWData");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_Poller = go.AddComponent<Poller>();
		}
		s_Pending.Add(new KeyValuePair<WWWData, Callback>(data, cb));
	}

	static Poller s_Poller;
	static readonly List<KeyValuePair<WWWData, Callback>> s_Pending = new List<KeyValuePair<WWWData, Callback>>();

	class Poller : MonoBehaviour
	{
		void Update()
		{
			foreach (var r in s_Pending.ToArray())
			{
				if (!r.Key.www.isDone) continue;
				s_Pending.Remove(r);
				if (r.Key.www.error != null) Debug.LogError("Sheet download failed: " + r.Key.www.url + " " + r.Key.www.error);
				else r.Value(r.Key);
			}
		}
	}

	/// <summary>
	/// T[]: one element a data row (structs boxed); a class T: the first row. Cells are parsed
	/// invariantly; columns without a field are skipped, missing columns and blank cells keep the
	/// field's default, blank rows are dropped.
	/// </summary>
	public T GetInstance<T>()
	{
		List<string[]> rows = ParseCsv(Encoding.UTF8.GetString(Bytes).TrimStart('\uFEFF'));
		Type type = typeof(T);
		Type elem = type.IsArray ? type.GetElementType() : type;
		FieldInfo[] fields = new FieldInfo[rows.Count > 0 ? rows[0].Length : 0];
		for (int c = 0; c < fields.Length; c++)
			fields[c] = elem.GetField(rows[0][c].Trim(), BindingFlags.Public | BindingFlags.Instance);

		List<object> items = new List<object>();
		for (int r = 1; r < rows.Count; r++)
		{
			if (Array.TrueForAll(rows[r], s => s.Trim().Length == 0)) continue;
			object item = Activator.CreateInstance(elem);
			for (int c = 0; c < fields.Length && c < rows[r].Length; c++)
				if (fields[c] != null && rows[r][c].Trim().Length > 0)
					fields[c].SetValue(item, Parse(rows[r][c], fields[c].FieldType));
			items.Add(item);
		}

		if (!type.IsArray) return items.Count > 0 ? (T)items[0] : default(T);
		Array array = Array.CreateInstance(elem, items.Count);
		for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
		return (T)(object)array;
	}

	static object Parse(string cell, Type type)
	{
		if (type == typeof(string)) return cell;
		cell = cell.Trim();
		if (type == typeof(bool)) return cell == "1" || cell.Equals("true", StringComparison.OrdinalIgnoreCase);
		return Convert.ChangeType(cell, type, CultureInfo.InvariantCulture);
	}

	// RFC 4180: quoted cells may hold commas, line breaks and doubled quotes.
	static List<string[]> ParseCsv(string text)
	{
		List<string[]> rows = new List<string[]>();
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char ch = text[i];
			if (quoted)
			{
				if (ch != '"') cell.Append(ch);
				else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
				else quoted = false;
			}
			else if (ch == '"') quoted = true;
			else if (ch == ',') { row.Add(cell.ToString()); cell.Length = 0; }
			else if (ch == '\r' || ch == '\n')
			{
				if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				row.Add(cell.ToString()); cell.Length = 0;
				rows.Add(row.ToArray()); row.Clear();
			}
			else cell.Append(ch);
		}
		if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); rows.Add(row.ToArray()); }
		return rows;
	}
}
