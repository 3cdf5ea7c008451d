/*
 * Holds the equipped skills and the shared modifier fields they use, and runs each skill every
 * frame. m_SkillList stays null until Load runs, which Start triggers when the player is logged
 * in. Update and Clear check for null, but the other methods that loop over the list need Load to
 * have run first, and IsLoaded reports this. CheckAndActive fires skills for a trigger type, while
 * CheckOccupied and SkillCancel query or stop skills busy with an action.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillManager : MonoBehaviour {
	public static SkillManager Instance = null;

	/// <summary>
	/// A null list means skills are not loaded yet, and IsLoaded tests exactly this.
	/// </summary>
	public List<Skill> m_SkillList = null;
	bool m_bSuper = false;
	bool m_bSuperEnemyStop = false;
	float m_fIronFistTime = 0f;

	float m_fEnemySlowFactor = 1f;
	public float m_fClosestMoneyLength = 0f;
	public float m_fClosestMoneyFactor = 1f;
	public float m_fSaveTopSpeed = 0f;
	public float m_fThrowWeaponRate = 1f;
	public int m_iImpactGold = 0;
	public int m_iBrawlGold = 0;
	public float m_EnemyGenFactor = 1f;
	public float m_HpRegenFactor = 1f;
	public int m_iComboBonusCount = 0;
	public float m_iComboBonusRate = 0f;
	public float m_bThrowMoreKillRate = 1f;
	public float m_fRevivalAddRate = 0f;

	public bool m_bHaveSmash = false;
	public float m_fSmashPointFactor = 1f;
	public bool m_bHaveFatality = false;
	public float m_fFatalityPointFactor = 1f;
	public bool m_bHaveLastHit = false;
	public float m_fLastHitPointFactor = 1f;
	public bool m_bHavePickWeapon = false;
	public int m_iPickWeaponPoint = 1;

	public PlayerInfo.StatInfo m_PassiveStat = new PlayerInfo.StatInfo();

	public bool m_bSkillUse = true;

	public float EnemySlowFactor
	{
		get { return m_fEnemySlowFactor; }
		set { m_fEnemySlowFactor = value; }
	}

	public bool IsSuper
	{
		get { return m_bSuper; }
		set { m_bSuper = value; }
	}

	public bool IsSuperEnemyStop
	{
		get { return m_bSuperEnemyStop; }
		set { m_bSuperEnemyStop = value; }
	}

	public float IronFistTime
	{
		set { m_fIronFistTime = value; }
		get { return m_fIronFistTime; }
	}

	void Start () {
		Instance = this;
		if(PlayerInfo.Instance.m_bIsLogined)
			Load();
	}

	void Update () {
		if(m_SkillList != null)
		{
			foreach(Skill skill in m_SkillList)
				skill.Update();
			
			if(m_fIronFistTime > 0)
			{
				// Counts down on unscaled time, so pausing time scale does not stop it, and stops
				// at zero rather than going negative.
				m_fIronFistTime -= Time.unscaledDeltaTime;
				if(m_fIronFistTime < 0)	m_fIronFistTime = 0;
			}

		}
	}

	public static void Load()
	{
		// Replaces any existing list with an empty one before the inventory is created.
		Instance.m_SkillList = new List<Skill>();
		ItemManager.CreateInven();
	}

	public static bool IsLoaded()
	{
		return Instance.m_SkillList != null;
	}

	public void EquipSkill(Skill skill)
	{
		// Adding a skill that is already equipped is ignored.
		if(!m_SkillList.Contains(skill))
			m_SkillList.Add(skill);
	}

	public void UnequipSkill(Skill skill)
	{
		if(m_SkillList.Contains(skill))
		{
			// The skill is cleared before being removed so its state does not outlive the equip.
			skill.Clear(true);
			m_SkillList.Remove(skill);
		}
	}

	public void AddActiveCount()
	{
		foreach(Skill skill in m_SkillList)
		{
			skill.AddTurn();
		}
	}

	public bool CheckAndActive(Skill.eActiveType eType, Unit target = null, Unit.eDirection dir = Unit.eDirection.None)
	{
		bool bIsUse = false;

		// While skills are hidden, only Death-type skills may fire, and during an active bonus
		// nothing fires at all.
		if(!GameMode.IsHideSkill || eType == Skill.eActiveType.Death)
		{
			if(!BonusManager.IsActive)
			{
				foreach(Skill skill in m_SkillList)
				{
					if(skill.ActiveType == eType && skill.IsActive)
					{
						// Returns true if any matching active skill reports a successful Use; for
						// every other type, all matching skills are tried.
						if(skill.Use(target, dir))
						{
							bIsUse = true;
							if(eType == Skill.eActiveType.Super)
								break;	// 초인 스킬은 하나만 발동.
						}

					}
				}
			}
		}


		return bIsUse;
	}

	// 해당 액션을 하고 있는 스킬이 있는가.
	// Attack, Jump, Juggling, Dash.
	public bool CheckOccupied(string action)
	{
		foreach(Skill skill in m_SkillList)
		{
			if(skill.Action == action && skill.IsOccupied)
				return true;
		}
		return false;
	}

	public bool CheckOccupied(Skill.eActiveType eType)
	{
		foreach(Skill skill in m_SkillList)
		{
			if(skill.ActiveType == eType && skill.IsOccupied)
				return true;
		}
		return false;
	}
	
	// 해당 액션을 사용하는 스킬을 중지.
	public void SkillCancel(string action = null)
	{
		foreach(Skill skill in m_SkillList)
		{
			// A null or empty action cancels every occupied skill.
			if(string.IsNullOrEmpty(action) || skill.Action == action)
			{
				if(skill.IsOccupied)
				{
					skill.Cancel();
				}
			}
		}
	}

	public void SetSkillUse(bool bSet)
	{
		if(!bSet)
		{
			// Turning skills off cancels every skill, whether occupied or not.
			foreach(Skill skill in m_SkillList)
			{
				skill.Cancel();
			}
		}

		m_bSkillUse = bSet;
	}

	public void Reset()
	{
		SetSkillUse(true);
		foreach(Skill skill in m_SkillList)
		{
			skill.Clear(true);
		}
	}

	public void Clear()
	{
		if(m_SkillList != null)
		{
			foreach(Skill skill in m_SkillList)
			{
				skill.Clear(true);
			}
			m_SkillList.Clear();
		}
	}

	public PlayerInfo.StatInfo CalculatePassiveStat()
	{
		// m_PassiveStat is reset and then every passive skill is used; each call returns that same
		// instance, not a new one.
		m_PassiveStat.Reset();
		foreach(Skill skill in m_SkillList)
		{
			if(skill.ActiveType == Skill.eActiveType.Passive)
				skill.Use(null, Unit.eDirection.None);
		}

		return m_PassiveStat;
	}

	public void InitStayHeal()
	{
		foreach(Skill skill in m_SkillList)
		{
			if(skill.Action == "StayHeal")
			{
				// Only skills with the "StayHeal" action are cleared, passing false instead of the
				// true used elsewhere.
				skill.Clear(false);
			}
		}
	}

	public void CheckhaveSkill()
	{
		// The four flags are reset to false before the Have-type abilities run; those abilities
		// come from every artifact in ItemManager, not from m_SkillList.
		m_bHaveSmash = false;
		m_bHaveFatality = false;
		m_bHaveLastHit = false;
		m_bHavePickWeapon = false;

		foreach(Item item in ItemManager.m_Artifacts.Values)
		{
			foreach(Skill skill in item.m_AbilityList)
			{
				if(skill.ActiveType == Skill.eActiveType.Have)
					skill.Use(null, Unit.eDirection.None);
			}
		}
	}

	public void SkipRevival()
	{
		foreach(Skill skill in m_SkillList)
		{
			if(skill.ActiveType == Skill.eActiveType.Death)
				skill.SkipFirstUsing();
		}
	}
}
