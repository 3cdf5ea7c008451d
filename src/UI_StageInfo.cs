/*
 * Fills the stage detail panel each time it is enabled, for the stage UIManager holds as the
 * starting map index. It combines the player's clear record for that stage with the stage config
 * to set the minimap, clear-level markers, score, success count, name, mission and the three grade
 * rewards with their required clear counts. Nothing is updated while UIWorldMap.Instance is null.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_StageInfo : MonoBehaviour
{


	// 스테이지 맵 이미지
	public UISprite m_MiniMap;
	
	public GameObject[] m_ClearLevel;

	public UIStartSlotInfo m_StartSlot1;
	public UIStartSlotInfo m_StartSlot2;
	public UIStartSlotInfo m_StartSlot3;

	public UILabel m_StageName;
	public UILabel m_StageMission;
	public UILabel m_StageScore;
	public UILabel m_StageSuccess;

	public UILabel m_Level1Limit;
	public UILabel m_Level2Limit;
	public UILabel m_Level3Limit;

	// Use this for initialization
	void Start()
	{
	}
	
	void OnEnable()
	{
		Init();
	}

	// Init List
	void Init()
	{
		if (UIWorldMap.Instance != null)
		{
			// Markers are hidden before being re-shown up to clearCount, so a previously shown
			// stage's markers don't linger.
			for (int i = 0; i < m_ClearLevel.Length; i++)
			{
				m_ClearLevel[i].SetActive(false);
			}
			
			// For example, a background map number of 0 gives the "_01" sprite.
			string spriteName = "03_Scenario_Stage_Bg_0" + (UIManager.Instance.m_iBGMapNum + 1);
			m_MiniMap.spriteName = spriteName;
			
			int iMapIndex = UIManager.Instance.m_iMapStart;
			
			//클리어정보
			List<int> listClaer = new System.Collections.Generic.List<int>();
			// The record lookup takes a 1-based stage number while the config is 0-based. A
			// non-empty list is read as clear count, score and success count. An empty list leaves
			// all three at 0.
			listClaer = PlayerInfo.Instance.GetClaerStageInfo(iMapIndex + 1);
			int clearCount = 0;
			int clearScore = 0;
			int trySuccessCount = 0;
			if (listClaer.Count > 0)
			{
				clearCount = listClaer[0];
				clearScore = listClaer[1];
				trySuccessCount = listClaer[2];
			}

			if (clearCount > 0)
			{
				// clearCount must not exceed the number of markers in m_ClearLevel.
				for (int i = 0; i < clearCount; i++)
				{
					m_ClearLevel[i].SetActive(true);
				}
			}

			// Formats with group separators and no decimals, for example 12345 becomes "12,345"
			// under a comma-grouping culture.
			m_StageScore.text = string.Format("{0:n0}", clearScore);
			m_StageSuccess.text = Locale.Get("TrySuccessCount" , trySuccessCount);
			// The localized mode name is followed by the 1-based stage number, for example index 4
			// gives "(5)".
			m_StageName.text = Locale.Get(Config.m_Stages[iMapIndex].gameMode) + "(" + (iMapIndex + 1) + ")";
			m_StageMission.text = Locale.Get(Config.m_Stages[iMapIndex].desc, Config.m_Stages[iMapIndex].GetStreamEnemy());
			
			
			
			m_Level1Limit.text = Locale.Get("TryClearCount" , Config.m_Stages[iMapIndex].gradeReward1Count);
			m_Level2Limit.text = Locale.Get("TryClearCount" , Config.m_Stages[iMapIndex].gradeReward2Count);
			m_Level3Limit.text = Locale.Get("TryClearCount" , Config.m_Stages[iMapIndex].gradeReward3Count);
			
			m_StartSlot1.Set(Config.m_Stages[iMapIndex].gradeRewardType1,
			                 Config.m_Stages[iMapIndex].gradeRewardValue1);
			m_StartSlot2.Set(Config.m_Stages[iMapIndex].gradeRewardType2,
			                 Config.m_Stages[iMapIndex].gradeRewardValue2);
			m_StartSlot3.Set(Config.m_Stages[iMapIndex].gradeRewardType3,
			                 Config.m_Stages[iMapIndex].gradeRewardValue3);
		}
	}
	
	public void Exit()
	{
	}
}
