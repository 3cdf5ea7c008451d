// Stands in for the game server: its copy of the data tables, read from the same Resources/Data CSVs into the
// game's own row types with the game's own mapping (WWWData.GetInstance).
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

	// The game's own sheet mapping (WWWData.GetInstance) over the bundled file.
	static T[] Sheet<T>(int id)
	{
		return new WWWData(File.ReadAllBytes(Path.Combine(DataDir, id + ".csv"))).GetInstance<T[]>();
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
