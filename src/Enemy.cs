using UnityEngine;

/// <summary>
/// A stream enemy. It walks at the stream speed to 0.64 in front of the hero, winds up for
/// m_fHitTimerMax and strikes. Each hit takes one life; the last one runs Death once: rewards,
/// drops, kill count, then the body is removed from the stream and goes back to the pool.
/// </summary>
public class Enemy : Character
{
	public enum eEnemyType { Normal, Colour, Brawler, Healer }

	const float m_fReach = 0.64f;		// strike distance to the hero
	const float m_fThrowRange = 3.5f;	// a thrower throws its weapon from this far

	public float m_fHitTimerMax;
	public bool m_bLastAssault;
	public float m_fRibbonWait;
	public bool m_bRibbonHold;
	public bool m_bRibbonActive;

	eEnemyType m_EnemyType;
	bool m_bThrower, m_bHasThrown, m_bManClub, m_bSlowDodge, m_bWeaken, m_bDash;
	float m_fHitTimer;		// wind-up
	float m_fPush;			// distance still to be pushed back
	float m_fVanishTime;	// the body leaves the screen after this

	public eEnemyType EnemyType { get { return m_EnemyType; } set { m_EnemyType = value; } }
	public bool IsNormal { get { return m_EnemyType == eEnemyType.Normal; } }
	public bool IsColour { get { return m_EnemyType == eEnemyType.Colour; } }
	public bool IsBrawler { get { return m_EnemyType == eEnemyType.Brawler; } }
	public bool IsHealer { get { return m_EnemyType == eEnemyType.Healer; } }
	public bool IsThrower { get { return m_bThrower; } }
	public bool HasThrown { get { return m_bHasThrown; } }
	public bool HasWeapon { get { return m_CurWeapon != null || m_bManClub; } }
	public bool HasThrowWeapon { get { return m_ThrowWeapons.Count > 0; } }
	public bool IsHit { get { return m_fHitTimer > 0f; } }
	public bool IsWeaken { get { return m_bWeaken; } }
	/// <summary>One char per extra life; 'D' makes the enemy jump to the hero's other side after that hit.</summary>
	public string Command { get; private set; }
	/// <summary>Boss bars still to go after the current one.</summary>
	public int BossLife { get; set; }
	public bool BrawlMasterEffect { get; set; }
	public bool SlowDodge { set { m_bSlowDodge = value; } }
	public bool ManClub { set { m_bManClub = value; } }
	/// <summary>The ball rides with this enemy until kicked in; it goes if the enemy goes first.</summary>
	public Ball BallWeapon { set { value.SetOwner(this); } }

	/// <summary>A full reset: the pool may hand out an object that was never despawned cleanly.</summary>
	public void Init(Vector3 pos, eEnemyType type, int iLife, float reactionFactor, bool isThrower)
	{
		if (CurHat != null)
			CurHat.Destroy();
		DropHat();
		if (m_CurWeapon != null)
			m_CurWeapon.DestroyWeapon(0f);
		m_CurWeapon = null;
		DropThrowWeapon();

		Position = pos;
		Flip(pos.x > m_Hero.Position.x ? eDirection.Left : eDirection.Right, false);
		m_EnemyType = type;
		Life = iLife;
		m_fHitTimerMax = reactionFactor;
		m_bThrower = isThrower;
		m_bHasThrown = m_bManClub = m_bSlowDodge = m_bWeaken = m_bDash = false;
		m_bLastAssault = m_bRibbonHold = m_bRibbonActive = BrawlMasterEffect = false;
		m_fHitTimer = m_fPush = m_fVanishTime = m_fRibbonWait = m_fSpeed = 0f;
		m_iSlide = 0;
		BossLife = 0;
		m_Target = null;
		m_Action = eAction.None;
		m_DeathType = eDeathType.Normal;
		AleadySelected = IsSkillDeath = false;
		SetCommand();
		m_BaseColor = IsColour ? new Color(1f, 0.55f, 0.55f) : IsHealer ? Color.green : Color.white;
		CurColor = m_BaseColor;
		InitStyle(eStyle.Mantis);
		m_AniController.SetIdleAnimation(eIdleType.Walk);
		if (BonusManager.IsActive)
			SetWeaken(true, true, true);
		UIManager.Instance.CreateEnemyPanel(this);
	}

	void SetCommand()
	{
		Command = string.Empty;
		for (int i = 1; i < m_Life; i++)
			Command += Util.CheckProbability(50f) || TutorialUICustom.Instance.m_InGameActive ? 'D' : 'A';	// the lesson's enemy always jumps
	}

	public bool CheckContainCommand(char c) { return Command.IndexOf(c) >= 0; }

