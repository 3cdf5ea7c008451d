/*
 * Lets the player pick one of three closed boxes and then reveals all three. The stage-reward
 * gambling list is passed, with the packet's box reward type and amount, to GetGamblingNum. Entry
 * 0 of the returned list goes to the chosen box, the only one flagged as the result, and entries 1
 * and 2 fill the other two.
 */
using UnityEngine;
using System.Collections.Generic;
using static CustomNetwork;

public class UIPanel_RewardBox : MonoBehaviour {

	public UIPanel_RewardBoxResult m_Item1;
	public UIPanel_RewardBoxResult m_Item2;
	public UIPanel_RewardBoxResult m_Item3;

	public GameObject m_SelectText;
	public GameObject m_TouchText;
	
	private int iSelectNum;

	void Start () {
	}

	void Update () {
	
	}

	void OnEnable () {
		m_SelectText.SetActive (true);
		m_TouchText.SetActive (false);
		m_Item1.Init();
		m_Item2.Init();
		m_Item3.Init();
	}


	public void OpenPreasentDraw1 () {
		iSelectNum = 1;

		OpenPreasent ();
    }

	public void OpenPreasentDraw2 () {
		iSelectNum = 2;

		OpenPreasent ();
	}

	public void OpenPreasentDraw3 () {
		iSelectNum = 3;

		OpenPreasent ();
	}

	public void OpenPreasent () {
		List<GameInfo.GamblingInfo> m_List = GameInfo.m_GamblingTable["Reward_Stage"];
		// The returned list needs at least three entries, because indices 0 to 2 are read.
		List<GameInfo.GamblingInfo> m_List2 = UIAtlasManager.Instance.GetGamblingNum (m_List, UIPanel_ResultControl.Instance.m_GameResultPacket.reward.type, UIPanel_ResultControl.Instance.m_GameResultPacket.reward.amount);

		
		// Example: picking box 2 gives item 1 entry 1, item 2 entry 0 and item 3 entry 2, so the
		// chosen slot holds entry 0 in every case.
		switch (iSelectNum) {
		case 1:
			m_Item1.bResult = true;
			m_Item2.bResult = false;
			m_Item3.bResult = false;
			m_Item1.m_Item = m_List2 [0];
			m_Item2.m_Item = m_List2 [1];
			m_Item3.m_Item = m_List2 [2];
			break;
		case 2:
			m_Item1.bResult = false;
			m_Item2.bResult = true;
			m_Item3.bResult = false;
			m_Item1.m_Item = m_List2 [1];
			m_Item2.m_Item = m_List2 [0];
			m_Item3.m_Item = m_List2 [2];
			break;
		case 3:
			m_Item1.bResult = false;
			m_Item2.bResult = false;
			m_Item3.bResult = true;
			m_Item1.m_Item = m_List2 [1];
			m_Item2.m_Item = m_List2 [2];
			m_Item3.m_Item = m_List2 [0];
			break;
		}

		m_Item1.Open();
		m_Item2.Open();
		m_Item3.Open();

		m_SelectText.SetActive (false);
		m_TouchText.SetActive (true);
    }
}
