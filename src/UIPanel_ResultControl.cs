/*
 * Holds the game result packet and steers the result flow through three sub-panels. On enable
 * everything under it is hidden, then the treasure selection opens after a win or in survival, and
 * m_FailStage opens otherwise. Closing the treasure step opens the grade reward panel when the
 * packet has any grade rewards, else m_FailStage; closing the grade reward panel also leads to
 * m_FailStage.
 */
using UnityEngine;
using System.Collections;

public class UIPanel_ResultControl : MonoBehaviour {
	public static UIPanel_ResultControl Instance;

	/// <summary>
	/// Read through Instance by the result, reward box and grade reward panels.
	/// </summary>
	public CustomNetwork.GAMERESULT m_GameResultPacket;

	public GameObject m_Selecttreasure;
	public GameObject m_FailStage;
	public GameObject m_ClearLevelReward;

	public ArrayList m_AddMoneySkillList;
	public ArrayList m_AddExpSkillList;

	void Start () {
		Instance = this;
	}

	void Update () {
	
	}

	void OnEnable () {
		Util.SetAllVisible(gameObject.transform, false);
		if(!GameMode.IsSuvival) {
			if(GameManager.Instance.GameWin) {
				m_Selecttreasure.SetActive (true);
			}else{
				m_FailStage.SetActive (true);
			}
		}else{
			m_Selecttreasure.SetActive (true);
		}
		Init ();
	}

	public void Init () {
	}

	public void RewardBoxResultOK () {
		m_Selecttreasure.SetActive (false);
		if(m_GameResultPacket != null && m_GameResultPacket.gradeReward.Length > 0){
			m_ClearLevelReward.SetActive (true);
		}else{
			m_FailStage.SetActive (true);
		}
	}

	public void LevelRewardResultOK () {
		m_ClearLevelReward.SetActive (false);
		m_FailStage.SetActive (true);
	}

    
}
