/*
 * Accumulates one round's score, money and experience. Each total is stored as a string from
 * PlayerInfo.SerializeWithPlayCode, and the Reward properties read it back through
 * DeserializeWithPlayCode, giving 0 when the string is empty. Every add follows the same steps:
 * read the total, add to it, re-serialize. AddOriginScore records the base score, bonus calls
 * scale by TotalBonusFactor, Execute applies the stat money and experience factors, and Clear
 * resets everything for the next round.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardManager : MonoBehaviour
{
	public static RewardManager Instance;

	/// <summary>
	/// Holds the last base score from AddOriginScore, which is what AddBonusFactor multiplies.
	/// </summary>
	int m_iCurScore = 0;
	int m_iBonusScore = 0;
	public int iClearLevel = 0;
	bool m_bPerfect = true;
	bool m_bNoHit = true;

	string m_iTotScore = string.Empty;
	public int RewardScore
	{
		get{return string.IsNullOrEmpty(m_iTotScore) ? 0 : int.Parse(PlayerInfo.Instance.DeserializeWithPlayCode(m_iTotScore));}
	}

	string m_iRewardMoney = string.Empty;
	public int RewardMoney
	{
		get{return string.IsNullOrEmpty(m_iRewardMoney) ? 0 : int.Parse(PlayerInfo.Instance.DeserializeWithPlayCode(m_iRewardMoney));}
	}

	string m_iRewardExp = string.Empty;
	public int RewardExp
	{
		get{return string.IsNullOrEmpty(m_iRewardExp) ? 0 : int.Parse(PlayerInfo.Instance.DeserializeWithPlayCode(m_iRewardExp));}
	}

	public class RewardInfo
	{
		public string type;
		public string value;
		public RewardInfo(string t, string v)
		{
			type = t;
			value = v;
		}
	}
	
	List<RewardInfo> m_RewardItemList = new List<RewardInfo>();
	
	public float TotalBonusFactor
	{
		// Multiplies the player point factor by one plus the level bonus percentage, so 1.2 with a
		// rate of 25 gives 1.2 × 1.25 = 1.5.
		get { return PlayerInfo.Instance.m_Stat.m_fPointFactor * (1f + (GameInfo.CurrentLevelInfo.scoreBonusRate / 100f)); }
	}

	public bool Perfect {
		get {
			return m_bPerfect;
		}
		set {
			m_bPerfect = value;
		}
	}

	public bool NoHit {
		get {
			return m_bNoHit;
		}
		set {
			m_bNoHit = value;
		}
	}

	public bool IsAllPerfect
	{
		get{return Perfect && NoHit;}
	}

	void Start () 
	{
		Instance = this;
	}

	void Update () {
	
	}

	public void AddBonusFactor(float fFactor)
	{
		// The bonus is a fraction of the last base score, so a score of 2000 with a factor of 0.1
		// gives 200 before scaling, or 300 at a bonus factor of 1.5.
		AddBonusScore(m_iCurScore * fFactor);
	}
	
	public void AddBonusScore(float fPoints)
	{
		// The cast truncates toward zero after scaling, so 10.7 points become 10.
		int iPoints = (int)(fPoints * TotalBonusFactor);
		// 보너스 포인트.
		int totalScore = RewardScore;
		totalScore += iPoints;
		
		m_iBonusScore += iPoints;
		m_iTotScore = PlayerInfo.Instance.SerializeWithPlayCode(totalScore.ToString());
		UIEffect.Instance.SetAddScoreText(iPoints);
	}
	
	public void AddOriginScore(float points)
	{
		// Overwrites the base score and zeroes the bonus tally, so each call starts a fresh bonus
		// count.
		m_iCurScore = (int)points;
		m_iBonusScore = 0;
		int totalScore = RewardScore;
		totalScore += m_iCurScore;
		// Keeps the stored total between 0 and 1,000,000,000.
		totalScore = Mathf.Clamp(totalScore, 0, 1000000000);

		m_iTotScore = PlayerInfo.Instance.SerializeWithPlayCode(totalScore.ToString());
		AddScore();
		UIEffect.Instance.SetScoreText(m_iCurScore);
	}

	public void AddScore()
	{

	}

	public void AddRewardMoney(int iMoney)
	{
		int total = RewardMoney;
		total += iMoney;
		m_iRewardMoney = PlayerInfo.Instance.SerializeWithPlayCode(total.ToString());
	}
	
	public void AddRewardExp(int iExp)
	{
		int total = RewardExp;
		total += iExp;
		m_iRewardExp = PlayerInfo.Instance.SerializeWithPlayCode(total.ToString());
	}

	public int GetStageReward
	{
		set
		{
			iClearLevel = value;
		}
		get
		{
			return iClearLevel;
		}
	}

	/// <summary>
	/// Scales the current money and experience totals by the stat factors and stores them again, so
	/// each call applies the factors once more.
	/// </summary>
	public void Execute()
	{
		int iTotalMoney = (int)(RewardMoney * PlayerInfo.Instance.m_Stat.m_fMoneyFactor);
		m_iRewardMoney = PlayerInfo.Instance.SerializeWithPlayCode(iTotalMoney.ToString());
		int iTotalExp = (int)(RewardExp * PlayerInfo.Instance.m_Stat.m_fExpFactor);
		m_iRewardExp = PlayerInfo.Instance.SerializeWithPlayCode(iTotalExp.ToString());
	}

	public void Clear() 
	{
		m_iTotScore = string.Empty;
		m_iCurScore = 0;
		m_iBonusScore = 0;
		// Also resets the streak count kept by UIFlyIn.
		UIFlyIn.Instance.Clear_Range_Streak_Count();
		m_iRewardMoney = string.Empty;
		m_iRewardExp = string.Empty;
		Perfect = true;
		NoHit = true;
		m_RewardItemList.Clear();
	}
}
