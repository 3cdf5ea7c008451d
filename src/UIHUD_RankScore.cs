/*
 * Shows the next target the player is chasing during a run. In survival it shows a ranking entry's
 * rank, name and the points still needed to pass it. In stage mode it shows how far the score is
 * from the stage's best clear score. Init runs on every enable to pick the starting entry.
 * SetScore counts down from RewardManager's score and steps to higher entries; once the top is
 * passed, SetRankObj swaps in the first-place message and starts a one-second background blink
 * that Update plays in unscaled time.
 */
using UnityEngine;

public class UIHUD_RankScore : MonoBehaviour 
{
	public static UIHUD_RankScore Instance;

	public GameObject	m_Rank_Show;
	public GameObject	m_Stage_Show;

	public UILabel		m_Rank_One;
	public UILabel		m_RankNum;
	public UILabel		m_RankScore;
	public UILabel		m_RankPlayerName;
	public UILabel		m_StageScore;
	public UISprite		m_RankBG;
	
	/// <summary>
	/// Blink state: m_bRankBGUP runs the one-second countdown in m_fRankBGUPTime.
	/// </summary>
	private bool		m_bRankBGUP = false;
	private float		m_fRankBGUPTime = 1.0f;
	/// <summary>
	/// Ranking position used by SetScore; in stage mode 1 means first place is not yet shown and 0
	/// means it has been.
	/// </summary>
	private int 		m_iStartRank = 0;
	private int 		m_iStageRank = 1;
	private int 		m_iStageScore = 0;
	private string		m_Nickname = string.Empty;
	
	// Use this for initialization
	void Start() 
	{
		Instance = this;	
	}

	void OnEnable()
	{
		Init();
	}

	// Update is called once per frame
	void Update () 
	{
		if (m_bRankBGUP)
		{
			m_fRankBGUPTime -= Time.unscaledDeltaTime;
			float fAlpha = 0f;
			
			// Blink schedule: hidden from 1.0 to 0.8, shown to 0.5, hidden to 0.3, shown until 0,
			// where the blink stops.
			if (m_fRankBGUPTime >= 0.8f)		fAlpha = 0.0f;
			else if (m_fRankBGUPTime >= 0.5f && m_fRankBGUPTime < 0.8f)		fAlpha = 1.0f;
			else if (m_fRankBGUPTime >= 0.3f && m_fRankBGUPTime < 0.5f)		fAlpha = 0.0f;
			else if (m_fRankBGUPTime < 0.3f)	fAlpha = 1.0f;

			m_RankBG.color = new Color(255.0f, 255.0f, 255.0f, fAlpha);
			
			if (m_fRankBGUPTime <= 0.0f)
				m_bRankBGUP = false;
		}
	}

	public void Init()
	{
		m_Rank_Show.SetActive(GameMode.IsSuvival);
		m_Stage_Show.SetActive(!GameMode.IsSuvival);

		m_Rank_One.text = string.Empty;
		m_RankNum.text = string.Empty;
		m_RankScore.text = "0";
		m_RankPlayerName.text = string.Empty;

		m_StageScore.text = "0";

		m_RankBG.color = new Color(255.0f, 255.0f, 255.0f, 1.0f);

		if (GameMode.IsSuvival)
		{
			// Labels the first entry scoring 0, or the only entry if the list has one.
			foreach (PlayerInfo.UserSimpleInfo rankInfo in PlayerInfo.Instance.m_RankingList)
			{
				if (rankInfo.m_iScore == 0)
				{
					SetLable(rankInfo.m_iRank, rankInfo.m_iScore, rankInfo.m_NickName);
					break;
				}
				else if (PlayerInfo.Instance.m_RankingList.Count == 1)
				{
					SetLable(PlayerInfo.Instance.m_RankingList[0].m_iRank, 
					         PlayerInfo.Instance.m_RankingList[0].m_iScore, 
					         PlayerInfo.Instance.m_RankingList[0].m_NickName);
					break;
				}
			}
			// An empty rank label means no entry matched, so the second-to-last entry is used.
			if (m_RankNum.text == string.Empty)
			{
				SetLable(PlayerInfo.Instance.m_RankingList[PlayerInfo.Instance.m_RankingList.Count - 2].m_iRank, 
				         PlayerInfo.Instance.m_RankingList[PlayerInfo.Instance.m_RankingList.Count - 2].m_iScore, 
				         PlayerInfo.Instance.m_RankingList[PlayerInfo.Instance.m_RankingList.Count - 2].m_NickName);
			}
		}
		else 		//Stage
		{
			int iStageID = UIManager.Instance.m_iMapStart;
            System.Collections.Generic.List<int> clearStageInfo = new System.Collections.Generic.List<int>();
			clearStageInfo = PlayerInfo.Instance.GetClaerStageInfo(iStageID + 1);
			
			var iscore = 0;
			if (clearStageInfo.Count > 0)
			{
				// Element 1 of the clear info is taken as the stage's best score.
				iscore = clearStageInfo[1];
			}

			m_iStageScore = iscore;
			m_iStageRank = 1;
			m_Nickname = PlayerInfo.Instance.m_Nickname;
			m_iStartRank = 1;
			
			m_StageScore.text = iscore.ToString();
		}

		if (GameMode.IsSuvival)
		{
			// With score 0, the start rank becomes one past the rank of the first entry scoring 0
			// or less.
			SetStartRank(0);
		}
	}

