/*
 * Shows the player's previous and current league: both are found by index in the rank table, the
 * current one by PlayerInfo.m_LeagueGrade, and their localized names are written before the panel
 * is activated.
 */
using System;
using UnityEngine;

public class UIRankClass : MonoBehaviour {

    public UILabel m_LabelLastLeague;
    public UILabel m_LabelCurLeague;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void Show(int iLastLeague, bool bIsDown) {
        // Array.Find returns null when nothing matches, so both indices must exist in the table
        // before their names are read.
        GameInfo.RankRewardInfo lastInfo = Array.Find<GameInfo.RankRewardInfo>(GameInfo.m_RankInfoTable, element => element.index == iLastLeague);
        GameInfo.RankRewardInfo curInfo = Array.Find<GameInfo.RankRewardInfo>(GameInfo.m_RankInfoTable, element => element.index == PlayerInfo.Instance.m_LeagueGrade);

        m_LabelLastLeague.text = Locale.Get(lastInfo.name);
        m_LabelCurLeague.text = Locale.Get(curInfo.name);

        gameObject.SetActive(true);
    }   
}
