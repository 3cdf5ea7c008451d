/*
 * Wraps one configured skill (its info record, level and owning item), derives its level-scaled
 * values, and runs its whole life cycle of turn counting, triggering, timed duration and reset.
 * AddTurn counts turns up to Turn, which makes IsActive true. Use then dispatches on the action
 * string and changes shared singletons such as SkillManager, StreamManager and GameManager. Most
 * one-time setup is guarded by m_bFirst, and each successful Use also advances the duration timer.
 * Once the timer passes its maximum, Clear resets the counter and ClearEffect undoes the action's
 * global changes. Several actions (Recall, Miracle, Awaken, TurnDown, IncreaseTime) rewrite the
 * counters of other Skill instances in SkillManager's list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Holds mutable per-run state, so one instance tracks one equipped skill from activation through
/// reset.
/// </summary>
public class Skill
{
	#region Enum
	/// <summary>
	/// The constructor fills this by parsing the info's activeType string, so each config value
	/// must spell a member exactly.
	/// </summary>
	public enum eActiveType
	{
		AtOnce,
		PickWeapon,
		Attack,
		Hit,
		Brawl,
		Super,
		Death,
		Passive,
		Have
	}

	/// <summary>
	/// GetEnchantValue compares each member's name with the info's enchantType string; only the
	/// matching member receives the level bonus.
	/// </summary>
	public enum eEnchantType
	{
		None,
		Turn,
		Value1,
		Value2,
		Time
	}

	public enum eClassType
	{
		Weapon,
		Physical,
		Illusion,
	}

	public enum eUserState
	{
		None,
		Have,
		Use
	}
	#endregion
	/// <summary>
	/// Stays true until the first successful Use, so the one-time setup inside many actions runs
	/// once per activation. ClearEffect sets it back to true, and SkipFirstUsing clears it early.
	/// </summary>
	bool m_bFirst = true;

	#region Constructor
	/// <summary>
	/// m_Info and Level must be assigned before ValueTurn and ValueTime are read, because both
	/// depend on them. For example, activeCount 10 with enchantType "Turn", enchantValue 1 and
	/// level 3 gives m_iActiveMax = 10 - 2 = 8.
	/// </summary>
	public Skill(GameInfo.SkillInfo info, int iLevel, string SetItemID)
	{
		OwnerItemID = SetItemID;

		m_Info = info;

		Level = iLevel;

		m_iActive = 0;
		m_iActiveMax = ValueTurn;
		m_fActiveTimeMax = ValueTime;

		// Enum.Parse throws if activeType does not name an eActiveType member.
		m_ActiveType = (eActiveType)System.Enum.Parse(typeof(eActiveType), m_Info.activeType);
	}
	#endregion

	#region Fields
	GameInfo.SkillInfo m_Info;
	eActiveType m_ActiveType;

	int m_iActive;			// 스킬이 발동된 후 사라지고 다시 나타나는데 턴수
	int m_iActiveMax;		// 최대 턴수
	float m_fActiveTime;	// 발동 후 지속 시간
	float m_fActiveTimeMax;	// 최대 지속 시간
	bool m_bRecall;			// Recall에 의한 턴 회복. 현재 Rank로 인한 턴다운과 동일
	/// <summary>
	/// When above zero it replaces m_iActiveMax as Turn. Miracle sets it on other skills and clears
	/// it again in ClearEffect.
	/// </summary>
	public int m_MiracleTurn = 0;
	/// <summary>
	/// Effect object created by the current activation; ClearEffect destroys it and nulls the
	/// reference.
	/// </summary>
	GameObject m_Effect;
	#endregion

	#region Properties
	// Remain Time of using time
	public float GetRemainTime
	{
		// Can go negative. When m_iActiveMax is 0, CheckActiveTime never calls Clear, so the timer
		// keeps growing past its maximum.
		get { return m_fActiveTimeMax - m_fActiveTime; }
	}

	public string OwnerItemID { get; set; }

	public int Level { get; set; }
	public bool IsUse { get; set; }

	// 스킬이 발동상태 확인( 사용자설정 스킬 다시 사용 가능한 조건 체크 )
	public bool IsActive { get { return m_iActive >= Turn; } }
	// 스킬이 비발동 되어있는것 확인
	public bool IsOccupied { get { return m_fActiveTime > 0f || ActiveType == eActiveType.Passive; } }

	/// <summary>
	/// Fixed at construction; Update only fires AtOnce skills by itself, and the other types rely
	/// on outside callers of Use.
	/// </summary>
	public eActiveType ActiveType { get { return m_ActiveType; } }
	public string Action { get { return m_Info.action; } }

	public GameInfo.SkillInfo Info { get { return m_Info; } }

	/// <summary>
	/// Base value plus enchant bonus at the current level. For example, value1 20, enchantType
	/// "Value1", enchantValue 5 and level 3 give 20 + 5·2 = 30.
	/// </summary>
	public float Value1 { get { return m_Info.value1 + GetEnchantValue(eEnchantType.Value1); } }
	public float Value2 { get { return m_Info.value2 + GetEnchantValue(eEnchantType.Value2); } }
	public float ValueTime { get { return m_Info.time + GetEnchantValue(eEnchantType.Time); } }
	/// <summary>
	/// A Turn enchant lowers the count instead of raising it, and the bonus is truncated to int
	/// before subtracting.
	/// </summary>
	public int ValueTurn { get { return m_Info.activeCount - (int)GetEnchantValue(eEnchantType.Turn); } }

	/// <summary>
	/// Both IsActive and CoolTime compare m_iActive against this value, so a Miracle override
	/// shortens or lengthens every waiting skill at once.
	/// </summary>
	public int Turn { get { return m_MiracleTurn > 0 ? m_MiracleTurn : m_iActiveMax; } }

	bool IsMagic
	{
		get
		{
			// Recall, Miracle and Awaken skip skills whose owning item has class "Magic".
			return GameInfo.m_ItemTable[OwnerItemID].classType == "Magic";
		}
	}
	#endregion

	// 설명문 가져오기 ( 다음레벨? )
	public string GetDesc(bool bNext = false)
	{
		// bNext lets the description preview the value the skill would have after one more level.
		var lv = bNext ? Level + 1 : Level;

		// Turn and None enchants pass no value to the localized format string; the other types
		// insert the level-scaled value.
		if (Info.enchantType != "Turn" && Info.enchantType != "None")
		{
			var value = GetValue((eEnchantType)System.Enum.Parse(typeof(eEnchantType), Info.enchantType), lv);

			return Locale.Get(Info.desc, value);
		}
		else
			return Locale.Get(Info.desc);
	}

	#region Use Skill.cs

	/// <summary>
	/// Always reads the current hero from GameManager, so it follows whatever hero is set there.
	/// </summary>
	public Hero m_Hero { get { return GameManager.Instance.m_Hero; } }

	// 해당스킬을 사용가능 상황이면 +1
	public void AddTurn()
	{
		// Stops counting once IsActive holds, so m_iActive never passes Turn through this path,
		// and no turns accrue while skill use is globally off.
		if (!IsActive && SkillManager.Instance.m_bSkillUse)
			m_iActive++;
	}

	// CoolTime
	public int CoolTime { get { return Turn - m_iActive; } }

	// 해당 스킬의 Enchant 수치계산 참조한다.
	public float GetEnchantValue(eEnchantType eType)
	{
		// Level 1 is the base and gives 0. Each level above it adds enchantValue, but only for the
		// enchant type configured for this skill.
		if (eType.ToString() == m_Info.enchantType)
		{
			return m_Info.enchantValue * (Level - 1);
		}

		return 0f;
	}

	// Enchant (level 1이 Base, 값은 Csv에 정해짐
	public float GetEnchantValue(eEnchantType eType, int iLevel)
	{
		// Same rule as the overload above, with an explicit level so GetValue and GetDesc can
		// evaluate levels other than the current one.
		if (eType.ToString() == m_Info.enchantType)
		{
			return m_Info.enchantValue * (iLevel - 1);
		}

		return 0f;
	}

	/// <summary>
	/// Recomputes a value for any level from the raw info. Unlike ValueTurn, the Turn result is not
	/// truncated. Example: activeCount 10, enchantValue 1, level 4 gives 10 - 3 = 7.
	/// </summary>
	public float GetValue(eEnchantType eType, int iLevel)
	{
		float value = 0f;

		switch (eType)
		{
			case eEnchantType.Value1: value = m_Info.value1; break;
			case eEnchantType.Value2: value = m_Info.value2; break;
			case eEnchantType.Turn: value = m_Info.activeCount; break;
			case eEnchantType.Time: value = m_Info.time; break;
		}

		var v = GetEnchantValue(eType, iLevel);

		// A Turn enchant reduces the turn count, so its bonus is negated before it is added.
		v = eType == eEnchantType.Turn ? -v : v;

		return value + v;
	}

	// update skill
	public void Update()
	{
		// 설정자체가 안되어있거나, 죽어있으면
		if (GameManager.Instance.m_IsGameStart && !m_Hero.m_IsFatalityActive)
		{
			// 스킬 발동상태 확인
			if (IsActive && m_ActiveType == eActiveType.AtOnce)
			{
				// m_iActive stays at Turn until Clear runs, so an AtOnce skill re-enters Use every
				// frame. Each successful call advances the timer until it passes its maximum.
				Use();
			}
			// CoolTime 이 끝날때체크
			else if (m_fActiveTime > 0f)
			{
				// For the other active types, whatever started the timer through Use is kept
				// ticking here, so the duration can expire without further calls.
				CheckActiveTime();
			}
		}
	}

	// 스킬의 사용처리.
	public bool Use(Unit target = null, Unit.eDirection dir = Unit.eDirection.None)
	{
		// Only a true bSuccess advances the timer and consumes the first-use flag. Actions that
		// never set it leave both untouched.
		bool bSuccess = false;

		// Global switch: while skill use is off, no action runs and false is returned.
		if (!SkillManager.Instance.m_bSkillUse)
			return false;

		// An action string with no matching case falls through with bSuccess false.
		switch (m_Info.action)
		{
			// Appeared weapon for limit time
			case "WeaponRain":
				// Spawns ceil(Value1) weapons, because the float bound is compared each loop;
				// Value1 2.5 spawns 3. This action is not first-use guarded, so every successful
				// call spawns more.
				for (int ix = 0; ix < Value1; ix++)
				{
					// Integer Random.Range excludes its max, so the type and level index each fall
					// in 0–2.
					Weapon.eWeaponType type = (Weapon.eWeaponType)UnityEngine.Random.Range(0, 3);
					int levelIndex = UnityEngine.Random.Range(0, 3);

					Weapon weapon = EffectPool.Instantiate(GameManager.Instance.m_WeaponObject).GetComponent<Weapon>();
					weapon.SetWeapon(type, levelIndex);

					Vector3 pos = m_Hero.Position;
					pos.y += 4f;
					// Each weapon appears 4 units above the hero and 1.5–3 units to a random side,
					// then drops with a random sideways velocity.
					pos.x += UnityEngine.Random.Range(1.5f, 3f) * (UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1);
					weapon.Position = pos;

					weapon.Drop(new Vector3(UnityEngine.Random.Range(-20f, 20f), -30f, 0f));
				}

				bSuccess = true;
				break;

			case "WeaponPower":
				Weapon weapon_p = target as Weapon;

				if (weapon_p != null)
				{
					// m_Info.target is either "All" or the name of a weapon type. Any other string
					// makes Enum.Parse throw.
					if (m_Info.target == "All" || weapon_p.WeaponType == (Weapon.eWeaponType)Enum.Parse(typeof(Weapon.eWeaponType), m_Info.target))
					{
						// Weapons with index 4, or ones already thrown by ThrowWeapon, are left
						// unchanged.
						if (weapon_p.WeaponIndex != 4 && !weapon_p.m_bNormalThrowing)
						{
							bSuccess = true;

							// Add Life
							weapon_p.Life += (int)Value1;

							// Relies on the enum order: every type up to and including Club gets
							// the tint.
							if (weapon_p.WeaponType <= Weapon.eWeaponType.Club)
								weapon_p.CurColor = new Color(1f, 0.27f, 0f);
						}
					}
				}
				break;

			case "Range":
			{
				// The light-up effect is only switched on if it is not already showing, and
				// ClearEffect switches it off.
				if (!BackgroundManager.Instance.IsShowLightUpEffect)
				{
					BackgroundManager.Instance.SetLightUpEffect(true, Value1);
				}

				// 해당위치의 적선택해서 저장
				foreach (var e in StreamManager.Instance.GetEnemyList())
				{
					if (e.IsDeath)
						continue;

					float length = Util.Abs(m_Hero.Position.x - e.Position.x);

					// Marks each living enemy whose horizontal distance to the hero is under
					// Value1 plus a 0.64 margin.
					if (length < Value1 + 0.64f)
						e.AleadySelected = true;
				}

				bSuccess = true;
				break;
			}
			case "Unarmed":
				// Reverted by SetUnarmed(false) in ClearEffect.
				m_Hero.SetUnarmed(true);
				bSuccess = true;

				break;

			case "SlowSpeed":
				if (m_bFirst)
				{
					if (m_Info.target == "Enemy")
					{
						// Lowers the global factor by Value1 percent; Value1 30 takes it from 1 to
						// 0.7. ClearEffect restores 1 for the Enemy target only, while the Brawl
						// speed change is not restored there.
						SkillManager.Instance.EnemySlowFactor -= Value1 / 100f;
					}
					else if (m_Info.target == "Brawl")
					{
						// 저항!
						BrawlController.Instance.Speed = BrawlController.Instance.Speed * (1f - Value1 / 100f);
						BrawlController.Instance.Brawler.BrawlMasterEffect = true;
					}
				}

				bSuccess = true;
				break;

			case "Freezing":
				if (m_bFirst)
					FreezingPoint(dir);

				bSuccess = true;
				break;

			case "DeepImpact":
				if (m_bFirst)
					DeepImapact();

				bSuccess = true;
				break;

			case "Heal":
				// Succeeds only while the hero is missing life. A target enemy, if given, becomes
				// a healer with 1 life.
				if (!GameManager.Instance.m_Hero.IsLifeFull)
				{
					var healer = target as Enemy;
					if (healer != null)
					{
						healer.EnemyType = Enemy.eEnemyType.Healer;
						healer.Life = 1;
					}

					bSuccess = true;
				}
				break;

			case "Deflect":
				var brawler = target as Enemy;

				if (brawler != null)
				{
					// An empty target matches any enemy type. Random.Range(0,100) yields 0–99, so
					// Value1 acts as a percent chance: 25 gives 25%.
					if (string.IsNullOrEmpty(m_Info.target) || brawler.EnemyType.ToString() == m_Info.target)
					{
						if (UnityEngine.Random.Range(0, 100) < Value1)
						{
							bSuccess = true;
						}
					}
				}
				break;

			case "ThrowWeapon":
				Weapon w = target as Weapon;

				// Marks a club-or-lighter weapon for a normal throw, with Value1 as its point
				// factor. A weapon already marked, or a hero in glory state, blocks it.
				if (w != null && !m_Hero.IsGlory && !w.m_bNormalThrowing && w.WeaponType <= Weapon.eWeaponType.Club)
				{
					w.m_bNormalThrowing = true;
					w.m_fNormalThrowPointFactor = Value1;

					bSuccess = true;
				}
				break;

			case "Knockback":
				var monster = target as Enemy;
				if (monster != null)
				{
					// Only a one-life enemy without a thrown weapon qualifies, and only outside
					// bonus, Assault fatality and TheOne modes. The hero then moves to it and
					// attacks.
					if (monster.Life == 1
						&& !monster.HasThrowWeapon
						&& !BonusManager.IsActive
						&& m_Hero.m_FatalityType != Character.eFatalityType.Assault
						&& !SpecialAttackManager.Instance.IsTheOneActive)
					{
						m_Hero.SetMove(monster.Position, m_Hero.HeroSpeed, false);
						m_Hero.SetAttack(monster);
						EffectManager.Instance.SetEffectBackRay(Color.yellow);
						GameManager.Instance.IronFistMove = 3f;
						SkillManager.Instance.IronFistTime = 1f;
						bSuccess = true;
					}
				}
				break;

			case "SlowReaction":
				if (m_bFirst)
				{
					foreach (var e in StreamManager.Instance.GetEnemyList())
					{
						var monsker = e as Enemy;
						if (monsker != null)
						{
							if (!monsker.IsDeath)
							{
								// Living enemies get a fixed 0.66 hit timer on first use.
								// ClearEffect replaces it with the stream's reaction factor.
								monsker.m_fHitTimerMax = 0.66f;
							}
						}
					}
				}
				{
					// 임시로 나타내는 용도
					GameObject ghost = EffectManager.Instance.CreateGhost(m_Hero.GetRenderer, Color.green, 1.5f);
					Vector3 pos = ghost.transform.position;
					// A green ghost is created on every call, offset by a sine of the elapsed
					// active time so it wobbles over the duration.
					pos.x += Mathf.Sin(m_fActiveTime * 10f) * 0.06f;
					ghost.transform.position = pos;
				}

				bSuccess = true;
				break;

			// Special mode and gray mode are entered once and left again in ClearEffect.
			case "GreyOut":
				if (m_bFirst)
				{
					GameManager.Instance.SetSpecialMode(true);
					EffectManager.Instance.SetGrayMode(true);
				}
				bSuccess = true;
				break;

			case "SlowAssault":
				// Has no direct effect here; success only starts the duration timer.
				bSuccess = true;
				break;

			case "Revival":
				if (m_bFirst)
				{
					GameManager.Instance.StartRevival(Value1 / 100f);
					// Success is reported only on the first call, so later calls return false and
					// stop advancing the timer through Use.
					bSuccess = true;
				}
				break;

			case "ClosestMoney":
				SkillManager.Instance.m_fClosestMoneyLength = Value1;
				// Value2 is a percent bonus: 20 gives a 1.2 money factor. ClearEffect resets the
				// length to 0 and the factor to 1.
				SkillManager.Instance.m_fClosestMoneyFactor = 1f + Value2 / 100f;
				bSuccess = true;
				break;

			case "Vampire":
				var burster = target as Enemy;
				if (burster != null)
				{
					// Heals Value1 only when the enemy's type name equals m_Info.target exactly.
					if (burster.EnemyType.ToString() == m_Info.target)
					{
						m_Hero.Heal(Value1);
						bSuccess = true;
					}
				}
				break;

			case "FreezingTiger":
				if (Util.CheckProbability(Value1))
				{
					if (!BrawlController.IsBrawling && !BonusManager.IsSetup && !BonusManager.IsActive &&
						!SpecialAttackManager.Instance.IsTheOneActive &&
						!SpecialAttackManager.Instance.IsSmashActive &&
						GameManager.Instance.m_Hero.m_FatalityType != Character.eFatalityType.Assault)
					{
						var frost = target as Enemy;

						if (frost != null)
						{
							Unit.eDirection d = frost.HeroDistance < 0f ? Unit.eDirection.Right : Unit.eDirection.Left;
							FreezingPoint(d);
						}
					}
				}
				// Success is reported whether or not the roll passed or the mode guards allowed
				// the freeze, so the timer runs either way.
				bSuccess = true;
				break;

			case "Union":
				// bSuccess stays false, so this neither starts the timer nor consumes the
				// first-use flag. UseUnion's additive bonuses apply again on every call.
				UseUnion();
				break;

			case "StatUp":
				// Not first-use guarded, so each successful call adds the stat again.
				UsePassiveStat();
				bSuccess = true;
				break;

			case "WeaponRate":
				SkillManager.Instance.m_fThrowWeaponRate = Value1;
				bSuccess = true;
				break;

			case "Recall":
				m_Effect = EffectManager.Instance.CreateEffect("Effect_SkillRecall", m_Hero.Position);
				m_Effect.transform.parent = m_Hero.ThisTransform;

				// Flags every non-Magic skill, this one included when non-Magic. Clear then puts a
				// flagged skill's counter at Turn instead of 0, so it is ready again immediately.
				foreach (var s in SkillManager.Instance.m_SkillList)
				{
					if (!s.IsMagic)
						s.m_bRecall = true;
				}
				bSuccess = true;
				break;

			case "Miracle":
				{
					if (m_bFirst) {
						m_Effect = EffectManager.Instance.CreateEffect("Effect_SlowAssult", m_Hero.Position);
						m_Effect.transform.parent = m_Hero.ThisTransform;
					}

					// Overrides Turn for every non-Magic skill with Value1. ClearEffect resets the
					// override on all skills except Miracle ones.
					foreach (var s in SkillManager.Instance.m_SkillList) {
						if (!s.IsMagic)
							s.m_MiracleTurn = (int)Value1;
					}
					bSuccess = true;
				}
				break;

			case "Juggler":
				{
					if (m_bFirst) {
						m_Effect = EffectManager.Instance.CreateEffect("Effect_Juggler", m_Hero.Position);
						m_Effect.transform.parent = m_Hero.ThisTransform;
						SkillManager.Instance.m_EnemyGenFactor = Value1;

						// The top speed is saved before the speed is scaled by Value1, so
						// ClearEffect can restore it.
						SkillManager.Instance.m_fSaveTopSpeed = StreamManager.Instance.TopSpeed;
						StreamManager.Instance.Speed *= SkillManager.Instance.m_EnemyGenFactor;
					}

					bSuccess = true;
				}
				break;

			case "EarthQuake":
				
				if (m_bFirst) {
					m_Effect = EffectManager.Instance.CreateEffect("Effect_Earthquake", m_Hero.Position);
					UIEffect.Instance.SuperSkill_TouchButton(true);
					UITheOne.Instance.SetSkillBar(this);
				}

				m_Hero.m_AniController.SetSuperAnimation(3);

				bool bWeaponAttack = true;
				// Kills every living unit in the closest list. A weapon counts only if it is
				// attacking the hero, and each killed enemy plays its deep-impact death.
				foreach (var e in GameManager.Instance.GetClosestList()) {
					bWeaponAttack = e.IsWeapon ? (e as Weapon).IsAttackHero : true;
					if (!e.IsDeath && bWeaponAttack) {
						e.Life = 0;
						e.IsSkillDeath = true;
						e.GetHit();

						Enemy enemy = e as Enemy;
						if(enemy != null) {
							enemy.DeepImpactDeath();
						}
					}
				}

				TimeScaleManager.Instance.SetShake(0.5f, new Vector2(0.05f, 0.05f));
				bSuccess = true;
				break;

			case "Awaken":
				m_Effect = EffectManager.Instance.CreateEffect("Effect_Paradise", m_Hero.Position);
				m_Effect.transform.parent = m_Hero.ThisTransform;

				// Sets each non-Magic skill's counter to its Turn, making it active at once.
				foreach (var s in SkillManager.Instance.m_SkillList) {
					if (!s.IsMagic)
						s.m_iActive = s.Turn;
				}
				bSuccess = true;
				break;

			case "OutsideKill":
					if (m_bFirst) {
						m_Effect = EffectManager.Instance.CreateEffect("Effect_SwordHell", m_Hero.Position);
						m_Effect.transform.parent = m_Hero.ThisTransform;
					}
					
					List<Unit> EnemyList = GameManager.Instance.GetClosestList();
					bool bWeaponAttacks = true;

					foreach (var e in StreamManager.Instance.GetEnemyList()) {
						bWeaponAttacks = e.IsWeapon ? (e as Weapon).IsAttackHero : true;

						// Hits only a ring around the hero: units farther than 2.8 but nearer than
						// 5.4 in absolute distance.
						if (!e.IsDeath && bWeaponAttacks && Util.Abs(e.HeroDistance) < 5.4f && Util.Abs(e.HeroDistance) > 2.8f) {
							e.Life = 0;
							e.IsSkillDeath = true;
							e.GetHit();

							Enemy outsideEnemy = e as Enemy;
							if (outsideEnemy != null) {
								outsideEnemy.DeepImpactDeath();
							}
						}
					}

					bSuccess = true;
					break;

			case "RegenHP":
					if (m_bFirst)
						SkillManager.Instance.m_HpRegenFactor -= Value1 / 100f;
					bSuccess = true;
					break;

			case "ImpactGold":
					if (m_bFirst)
						SkillManager.Instance.m_iImpactGold = (int)Value1;
					bSuccess = true;
					break;

			case "BrawlGold":
					if (m_bFirst)
						SkillManager.Instance.m_iBrawlGold = (int)Value1;
					bSuccess = true;
					break;

			case "ComboBonus":
					if (m_bFirst) {
						// Value2 is the combo count and Value1 the percent rate; both are zeroed
						// in ClearEffect.
						SkillManager.Instance.m_iComboBonusCount = (int)Value2;
						SkillManager.Instance.m_iComboBonusRate = Value1 / 100f;
					}
					bSuccess = true;
					break;

			case "BonusKill":
					if (m_bFirst)
						SkillManager.Instance.m_bThrowMoreKillRate = Value1;
					bSuccess = true;
					break;

			case "TurnDown":
					if (m_bFirst) {
						// 같은 장비는 장착이 안된다고 가정
						foreach(int nID in PlayerInfo.Instance.m_EquipedMystiques) {
							
							// For each equipped mystique whose class equals the target, every
							// ability loses Value1 turns, with a floor of 5. ValueTurn 12 with
							// Value1 4 gives 8, and ValueTurn 7 gives 5. A later Clear(true)
							// restores ValueTurn.
							if(ItemManager.m_Mystiques[nID].m_Info.classType == m_Info.target) {

								foreach(Skill s in ItemManager.m_Mystiques[nID].m_AbilityList) {
									s.m_iActiveMax = Mathf.Max(5, s.ValueTurn - (int)Value1);
								}
							}
						}
					}
					bSuccess = true;
					break;

			case "StunRecover":
					Enemy enemyRcover = target as Enemy;
					if(enemyRcover != null) {
						if(enemyRcover.IsBrawler || enemyRcover.IsColour) {
							// Heals only when the enemy is a brawler or colour type, it is
							// currently hit, and a SlowReaction skill is occupied.
							if(enemyRcover.IsHit && SkillManager.Instance.CheckOccupied("SlowReaction")) {
								m_Hero.Heal(Value1);
								bSuccess = true;
							}
						}
					}
					break;

			case "IncreaseTime":
					foreach (Skill s in SkillManager.Instance.m_SkillList) {
						if (s.Action == m_Info.target) {
							// Computed from the target's base ValueTime, so repeated uses do not
							// stack. A later Clear(true) on that skill restores ValueTime.
							s.m_fActiveTimeMax = s.ValueTime + Value1;
						}
					}
					bSuccess = true;
					break;

			case "StayHeal":
					if (!m_Hero.IsLifeFull) {
						// Collects frame time and heals once per whole second. At 1.3 it heals
						// 1·Value1 and keeps 0.3. The same field is the duration timer, which
						// CheckActiveTime also advances on success.
						m_fActiveTime += Time.deltaTime;

						if (m_fActiveTime > 1f) {
							int inter = (int)m_fActiveTime;
							m_fActiveTime -= inter;
							m_Hero.Heal(inter * Value1);
							bSuccess = true;
						}
					}
					break;

			case "Thorns":
					// Value1 is the proc chance passed to Util.CheckProbability; success sets up
					// the iron-fist movement.
					if (Util.CheckProbability(Value1) &&
							!BonusManager.IsActive &&
							m_Hero.m_FatalityType != Character.eFatalityType.Assault &&
							!SpecialAttackManager.Instance.IsTheOneActive) {
						GameManager.Instance.IronFistMove = 3f;
						SkillManager.Instance.IronFistTime = 1f;
						bSuccess = true;
					}
					break;

			case "StylePoint":
					// Adds a percent point bonus whenever the hero's attack style name equals the
					// target. With no success flag set, each call adds again.
					if(m_Hero.AttackStyle.ToString() == m_Info.target) {
						SkillManager.Instance.m_PassiveStat.m_fPointFactor += Value1 / 100f;
					}
					break;

			case "StyleMoney":
					if (m_Hero.AttackStyle.ToString() == m_Info.target) {
						SkillManager.Instance.m_PassiveStat.m_fMoneyFactor += Value1 / 100f;
					}
					break;

			case "Blizzard":
					if (m_bFirst) {
						// Setup runs once; BlizzardClear in ClearEffect undoes the stream and
						// speed changes.
						BlizzardActive();
					}

					bSuccess = true;
					break;

			case "Avatar":
					if (m_bFirst) {
						AvatarPoint();
					}

					// The avatar effect is refreshed on every call with Value1 passed as its
					// count.
					EffectManager.Instance.SetEffectAvatar((Vector2)m_Hero.Position, (int)Value1);
					bSuccess = true;
					break;

			case "HaveSmash":
					// The Have actions set a flag and a factor but never report success, so they
					// start no timer.
					SkillManager.Instance.m_bHaveSmash = true;
					SkillManager.Instance.m_fSmashPointFactor = Value1 / 100f;
					break;

			case "HaveFatality":
					SkillManager.Instance.m_bHaveFatality = true;
					SkillManager.Instance.m_fFatalityPointFactor = Value1 / 100f;
					break;

			case "HaveLastHit":
					SkillManager.Instance.m_bHaveLastHit = true;
					SkillManager.Instance.m_fLastHitPointFactor = Value1 / 100f;
					break;

			case "HavePickWeapon":
					SkillManager.Instance.m_bHavePickWeapon = true;
					SkillManager.Instance.m_iPickWeaponPoint = (int)Value1;
					break;

			case "Berserk":
					if (m_bFirst) {
						// Switches on auto play with a 0.1 response time; ClearEffect switches it
						// off.
						AutoPlayer.Instance.m_bAutoPlayMode = true;
						AutoPlayer.Instance.m_autoPlayResponseTime = 0.1f;

						m_Effect = EffectManager.Instance.CreateEffect("Effect_Aura_Purpple");
						m_Effect.transform.parent = m_Hero.ThisTransform;
						m_Effect.transform.localPosition = new Vector3(0f, 0.7f, 0f);
						m_Effect.transform.localScale = Vector3.one;

						UITheOne.Instance.SetSkillBar(this);
					}
					bSuccess = true;
					break;
			case "Guillotine":

					if (m_bFirst) {
						GameManager.Instance.StartEnemyRunawaySetup();

						m_Effect = EffectManager.Instance.CreateEffect("Effect_Guilloutine", m_Hero.Position);

						UIEffect.Instance.SuperSkill_TouchButton(true);
						UITheOne.Instance.SetSkillBar(this);
					}
					else {
						// On later calls, each animation in the existing effect is rewound to its
						// start and replayed.
						if (m_Effect != null) {
							foreach (var al in m_Effect.GetComponentsInChildren<Animation>()) {
								al.Stop();
								m_Effect.SampleAnimation(al.clip, 0f);
								al.Play();
							}
						}
						m_Hero.m_AniController.SetSuperAnimation(5);
					}
					bSuccess = true;
					break;
		}

		if (bSuccess)
		{
			// The first success consumes the flag and, except for passives, shows the skill name.
			// int.Parse throws if Info.index is not an integer.
			if(m_bFirst)
			{
				m_bFirst = false;
				if(m_ActiveType != eActiveType.Passive) {
					UIFlyIn.Instance.Fly_In_Skills(int.Parse(Info.index), Locale.Get(Info.name));
				}
			}
			

			// Each successful Use advances the duration by one frame, so a skill called every
			// frame times out after m_fActiveTimeMax seconds.
			CheckActiveTime();
		}

		return bSuccess;
	}

	// 발현되는 statement
	public void CheckActiveTime()
	{
		m_fActiveTime += Time.deltaTime;

		// A zero m_iActiveMax means the skill never clears on its own.
		if (m_fActiveTime > m_fActiveTimeMax)
			if (m_iActiveMax != 0) {
				Clear();
			}
	}
	
	// Skill 관련된 Effect,변수값이 사라져야 ures해짐으로 아래부분에서 해결함.
	private void ClearEffect()
	{
		// Resetting the flags here lets the next activation redo its one-time setup and ends any
		// pending Recall.
		m_bFirst = true;
		m_bRecall = false;

		if (m_Effect != null)
		{
			EffectManager.Instance.DestroyEffect(m_Effect, 0f);
			m_Effect = null;
		}

		// Undoes the global changes made by Use, per action. Actions without a case here, such as
		// StatUp or the Have actions, keep their changes.
		switch (m_Info.action)
		{
			case "Range":
				BackgroundManager.Instance.SetLightUpEffect(false, 0f);

				break;

			case "Unarmed":
				m_Hero.SetUnarmed(false);
				break;

			case "SlowSpeed":
				if (m_Info.target == "Enemy") {
					SkillManager.Instance.EnemySlowFactor = 1f;
				}
				break;

			case "SlowReaction":

				// The reaction factor is refreshed before it is copied back onto the living
				// enemies.
				StreamManager.Instance.UpdateReactionFactor();

				foreach (var e in StreamManager.Instance.GetEnemyList()) {
					var monster = e as Enemy;
					if (monster != null) {
						if (!monster.IsDeath) {
							monster.m_fHitTimerMax = StreamManager.Instance.m_fReactionFactor;
						}
					}
				}
				break;

			case "GreyOut":
				GameManager.Instance.SetSpecialMode(false, true, false);

				EffectManager.Instance.SetGrayMode(false);
				break;

			case "ClosestMoney":
				SkillManager.Instance.m_fClosestMoneyLength = 0f;
				SkillManager.Instance.m_fClosestMoneyFactor = 1f;
				break;

			case "WeaponRate":
				SkillManager.Instance.m_fThrowWeaponRate = 1f;
				break;

			case "Miracle":
				foreach (var s in SkillManager.Instance.m_SkillList) {
					if (s.Action != "Miracle")
						s.m_MiracleTurn = 0;
				}
				break;

			case "Juggler":
				StreamManager.Instance.TopSpeed = SkillManager.Instance.m_fSaveTopSpeed;
				// Restores the saved top speed. Speed itself returns to the saved value only
				// during a bonus, and is 0 otherwise.
				StreamManager.Instance.Speed = (BonusManager.IsActive) ? SkillManager.Instance.m_fSaveTopSpeed : 0f;
				SkillManager.Instance.m_EnemyGenFactor = 1f;
				break;

			case "EarthQuake":
				UITheOne.Instance.SetTheOneProgress_Bar(false);
				UIEffect.Instance.SuperSkill_TouchButton(false);
				break;

			case "RegenHP":
				SkillManager.Instance.m_HpRegenFactor = 1f;
				break;
			
			case "ImpactGold":
				SkillManager.Instance.m_iImpactGold = 0;
				break;

			case "BrawlGold":
				SkillManager.Instance.m_iBrawlGold = 0;
				break;

			case "ComboBonus":
				SkillManager.Instance.m_iComboBonusCount = 0;
				SkillManager.Instance.m_iComboBonusRate = 0f;
				break;

			case "BonusKill":
				SkillManager.Instance.m_bThrowMoreKillRate = 1f;
				break;

			case "Blizzard":
					BlizzardClear();
					m_Hero.m_AniController.SetSuperAnimationStop();
					break;

			case "Avatar":
					AvatarClear();
					break;

			case "Berserk":
					AutoPlayer.Instance.m_bAutoPlayMode = false;
					GameManager.Instance.StartEnemyRunawaySetup();
					m_Hero.m_AniController.SetSuperAnimationStop();
					UITheOne.Instance.SetTheOneProgress_Bar(false);
					break;

			case "Guillotine":
					UITheOne.Instance.SetTheOneProgress_Bar(false);
					UIEffect.Instance.SuperSkill_TouchButton(false);
					GameManager.Instance.StartEnemyRunawaySetup();

					StreamManager.Instance.SetStreamAttackDelay(0.5f); // set defeult delay
					m_Hero.m_AniController.SetSuperAnimationStop();
					break;
		}
	}

	public void AvatarClear() {
		// Same speed restore as Juggler, plus removal of the leaf-storm effect and the super-skill
		// UI.
		StreamManager.Instance.TopSpeed = SkillManager.Instance.m_fSaveTopSpeed;
		StreamManager.Instance.Speed = (BonusManager.IsActive) ? SkillManager.Instance.m_fSaveTopSpeed : 0f;
		SkillManager.Instance.m_EnemyGenFactor = 1f;
		EffectManager.Instance.ClearEffectLeafStorm();
		UIEffect.Instance.SuperSkill_TouchButton(false);
		UITheOne.Instance.SetTheOneProgress_Bar(false);
	}

	// blizzard clear
	public void BlizzardClear() {
		// Undoes BlizzardActive: the stream runs again, enemies walk instead of run, and speed
		// returns to its saved top value.
		UITheOne.Instance.SetTheOneProgress_Bar(false);
		EffectManager.Instance.ClearEffectBlizzard((Vector2)m_Hero.Position);
		GameManager.Instance.SetStreamStop(false);
		StreamManager.Instance.m_IsSkillRunIdle = false;

		StreamManager.Instance.TopSpeed = SkillManager.Instance.m_fSaveTopSpeed;
		StreamManager.Instance.Speed = (BonusManager.IsActive) ? SkillManager.Instance.m_fSaveTopSpeed : 0f;

		DropObjManager.Instance.ClearFreezDeathList();
		StreamManager.Instance.SetStreamEnemyIdle(Character.eIdleType.Walk);
	}

	/// <summary>
	/// bInit recomputes both maxima from the current Level, which drops TurnDown and IncreaseTime
	/// changes made to this skill.
	/// </summary>
	public void Clear(bool bInit = false)
	{
		if (bInit)
		{
			m_iActiveMax = ValueTurn;
			m_fActiveTimeMax = ValueTime;
		}

		// m_bRecall is read here before ClearEffect resets it. A recalled skill therefore restarts
		// at Turn (already active), and any other restarts at 0.
		m_iActive = bInit || !m_bRecall ? 0 : Turn;
		m_fActiveTime = 0f;

		// Passive and Death skills keep their effects on a normal clear; only an init clear
		// removes them.
		if (bInit || (m_Info.activeType != "Passive" && m_Info.activeType != "Death"))
			ClearEffect();
	}

	public void Cancel()
	{
		// Does nothing unless the skill has reached its turn count.
		if (IsActive)
			Clear(false);
	}

	public void SkipFirstUsing() {
		// Makes the next successful Use skip its one-time setup and the name fly-in.
		m_bFirst = false;
	}

	// the use of stat ( things not release )
	private void UsePassiveStat() {

		// Most targets take Value1 as a percent (20 adds 0.2). HP, MystiqueHeal and MissDelay add
		// Value1 unchanged, and an unknown target changes nothing.
		switch (m_Info.target) {
			case "HP": SkillManager.Instance.m_PassiveStat.m_fLife += Value1;  break;
			case "DEF": SkillManager.Instance.m_PassiveStat.m_fDef += (Value1 / 100f);  break;
			case "Dodge": SkillManager.Instance.m_PassiveStat.m_fDodge += (Value1 / 100f);  break;

			case "Point": SkillManager.Instance.m_PassiveStat.m_fPointFactor += (Value1 / 100f);  break;
			case "Money": SkillManager.Instance.m_PassiveStat.m_fMoneyFactor += (Value1 / 100f);  break;
			case "Exp": SkillManager.Instance.m_PassiveStat.m_fExpFactor += (Value1 / 100f);  break;
			case "Heal": SkillManager.Instance.m_PassiveStat.m_fHealFactor += (Value1 / 100f);  break;
			case "Fever": SkillManager.Instance.m_PassiveStat.m_fTimeFactor += (Value1 / 100f);  break;
			case "WeaponUsePoint": SkillManager.Instance.m_PassiveStat.m_fWeaponUsePoint += (Value1 / 100f);  break;

			case "MystiqueHeal": SkillManager.Instance.m_PassiveStat.m_fMystiqueHeal += (Value1);  break;
			case "FreeheatPoint": SkillManager.Instance.m_PassiveStat.m_fFreeheatPointFactor += (Value1 / 100f);  break;
			case "BallUsePoint": SkillManager.Instance.m_PassiveStat.m_fBallUsePoint += (Value1 / 100f);  break;
			case "TheOneGage": SkillManager.Instance.m_PassiveStat.m_fTheOneGageFactor += (Value1 / 100f);  break;
			case "FistPoint": SkillManager.Instance.m_PassiveStat.m_fFistPoint += (Value1 / 100f);  break;
			case "GreyPoint": SkillManager.Instance.m_PassiveStat.m_fGreyPointFactor += (Value1 / 100f);  break;
			case "GreyMoney": SkillManager.Instance.m_PassiveStat.m_fGreyMoneyFactor += (Value1 / 100f);  break;

			case "MissDelay": SkillManager.Instance.m_PassiveStat.m_fMissDelay += (Value1); break;
		}
	}

	private void KillClosestList() {
		bool bWeaponAttack = true;
		// Weapons are killed only when they are attacking the hero. Every other living unit is
		// killed, marked as a skill death and hit.
		foreach (var e in GameManager.Instance.GetClosestList()) {
			bWeaponAttack = e.IsWeapon ? (e as Weapon).IsAttackHero : true;
			if (!e.IsDeath && bWeaponAttack) {
				e.Life = 0;
				e.IsSkillDeath = true;
				e.GetHit();

				Enemy enemy = e as Enemy;
				if (enemy != null) {
					enemy.DeepImpactDeath();
				}
			}
		}
	}

	private void AvatarPoint() {
		SkillManager.Instance.m_EnemyGenFactor = Value1;

		// The top speed is saved so AvatarClear can restore it, but speed itself is not changed
		// here.
		SkillManager.Instance.m_fSaveTopSpeed = StreamManager.Instance.TopSpeed;

		EffectManager.Instance.SetEffectLeafStormAvatar((Vector2)m_Hero.Position);
		UIEffect.Instance.SuperSkill_TouchButton(true);
		UITheOne.Instance.SetSkillBar(this);

		m_Hero.m_AniController.SetSuperAnimation(2);
	}

	private void BlizzardActive() {
		TimeScaleManager.Instance.TimeSlowEnd();

		// blizzard effect
		EffectManager.Instance.SetEffectBlizzard((Vector2)m_Hero.Position);

		// The top speed must be saved before the stream stops, so BlizzardClear can restore it.
		SkillManager.Instance.m_fSaveTopSpeed = StreamManager.Instance.TopSpeed;
		GameManager.Instance.SetStreamStop(true);
		StreamManager.Instance.m_IsSkillRunIdle = true;
		// Enemies run at Value1 times the top speed; 0.5 halves it.
		StreamManager.Instance.Speed = StreamManager.Instance.TopSpeed * Value1;

		GameManager.Instance.StartEnemyRunawaySetup();
		UITheOne.Instance.SetSkillBar(this);

		m_Hero.m_AniController.SetSuperAnimation(4);
		StreamManager.Instance.SetStreamEnemyIdle(Character.eIdleType.Run);
	}

	private void FreezingPoint(Unit.eDirection dir) {
		m_Hero.Flip(dir, true);

		m_Hero.m_AniController.SetSuperAnimation(0);

		GameObject fx = EffectManager.Instance.CreateEffect("Effect_Frozen", m_Hero.Position, m_Hero.FlipTaget.rotation);
		ParticleSystem system = fx.GetComponentInChildren<ParticleSystem>();
		// The particle start rotation takes radians, so the hero's facing in degrees is converted.
		system.startRotation = m_Hero.FlipTaget.eulerAngles.y * Mathf.Deg2Rad;
		SpriteRenderer re = fx.GetComponentInChildren<SpriteRenderer>();
		re.transform.rotation = Quaternion.Euler(0f, m_Hero.FlipTaget.eulerAngles.y, 0f);

		SoundManager.Instance.SoundPlay("ice_cast", -1);

		// Sets the shared super flag, like DeepImapact.
		SkillManager.Instance.IsSuper = true;
	}

	private void DeepImapact() {
		m_Hero.m_AniController.SetSuperAnimation(1);

		EffectManager.Instance.CreateEffect("Effect_DeepImpact_Particle", m_Hero.Position);

		TimeScaleManager.Instance.SetZoomEffect(true, 0f, 6f);
		SoundManager.Instance.SoundPlay("dodge", -1);

		SkillManager.Instance.IsSuper = true;
	}

	// Must same classType on equiped
	public bool CheckUnion() {
		// Returns false for any non-Union action.
		if (Action == "Union") {
			// Mantis and Drunken require at least one Physical, one Illusion and one Weapon
			// mystique to be equipped.
			if (m_Info.target == "Mantis" || m_Info.target == "Drunken") {
				bool bPhyical = false, bIllusion = false, bWeapon = false;
				foreach (var nItemID in PlayerInfo.Instance.m_EquipedMystiques) {
					Item item = ItemManager.m_Mystiques[nItemID];
					if (item.m_Info.classType == "Physical")
						bPhyical = true;
					else if (item.m_Info.classType == "Illusion")
						bIllusion = true;
					else if (item.m_Info.classType == "Weapon")
						bWeapon = true;
				}

				if (bPhyical && bIllusion && bWeapon)
					return true;
			}
			else {
				// Any other target needs one equipped mystique whose class equals the target.
				foreach (var nItemID in PlayerInfo.Instance.m_EquipedMystiques) {
					Item item = ItemManager.m_Mystiques[nItemID];
					if (item.m_Info.classType == m_Info.target)
						return true;
				}
			}
		}

		return false;
	}

	private void UseUnion() {

		bool bUnion = CheckUnion();

		switch (m_Info.target) {
			case "Mantis": 
					if(bUnion)
						SkillManager.Instance.m_PassiveStat.m_fDodge += Value1  / 100f; 
					break;

			case "Drunken":
					// Assigned rather than added, so a call without the union resets the rate to
					// 0. The other cases add their bonus on every call.
					SkillManager.Instance.m_fRevivalAddRate = (bUnion) ? Value1 : 0f;
					break;

			case "Weapon":
					if (bUnion) {
						SkillManager.Instance.m_PassiveStat.m_fPointFactor += Value1 / 100f;
					}
					break;

			case "Illusion":
					if (bUnion) {
						SkillManager.Instance.m_PassiveStat.m_fPointFactor += Value1 / 100f;
						SkillManager.Instance.m_PassiveStat.m_fDodge += Value2 / 100f;
					}	
					break;

			case "Physical":
					if (bUnion) {
						SkillManager.Instance.m_PassiveStat.m_fPointFactor += Value1 / 100f;
						SkillManager.Instance.m_PassiveStat.m_fDef += Value2 / 100f;
					}
					break;

		}
	}

};
	#endregion
