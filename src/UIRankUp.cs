/*
 * Fills a panel with the player's rank, nickname, score, current league name and the size of a
 * rank change, then activates it. Each label is optional and is skipped when it is not assigned.
 */
using UnityEngine;

public class UIRankUp : MonoBehaviour
{
	public UILabel m_LabelRank;
	public UILabel m_LabelName;
	public UILabel m_LabelScore;
	public UILabel m_LabelCurLeague;
	public UILabel m_LabelChangedRank;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public void Show(CustomNetwork.RankInfo myInfo ,int iChangedRank)
	{
		// Matches the player's stored league grade against the table's index field to get the row
		// whose name is localized for the league label.
		var e = System.Array.Find(GameInfo.m_RankInfoTable, (GameInfo.RankRewardInfo element) => element.index == PlayerInfo.Instance.m_LeagueGrade);

		if (m_LabelRank != null) m_LabelRank.text = myInfo.rank.ToString();
		if (m_LabelName != null) m_LabelName.text = myInfo.nickname;
		if (m_LabelScore != null) m_LabelScore.text = myInfo.score.ToString();
		if (m_LabelCurLeague != null) m_LabelCurLeague.text = Locale.Get(e.name);
		// Only the size of the change is shown, so a drop of three places (iChangedRank = -3)
		// displays as 3.
		if (m_LabelChangedRank != null) m_LabelChangedRank.text = Util.Abs(iChangedRank).ToString();

		gameObject.SetActive(true);
	}
}
