// Stand-in for the Unity engine: Resources (text assets from the repository's Resources/ folder, blank placeholders otherwise), TextAsset, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public sealed class Resources
	{
		internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static string s_Dir;

		/// <summary>RESOURCES_DIR, else the Resources/ folder beside the first Game.slnx found walking up from the current directory or the program's.</summary>
		public static string Folder
		{
			get
			{
				if (Environment.GetEnvironmentVariable("RESOURCES_DIR") is string env && env != "") return env;
				if (s_Dir != null) return s_Dir;
				foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (File.Exists(Path.Combine(d.FullName, "Game.slnx"))) return s_Dir = Path.Combine(d.FullName, "Resources");
				return s_Dir = "Resources";
			}
		}

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		/// <summary>A TextAsset from Resources/&lt;path&gt;.csv|.txt|.bytes; any other type is a blank placeholder named after the path (GameObjects are prefab-like: see Host.Prefab).</summary>
		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path, name = Path.GetFileName(path);
			if (s_Cache.TryGetValue(key, out var cached)) return cached;
			// Unity's Load gives null whenever no asset exists at the path; here only a TextAsset
			// request with no file, or an abstract type, ends as null, and that null is cached
			// like any result.
			Object o = null;
			string file = new[] { ".csv", ".txt", ".bytes" }.Select(e => Path.Combine(Folder, path + e)).FirstOrDefault(File.Exists);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset { name = name, bytes = File.ReadAllBytes(file) };
			else if (type == typeof(Object) || type == typeof(GameObject)) o = Host.Prefab(name);
			else if (typeof(Component).IsAssignableFrom(type)) o = Host.Prefab(name, type).GetComponent(type);
			else if (type != typeof(TextAsset) && !type.IsAbstract) { o = (Object)Activator.CreateInstance(type, true); o.name = name; }
			return s_Cache[key] = o;
		}
		/// <summary>
		/// Unlike Unity, nothing is unloaded: s_Cache keeps every loaded object, and the operation
		/// is already done when it is returned.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; } = new byte[0];
		public string text => new StreamReader(new MemoryStream(bytes)).ReadToEnd();
	}

	/// <summary>Kept in memory; written to Host.PrefsPath (when set) on every change, read from it on first use.</summary>
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> s_Prefs;

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (s_Prefs != null) return s_Prefs;
				s_Prefs = new Dictionary<string, object>();
				if (Host.PrefsPath != null && File.Exists(Host.PrefsPath))
					foreach (var line in File.ReadAllLines(Host.PrefsPath))
					{
						var p = line.Split('\t');
						if (p.Length != 3) continue;
						string k = Unescape(p[1]), v = Unescape(p[2]);
						s_Prefs[k] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : v;
					}
				return s_Prefs;
			}
		}
		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s) => System.Text.RegularExpressions.Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value switch { "t" => "\t", "n" => "\n", "r" => "\r", var c => c });

		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
		/// <summary>
		/// Each Set rewrites the whole file at once, where Unity keeps changes in memory until Save
		/// is called or the application quits.
		/// </summary>
		static void Set(string key, object value) { Prefs[key] = value; Save(); }

		public static void Save()
		{
			if (Host.PrefsPath == null) return;
			File.WriteAllLines(Host.PrefsPath, Prefs.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t"
				+ Escape(kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString())));
		}
		internal static void Clear() => s_Prefs = null;
	}
}