	public void SetLable(int iRankNum, int iRankScore, string RankPlayerName)
	{
		m_RankNum.text = iRankNum.ToString();
		m_RankScore.text = iRankScore.ToString();
		m_RankPlayerName.text = RankPlayerName;
	}

	public void SetRankObj(bool bSet)
	{
		if (GameMode.IsSuvival)
		{
			m_Rank_One.text = Locale.Get("RankSuvivalFirst");
		}
		else
		{
			m_Rank_One.text = Locale.Get("RankStageFirst");
		}

		m_Rank_Show.SetActive(!bSet);
		m_Stage_Show.SetActive(!bSet);
		if (bSet)
		{
			m_bRankBGUP = true;
			m_fRankBGUPTime = 1.0f;
		}
	}

	/// <summary>
	/// Stops at the first entry in list order scoring at or below iScore and stores its rank plus
	/// one; it stays 0 if none qualifies.
	/// </summary>
	public void SetStartRank(int iScore)
	{
		m_iStartRank = 0;
		foreach (PlayerInfo.UserSimpleInfo rankInfo in PlayerInfo.Instance.m_RankingList)
		{
			if (rankInfo.m_iScore <= iScore)
			{
				m_iStartRank = rankInfo.m_iRank + 1;
				break;
			}
		}
	}

	public void SetScore()
	{
		int iScore = RewardManager.Instance.RewardScore;
		int iRankNum = 0;
		int iRankScore = 0;

		if (GameMode.IsSuvival)
		{
			if(m_Rank_Show.activeInHierarchy == true)
			{
				// Entries are read at index m_iStartRank minus 2, so a start rank of 6 reads index
				// 4.
				int margin = -2;
				iRankScore = int.Parse(m_RankScore.text);
				int.TryParse(m_RankNum.text, out iRankNum);

				if (m_iStartRank + margin >= 0)
				{
					// While that entry still outscores the player, the label shows the gap. Once
					// passed, index 0 shows first place; otherwise the start rank steps down until
					// an entry at or above the score is found, or the index drops below zero,
					// which shows first place.
					if (PlayerInfo.Instance.m_RankingList[m_iStartRank + margin].m_iScore >= iScore)
					{
						SetLable(PlayerInfo.Instance.m_RankingList[m_iStartRank + margin].m_iRank, 
						         PlayerInfo.Instance.m_RankingList[m_iStartRank + margin].m_iScore - iScore, 
						         PlayerInfo.Instance.m_RankingList[m_iStartRank + margin].m_NickName);
					}
					else
					{
						if (m_iStartRank + margin == 0)
						{
							SetRankObj(true);
						}
						else
						{
							bool bContinue = true;
							int iTempScore = 0;
							while (bContinue)
							{
								iTempScore = PlayerInfo.Instance.m_RankingList[m_iStartRank + margin].m_iScore - iScore;
								if (iTempScore < 0)
								{
									--m_iStartRank;
								}
								else
								{
									bContinue = false;
									SetLable(PlayerInfo.Instance.m_RankingList[m_iStartRank + margin].m_iRank,
									         iTempScore,
									         PlayerInfo.Instance.m_RankingList[m_iStartRank + margin].m_NickName);
									break;
								}

								if (m_iStartRank + margin < 0)
								{
									bContinue = false;
									SetRankObj(true);
									break;
								}
							}
						}
					}

					// A change in the displayed rank number triggers the blink.
					if (m_iStartRank + margin >= 0)
					{
						if (iRankNum != PlayerInfo.Instance.m_RankingList[m_iStartRank + margin].m_iRank)
						{
							m_bRankBGUP = true;
							m_fRankBGUPTime = 1.0f;
						}
					}
				}
			}
		}
		else 		//Stage
		{
			// Stage mode counts down best minus current; the first time the score exceeds the
			// best, first place is shown and the start rank drops to 0 so it is not repeated.
			iRankScore = int.Parse(m_StageScore.text);
			if (m_iStageScore >= iScore)
			{
				m_StageScore.text = (m_iStageScore - iScore).ToString();
			}
			else
			{
				if (m_iStartRank == 1)
				{
					SetRankObj(true);
					m_bRankBGUP = true;
					m_fRankBGUPTime = 1.0f;
					m_iStartRank = 0;
				}
			}
		}
	}
}
