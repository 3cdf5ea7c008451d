using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Daily missions of the mission table. Progress is counted here, in the game (weapon pick-ups,
/// score) and out of it (buying, enchanting), and kept per player and day in PlayerPrefs; a claimed
/// mission leaves the list until the next day.
/// </summary>
public class MissionManager
{
	public static readonly MissionManager Instance = new MissionManager();

	public enum eMissionType2
	{
		Weapon_Equip,
		Score,
		Buy,
		Enchant,
	}

	public class Mission
	{
		public GameInfo.DailyMissionInfo m_Info;
		public int m_missionID;
		public float m_Count;
		public bool m_bSuccess;
	}

	List<Mission> m_List = new List<Mission>();
	string m_Day;

	/// <summary>
	/// Today's missions of the logged-in player, rebuilt when the day or the player changes.
	/// </summary>
	public List<Mission> m_MissionList
	{
		get
		{
			string day = PlayerInfo.Instance.m_PlayerID + "_" + DateTime.Today.ToString("yyyyMMdd");
			if (day != m_Day && GameInfo.m_DailyMissionTable != null)
			{
				m_Day = day;
				m_List.Clear();
				foreach (GameInfo.DailyMissionInfo info in GameInfo.m_DailyMissionTable.Values)
				{
					Mission mission = new Mission();
					mission.m_Info = info;
					mission.m_missionID = info.index;
					mission.m_Count = PlayerPrefs.GetFloat(Key(mission));
					mission.m_bSuccess = mission.m_Count >= info.targetValue;
					// A claimed mission is stored with the count -1.
					if (mission.m_Count >= 0) m_List.Add(mission);
				}
			}
			return m_List;
		}
	}

	string Key(Mission mission)
	{
		return "Mission_" + m_Day + "_" + mission.m_missionID;
	}

	/// <summary>
	/// obj is the picked Weapon for Weapon_Equip; Score reads the game's score.
	/// </summary>
	public void CheckInGameMission(eMissionType2 type, object obj)
	{
		string mode = GameMode.IsSuvival ? "Survivor" : "Stage";
		if (type == eMissionType2.Score)
			AddCount(mode, type, null, RewardManager.Instance.RewardScore, true);
		else
			AddCount(mode, type, ((Weapon)obj).WeaponType.ToString(), 1, false);
	}

	public void CheckOutGameMission(eMissionType2 type, GameInfo.ItemInfo info)
	{
		AddCount(null, type, info.itemType, 1, false);
	}

	/// <summary>
	/// Counts for the open missions of that type (and, if given, that missionType1) whose target is
	/// empty or equal to target; bBest keeps the best value instead of adding.
	/// </summary>
	void AddCount(string type1, eMissionType2 type2, string target, float value, bool bBest)
	{
		foreach (Mission mission in m_MissionList)
		{
			GameInfo.DailyMissionInfo info = mission.m_Info;
			if (mission.m_bSuccess || info.missionType2 != type2.ToString() || (type1 != null && info.missionType1 != type1)) continue;
			if (!string.IsNullOrEmpty(info.target) && info.target != target) continue;
			mission.m_Count = bBest ? Mathf.Max(mission.m_Count, value) : mission.m_Count + value;
			mission.m_bSuccess = mission.m_Count >= info.targetValue;
			PlayerPrefs.SetFloat(Key(mission), mission.m_Count);
			if (mission.m_bSuccess && UI_Mission_Notice.Instance != null)
			{
				UI_Mission_Notice.Instance.Show_MissionNotice(UIAtlasManager.Instance.GetMissionIcon(info.missionType1), info.localizedDesc);
			}
		}
	}

	/// <summary>
	/// The mission's reward was claimed.
	/// </summary>
	public void RemoveMission(Mission mission)
	{
		PlayerPrefs.SetFloat(Key(mission), -1);
		m_List.Remove(mission);
	}
}
