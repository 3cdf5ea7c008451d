// Stands in for the game server: its copy of the data tables, read from the same Resources/Data CSVs into the
// game's own row types (a header names a public field; quoted cells may hold commas).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

public static partial class GameServer
{
	static Config s_Config;
	static StageInfo[] s_Stages;
	static GameInfo.LevelInfo[] s_Levels;
	static GameInfo.ItemInfo[] s_Items;
	static GameInfo.StancePriceInfo[] s_Prices;
	static GameInfo.GamblingInfo[] s_Gambling;
	static GameInfo.DailyMissionInfo[] s_Missions;
	static GameInfo.ShopInfo[] s_Shop;
	static GameInfo.AttendRewardInfo[] s_Attend;
	static GameInfo.EnchantPriceInfo[] s_Enchant;
	static GameInfo.AchievementInfo[] s_Achievements;

	static void LoadTables()
	{
		s_Config = Sheet<Config>(0)[0];
		s_Stages = Sheet<StageInfo>(3);
		s_Levels = Sheet<GameInfo.LevelInfo>(4);
		s_Items = Sheet<GameInfo.ItemInfo>(6);
		s_Prices = Sheet<GameInfo.StancePriceInfo>(7);
		s_Gambling = Sheet<GameInfo.GamblingInfo>(11);
		s_Missions = Sheet<GameInfo.DailyMissionInfo>(12);
		s_Shop = Sheet<GameInfo.ShopInfo>(16);
		s_Attend = Sheet<GameInfo.AttendRewardInfo>(19);
		s_Enchant = Sheet<GameInfo.EnchantPriceInfo>(20);
		s_Achievements = Sheet<GameInfo.AchievementInfo>(27);
		s_RankRewards = Sheet<GameInfo.RankRewardInfo>(17);
	}

	static T[] Sheet<T>(int id) where T : new()
	{
		var rows = Csv(File.ReadAllText(Path.Combine(DataDir, id + ".csv")));
		var fields = rows[0].Select(h => typeof(T).GetField(h, BindingFlags.Public | BindingFlags.Instance)).ToArray();
		var list = new List<T>();
		foreach (var row in rows.Skip(1))
		{
			object o = new T(); // boxed, so struct rows are filled too
			for (int i = 0; i < row.Count && i < fields.Length; i++)
				if (fields[i] != null && row[i] != "")
					fields[i].SetValue(o, fields[i].FieldType == typeof(bool)
						? row[i] == "1" || row[i].Equals("true", StringComparison.OrdinalIgnoreCase)
						: Convert.ChangeType(row[i], fields[i].FieldType, CultureInfo.InvariantCulture));
			list.Add((T)o);
		}
		return list.ToArray();
	}

	static List<List<string>> Csv(string text)
	{
		var rows = new List<List<string>>();
		var row = new List<string>();
		var cell = new StringBuilder();
		bool quoted = false;
		foreach (char c in text + "\n")
		{
			if (quoted && c == '"') quoted = false;
			else if (quoted) cell.Append(c);
			else if (c == '"') { if (cell.Length > 0) cell.Append('"'); quoted = true; } // "" inside quotes is a quote
			else if (c == ',') { row.Add(cell.ToString()); cell.Clear(); }
			else if (c == '\n')
			{
				row.Add(cell.ToString());
				cell.Clear();
				if (row.Count > 1 || row[0] != "") rows.Add(row);
				row = new List<string>();
			}
			else if (c != '\r') cell.Append(c);
		}
		return rows;
	}

	static GameInfo.ItemInfo Info(string index)
	{
		return s_Items.FirstOrDefault(i => i.index == index) ?? throw new Err(NoItem);
	}

	/// <summary>A column of an enchant-price row by name, e.g. "ArtifactA", "ArtifactARate", "ArtifactACash".</summary>
	static float Col(GameInfo.EnchantPriceInfo row, string name)
	{
		var f = typeof(GameInfo.EnchantPriceInfo).GetField(name);
		return f == null ? 0f : Convert.ToSingle(f.GetValue(row));
	}
}
