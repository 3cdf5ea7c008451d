using UnityEngine;

/// <summary>
/// The specials: The One (a filled gauge stops the stream, greys and freezes the enemies and lets
/// the hero run down every one of them for a few seconds), the smash of smash rounds (a tap-timed
/// blow that fells the enemies around the hero), and the bonus points of the assault.
/// </summary>
public class SpecialAttackManager : MonoBehaviour
{
	public enum eType { FreeAttack, TheOne, Smash }

	public static SpecialAttackManager Instance;

	const float m_fTheOneTimeMax = 5f;
	const int m_iSmashCount = 5;		// kills in a row in a smash round before a smash
	const float m_fSmashRange = 2.8f;

	public float m_fAssaultHitCount;
	public float m_fAttDelay;			// a smash can't be struck before this runs out

	bool m_bTheOne;
	float m_fTheOneTime;
	int m_iTheOneStartKill;
	int m_iAttackCount;

	public bool IsTheOneActive { get { return m_bTheOne; } }
	public bool IsSmashActive { get; set; }

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		if (m_fAttDelay > 0f)
			m_fAttDelay -= Time.unscaledDeltaTime;
		if (m_bTheOne && ((m_fTheOneTime -= Util.SafeRealTime()) <= 0f || GameManager.Instance.GetEnemyCountAlive() == 0 || !GameManager.Instance.m_IsGameStart))
			EndTheOne();
	}

	public void StartTheOneActive()
	{
		m_bTheOne = true;
		m_fTheOneTime = m_fTheOneTimeMax;
		m_iTheOneStartKill = GameManager.Instance.TotalKillCount;
		GameManager.Instance.SetEnemyAllSelect(true);
		GameManager.Instance.SetEnemyColorChange(true);
		UITheOne.Instance.SetTheOneProgress_Bar(m_fTheOneTimeMax);
		UIFlyIn.Instance.Fly_In_Streak("THE ONE", 3f);
	}

	void EndTheOne()
	{
		m_bTheOne = false;
		GameManager.Instance.SetEnemyColorChange(false);
		GameManager.Instance.SetEnemyAllSelect(false);
		UITheOne.Instance.SetTheOneProgress_Bar(false);
		UITheOne.Instance.SetTheOneArrowobjActive(false);
		UIUnitController.Instance.InitTheOneGage();
		SpecialAttackReward(eType.TheOne, GameManager.Instance.TotalKillCount - m_iTheOneStartKill);
	}

	/// <summary>A kill in a row (a hit or a miss clears the count).</summary>
	public void AddAttackCount()
	{
		if (GameMode.m_Mode == GameMode.eMode.SmashRound && ++m_iAttackCount >= m_iSmashCount)
			StartSmash();
	}

	public void AttackCountClear()
	{
		m_iAttackCount = 0;
	}

	void StartSmash()
	{
		Hero hero = GameManager.Instance.m_Hero;
		if (hero.m_IsFatalityActive || BrawlController.IsBrawling || m_bTheOne)
			return;
		m_iAttackCount = 0;
		IsSmashActive = true;
		m_fAttDelay = 0.5f;
		hero.m_iAssaultHitCount = 0;
		hero.m_IsFatalityActive = true;
		hero.m_FatalityType = Character.eFatalityType.SpecialAttackSmash;
		hero.m_fFatalityTime = 3f;
		GameManager.Instance.SetStreamStop(true);
		UIGuide_Smash.Instance.StartSmash();
	}

	/// <summary>The smash lands: its strength (the tap's grade) widens the reach.</summary>
	public void SmashAttack()
	{
		float fVector = UIGuide_Smash.Instance.m_fSmashVector;
		int count = 0;
		foreach (Unit unit in StreamManager.Instance.GetEnemyList().ToArray())
		{
			if (unit is Enemy && !unit.IsDeath && Mathf.Abs(unit.HeroDistance) < m_fSmashRange * (1f + fVector))
			{
				unit.Life = 1f;
				unit.GetHit(GameManager.Instance.m_Hero);
				count++;
			}
		}
		TimeScaleManager.Instance.SetShake(0.5f, new Vector2(0.3f, 0.3f));
		RewardManager.Instance.AddBonusFactor(fVector * count * SkillManager.Instance.m_fSmashPointFactor);
	}

	public void SpecialAttackReward(eType type, int count)
	{
		float fFactor = type == eType.FreeAttack
			? m_fAssaultHitCount * Config.Instance.scpecialFreeAttackFactor * PlayerInfo.Instance.m_Stat.m_fFreeheatPointFactor
			: count * Config.Instance.scpecialTheOneFactor;
		RewardManager.Instance.AddBonusFactor(fFactor);
	}

	public void Clear()
	{
		IsSmashActive = false;
		m_fAssaultHitCount = 0f;
	}
}
