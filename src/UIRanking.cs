using UnityEngine;
using static HttpNetwork;
using System.Linq;

/// <summary>
/// Leaderboard screen that requests the ranking list each time it is enabled and updates the
/// player's rank, league and tutorial state from the reply.
/// </summary>
public class UIRanking : DListViewController
{
	public GameObject m_LoagingPanel;
	public UIUserInfoPanel m_MyRankInfo;
	public UILabel m_LabelLeague;
	public UILabel m_LabelTime;

	public UIRankResult m_RewardPreView;//다음리그 보상 미리보기
	public UIRankClass m_ClassUp;//클래스 등급상승 게임시작시 보여질 UI
	public UIRankClass m_ClassDown;//클래스 등급강등 게임시작시 보여질 UI
	public UIRankResult m_Reward;//리그 결과 보상
	public UIRankUp m_RankUp;//상위 라이벌로부터 추월
	public UIRankUp m_RankDown;//상위 라이벌들에게 추월 당함

	int m_iLastLeague = 0;//클래스 변경 체크를 위해서 이전 레벨 리그를 저장

	// Use this for initialization
	void Start()
	{
	}

	void OnEnable()
	{
		// The loading panel stays up until the reply arrives.
		m_LoagingPanel.SetActive(true);

		PlayerInfo.Instance.RankingList(
			(HttpNetwork.Packet p, bool success) =>
			{
				CustomNetwork.RANKLIST data = (CustomNetwork.RANKLIST)p;
				
				if (success == true)
				{
					int changedRank = 0;//이전 랭킹 기록
					int iTempRank = 1;
					// Ranks are reassigned from list order, starting at 1, so the server's order
					// decides the displayed rank.
					foreach (var rankInfo in data.ranking)
					{
						rankInfo.rank = iTempRank++;
					}
					
					SetRankingList(data.ranking);
					
					// Null when the player is not in the list, and then the player's panel, stored
					// rank and rank-change effect are all skipped.
					data.my = System.Array.Find(data.ranking, (CustomNetwork.RankInfo element) => element.userID == PlayerInfo.Instance.m_PlayerID);

					if (data.my != null)
					{
						data.my.level = PlayerInfo.Instance.m_Level;
						data.my.nickname = PlayerInfo.Instance.m_Nickname;
						data.my.character = new CustomNetwork.ServerItemInfo();
						data.my.character.itemID = ItemManager.m_Stances[PlayerInfo.Instance.m_EquipedStance].m_UserInfo.id;
						data.my.character.itemOriginalID = ItemManager.m_Stances[PlayerInfo.Instance.m_EquipedStance].m_UserInfo.itemIndex;
						data.my.character.level = ItemManager.m_Stances[PlayerInfo.Instance.m_EquipedStance].m_UserInfo.level;
						
						PlayerInfo.UserSimpleInfo user = new PlayerInfo.UserSimpleInfo(data.my);
						
						m_MyRankInfo.SetModel(user);
						
						// A stored rank of 0 means no earlier rank, so no change is computed.
						// Example: stored rank 5, new rank 3 gives changedRank 2, a rise.
						if (PlayerInfo.Instance.m_LeagueRank != 0)
							changedRank = PlayerInfo.Instance.m_LeagueRank - user.m_iRank;
						
						PlayerInfo.Instance.m_LeagueRank = user.m_iRank;
					}
					// OnClassChange compares m_iLastLeague against this value, so it must be
					// updated before the class-change UI runs.
					PlayerInfo.Instance.m_LeagueGrade = data.league.grade;

					AchieveManager.CheckAchievements(AchieveManager.eType.League,false);
					
					//현재 리그의 정보를 표시
					var curLeagueInfo = System.Array.Find(GameInfo.m_RankInfoTable, (GameInfo.RankRewardInfo element) => element.index == data.league.grade);
					m_LabelLeague.text = Locale.Get(curLeagueInfo.name) + " " + Locale.Get("~League");
					
					//리그가 종료되고 남은 시간
					m_LabelTime.text = Util.ToRemainTimeString(data.nextLeagueTime) + " " + Locale.Get("~Remain");
					
					//현재리그의 다음보상 보여줌
					m_RewardPreView.ShowResult(data.league.grade, PlayerInfo.Instance.m_LeagueRank,false);
					
					// The previous league's result takes priority; the rank-change effect is shown
					// only when there is no previous-league result.
					m_LoagingPanel.SetActive(false);
					
					//이전 리그가 없으면 현재 리그에 존재Or튜토리얼이 안끝났을경우
					//리그변화에 대한 UI를 보여준다.
					if (data.lastLeague != null)
					{
						m_iLastLeague = data.lastLeague.grade;
						m_Reward.ShowResult(data.lastLeague.grade, data.lastLeague.rank, true);
					}
					else
					{
						ShowRankChange(data.my, changedRank);
					}
					
					// Marks the survival tutorial done when the player already has a score or a
					// previous league, or when the current league index is below the table length
					// and the flag is still unset.
					if ((data.my != null && !(data.my.score == 0 && data.lastLeague == null)) ||
					    (curLeagueInfo.index < GameInfo.m_RankInfoTable.Length && !PlayerInfo.Instance.m_Tutorial_Suvival))
					{
						PlayerInfo.Instance.m_Tutorial_Suvival = true;
						PlayerInfo.SyncPlayerInfo(false);
					}
					
					//아직 서바이벌 튜토리얼 처음이도 리그가 진행 되지 않음
					if (!PlayerInfo.Instance.m_Tutorial_Suvival &&
					    PlayerInfo.Instance.m_TutorialState != (int)TutorialUICustom.eTutorialStep.SuvivalEnd &&
					    PlayerInfo.Instance.m_Stamina > 0 &&
					    UIManager.Instance.m_StoreType == UIManager.eStoreType.Survival &&
					    data.lastLeague == null)
					{
						TutorialUICustom.Instance.SuvivalNextStep();
					}
				}
				else
				{
					m_LoagingPanel.SetActive(false);
				}
			}
		);
	}
	
	//서버로부터 받은 정보로 랭킹을 갱신
	void SetRankingList(CustomNetwork.RankInfo[] rankInfos)
	{
		// A null array leaves both the cached list and the view unchanged; otherwise the cache is
		// rebuilt from scratch.
		if (rankInfos != null)
		{
			PlayerInfo.Instance.m_RankingList.Clear();//Clear
			
			foreach (var rankInfo in rankInfos)
			{
				PlayerInfo.UserSimpleInfo info = new PlayerInfo.UserSimpleInfo(rankInfo);
				PlayerInfo.Instance.m_RankingList.Add(info);
			}
			
			SetArrayModel(PlayerInfo.Instance.m_RankingList.ToArray());
		}
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	//클래스 변경 체크
	public void OnClassChange()
	{
		// A previous grade lower than the current one counts as a demotion, so a higher grade
		// number means a lower class.
		if(m_iLastLeague < PlayerInfo.Instance.m_LeagueGrade)
			m_ClassDown.Show(m_iLastLeague,true);
		else
			m_ClassUp.Show(m_iLastLeague,false);
	}

	//랭킹상승. 저하 효과
	public void ShowRankChange(CustomNetwork.RankInfo myInfo, int iChangedRank)
	{
		// A change of zero, or a missing own entry, shows nothing.
		if (myInfo == null || iChangedRank == 0)
			return;

		if(iChangedRank > 0)
			m_RankUp.Show(myInfo,iChangedRank);
		else
			m_RankDown.Show(myInfo,iChangedRank);
	}
	
	//이벤트에 의한 보상 수령
	public void OnReward()
	{
		
	}
}