	protected override void Update()
	{
		base.Update();
		if (m_fVanishTime > 0f)
		{
			if ((m_fVanishTime -= Util.SafeRealTime()) <= 0f)
				Vanish();
			return;
		}
		if (IsDeath || !GameManager.Instance.m_IsGameStart)
			return;

		float dist = HeroDistance;
		float gap = Mathf.Abs(dist) - m_fReach;
		float sign = dist > 0f ? 1f : -1f;	// toward the hero
		if (m_bHasThrown)
		{
			AddPosX(-sign * Config.Instance.SpeedMax * Time.deltaTime);
			if (gap > 8f)
				Vanish();
			return;
		}
		if (m_fPush > 0f)
		{
			float step = Mathf.Min(m_fPush, 10f * Time.deltaTime);
			m_fPush -= step;
			AddPosX(-sign * step);
			return;
		}
		if (m_bRibbonActive && AleadySelected)
		{
			m_bRibbonActive = false;
			if (!TutorialUICustom.Instance.m_InGameActive)
				GameManager.Instance.CheckRibbonActive(this);
		}
		if (m_bRibbonHold)
		{
			// A ribbon wait ends in a dash; without one, only the tutorial lets go.
			if (m_fRibbonWait > 0f && (m_fRibbonWait -= Time.deltaTime) <= 0f)
			{
				m_bRibbonHold = false;
				m_bDash = true;
			}
			return;
		}
		if (SpecialAttackManager.Instance.IsTheOneActive || m_Hero.m_IsFatalityActive || (BrawlController.IsBrawling && BrawlController.Instance.Brawler != this))
			return;
		if (m_bThrower && m_CurWeapon != null && gap < m_fThrowRange)
		{
			ThrowAtHero(sign);
			return;
		}
		if (gap > 0.001f)	// closer counts as there: a float step that small may not move it at all
		{
			float speed = StreamManager.Instance.Speed * (m_bDash || GameManager.Instance.IsFastApproach(this) ? 2f : 1f);
			AddPosX(sign * Mathf.Min(gap, speed * Time.deltaTime));
			m_fHitTimer = 0f;
		}
		else if (!StreamManager.Instance.m_bStreamStop && !TutorialUICustom.Instance.m_InGameActive)
		{
			bool bBrawl = IsBrawler && !m_bWeaken;
			if (bBrawl && !BrawlController.IsBrawling)
				BrawlController.Instance.StartBrawl(this);
			m_fHitTimer += Time.deltaTime;
			if (m_fHitTimer >= (bBrawl ? 1f / Mathf.Max(0.1f, BrawlController.Instance.Speed) : m_fHitTimerMax))
				Strike();
		}
	}

	/// <summary>Hits the hero at once (also a brawler's answer to a wrong tap).</summary>
	public void Strike()
	{
		m_fHitTimer = 0f;
		SetAttack(m_Hero);
		Attack();
	}

	void ThrowAtHero(float sign)
	{
		Weapon weapon = m_CurWeapon;
		m_CurWeapon = null;
		m_bHasThrown = true;
		m_AniController.SetThrowAnimation(weapon.WeaponType);
		weapon.SetThrowAttack(Weapon.eAttackType.AttackHero);
		weapon.Throw(sign > 0f ? eDirection.Right : eDirection.Left, StreamManager.Instance.Speed);
		StreamManager.Instance.InsertUnit(weapon);
	}

	public override bool GetHit(Unit c = null)
	{
		if (m_Life > 0f && m_fVanishTime <= 0f)
		{
			Character attacker = c as Character;
			m_Life -= 1f;
			m_fHitTimer = 0f;
			EffectManager.Instance.HitEffect(m_HitPosition, ThisObject.tag, attacker != null ? attacker.m_HandPosition : null, c as Weapon, IsDirectionLeft, m_EnemyType, m_BaseColor);
			if (m_Life > 0f)
			{
				PlayHitSound(attacker);
				m_AniController.SetHitAnimation(0, Random.Range(0, 4));
				int i = (int)m_Life - 1;
				if (i < Command.Length && Command[i] == 'D')
					Dodge();
				return true;
			}
			PlayFinishSound(attacker);
			if (BossManager.IsActive && BossLife > 0)
			{
				// The next boss bar.
				Reward();
				BossLife--;
				Life = Config.m_CurInfo.colourMaxLifeCount;
				SetCommand();
				m_fPush = 1.5f;
				return true;
			}
			if ((IsBrawler && BrawlController.IsBrawling && BrawlController.Instance.Brawler == this) || BossManager.IsActive)
			{
				// Finished by an assault: EndAssault counts the kill and the body goes with the fatality.
				Reward();
				m_bDeath = true;
				BrawlController.Instance.EndBrawl(this);
				return true;
			}
		}
		return base.GetHit(c);
	}

