using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Achievements of the achievement table: progress per type, reported to the sign-in service
/// (Social) as a percentage of each step. Counted progress is kept per player in PlayerPrefs; stance
/// mastery and league progress are read from the player's state. The bool arguments choose the
/// current game's tally (true) or the player's total (false).
/// </summary>
public static class AchieveManager
{
	public enum eType
	{
		FriendPoint,
		MantisMaster,
		DrunkenMaster,
		CraneMaster,
		EagleMaster,
		TigerMaster,
		League,
		Mission,
		Lottery,
		Enchant,
		PickWeapon,
	}

	static int[] s_GameCounts = new int[Enum.GetValues(typeof(eType)).Length];
	static HashSet<eType> s_Unreported = new HashSet<eType>();

	static string Key(eType type)
	{
		return "Achieve_" + PlayerInfo.Instance.m_PlayerID + "_" + type;
	}

	public static void AddAchievementStep(eType type, int step, bool bInGame = false)
	{
		if (bInGame) s_GameCounts[(int)type] += step;
		PlayerPrefs.SetInt(Key(type), PlayerPrefs.GetInt(Key(type)) + step);
		s_Unreported.Add(type);
	}

	public static void AddPickWeaponCount(int count)
	{
		AddAchievementStep(eType.PickWeapon, count, true);
	}

	public static void GameAchieveCountClear()
	{
		Array.Clear(s_GameCounts, 0, s_GameCounts.Length);
	}

	/// <summary>
	/// Progress of the achievement's type, to compare with its step.
	/// </summary>
	public static float CheckAchievement(GameInfo.AchievementInfo info, bool bInGame)
	{
		eType type;
		if (!Enum.TryParse(info.type, out type)) return 0;
		return GetCount(type, bInGame);
	}

	/// <summary>
	/// Marks the type's achievements for the next progress report.
	/// </summary>
	public static void CheckAchievements(eType type, bool bInGame)
	{
		s_Unreported.Add(type);
	}

	static float GetCount(eType type, bool bInGame)
	{
		switch (type)
		{
		case eType.MantisMaster:
		case eType.DrunkenMaster:
		case eType.CraneMaster:
		case eType.EagleMaster:
		case eType.TigerMaster:
			// Enchant level of the stance of that style ("MantisMaster" → "Mantis"); 0 if not owned.
			string style = type.ToString().Replace("Master", "");
			foreach (Item stance in ItemManager.m_Stances.Values)
			{
				if (stance.m_Info.classType == style) return stance.m_UserInfo.level;
			}
			return 0;
		case eType.League:
			// Grade 1 is the top league and the table's last grade the lowest: count the classes climbed.
			int grade = PlayerInfo.Instance.m_LeagueGrade;
			return grade > 0 ? Mathf.Max(0, GameInfo.m_RankInfoTable.Length - grade) : 0;
		}
		return bInGame ? s_GameCounts[(int)type] : PlayerPrefs.GetInt(Key(type));
	}

	/// <summary>
	/// Called every frame: reports the progress that changed since the last report, when signed in.
	/// </summary>
	public static void SendAchieveProgress()
	{
		if (s_Unreported.Count == 0 || GameInfo.m_AchievementTable == null || !Social.localUser.authenticated) return;
		foreach (GameInfo.AchievementInfo info in GameInfo.m_AchievementTable)
		{
			eType type;
			if (!Enum.TryParse(info.type, out type) || !s_Unreported.Contains(type)) continue;
			double percent = Math.Min(100.0, GetCount(type, false) * 100.0 / info.step);
			Social.ReportProgress(info.id, percent, null);
		}
		s_Unreported.Clear();
	}

	/// <summary>
	/// Log-out: forget what belongs to the session; the next player's totals are under its own id.
	/// </summary>
	public static void Reset()
	{
		GameAchieveCountClear();
		s_Unreported.Clear();
	}
}