	void Dodge()
	{
		Vector3 pos = Position;
		pos.x = 2f * m_Hero.Position.x - pos.x;
		Position = pos;
		Flip(IsDirectionLeft ? eDirection.Right : eDirection.Left, false);
		StreamManager.Instance.RemoveUnit(this);
		StreamManager.Instance.InsertUnit(this);
		if (m_bSlowDodge)
			TimeScaleManager.Instance.TimeSlow(1f);
	}

	protected override void Death(Unit c)
	{
		Hero hero = m_Hero;
		if (m_DeathType == eDeathType.Normal)
			m_DeathType = ChooseDeath(hero);
		m_fVanishTime = m_DeathType == eDeathType.Fatality ? Mathf.Max(1f, hero.m_fFatalityTime) : 1f;
		StreamManager.Instance.RemoveUnit(this);
		if (m_DeathType == eDeathType.Fatality)
			m_AniController.SetFatalityAnimation(hero.m_FatalityType, false, null);
		else
			m_AniController.SetDeathAnimation((int)m_DeathType);
		Reward();
		GameManager.Instance.AddKillCount();
		SkillManager.Instance.AddActiveCount();
		SpecialAttackManager.Instance.AddAttackCount();

		DropHat();
		DropWeapon(hero);
		foreach (Weapon weapon in m_ThrowWeapons)
			hero.AddThrowWeapon(weapon);
		m_ThrowWeapons.Clear();
		EffectManager.Instance.DropCoin(Position);
		if (IsHealer)
			hero.Heal(PlayerInfo.Instance.m_Stat.m_fHealFactor);
		if (!hero.m_IsFatalityNo_Slow)
			hero.ComboSlow();
	}

	eDeathType ChooseDeath(Hero hero)
	{
		Config cfg = Config.Instance;
		if (hero.m_IsFatalityActive && hero.temp_AssaultTaget == this) return eDeathType.Fatality;
		if (hero.m_IsEnvActive) return eDeathType.DropObject;
		if (hero.m_IsPowerHitActive || Util.CheckProbability(cfg.probabilityDeathFly)) return eDeathType.Fly;
		if (Util.CheckProbability(cfg.probabilityDeathFaceplant)) return eDeathType.Faceplant;
		if (Util.CheckProbability(cfg.probabilityDeathFlip)) return eDeathType.Flip;
		return Util.CheckProbability(cfg.probabilityDeathSplat) ? eDeathType.Splat : eDeathType.Normal;
	}

	void Reward()
	{
		string key = BossManager.IsActive ? "Boss" : m_EnemyType.ToString();
		RewardManager.Instance.AddOriginScore(GameInfo.GetScore(key, GameMode.IsSuvival));
		RewardManager.Instance.AddRewardMoney(GameInfo.GetCoin(key, GameMode.IsSuvival));
		RewardManager.Instance.AddRewardExp(GameInfo.GetExp(key, GameMode.IsSuvival));
	}

	void Vanish()
	{
		m_fVanishTime = 0f;
		StreamManager.Instance.RemoveUnit(this);
		CharacterPool.Destroy(ThisObject);
	}

	/// <summary>Held for the hero's fatality or assault; the body goes when the hero's fatality time ends.</summary>
	public void Death_Fatality(Hero h)
	{
		m_Life = 0f;
		m_bDeath = true;
		m_DeathType = eDeathType.Fatality;
		m_AniController.SetFatalityAnimation(h.m_FatalityType, false, null);
		StreamManager.Instance.RemoveUnit(this);
		m_fVanishTime = h.m_fFatalityTime + 0.1f;
	}

	public void DeepImpactDeath()
	{
		m_AniController.SetDeathAnimation((int)eDeathType.Fly);
	}

	/// <summary>Bonus, fever and grey-out: one life left, no weapon.</summary>
	public void SetWeaken(bool bActive, bool bWeaponClear, bool bIsBonus)
	{
		m_bWeaken = bActive;
		if (bActive && m_Life > 1f)
			m_Life = 1f;
		if (bActive && bWeaponClear && m_CurWeapon != null)
		{
			m_CurWeapon.DestroyDrop();
			m_CurWeapon = null;
		}
		CurColor = bActive && bIsBonus ? Color.black : m_BaseColor;
	}

	public void SetEnemyColor(bool bSet, Color color)
	{
		CurColor = bSet ? color : m_BaseColor;
	}

	public void SetForeverMove(float fDist)
	{
		m_fPush = fDist;
	}
}
