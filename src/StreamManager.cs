/*
 * Runs the stream of enemies that approach the hero from both sides. Update spawns enemies on a
 * timer until the stage's enemy total is accounted for, and raises stream speed as kills grow.
 * Each new enemy gets a type from a cycling queue, a life count, weapons, hats and slow-dodge
 * flags. m_EnemyList is shared with other code through InsertUnit, RemoveUnit and GetEnemyList,
 * and NudgeEnemy expects it to stay ordered by x. Init must run after player data loads and before
 * any spawn, because it builds the type queue that CreateEnemy reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class StreamManager : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component has started.
    /// </summary>
    public static StreamManager Instance = null;
	/// <summary>
	/// Holds enemies and flying weapons together. Left-side spawns go to the front, right-side
	/// spawns to the back, and InsertUnit keeps x order, which NudgeEnemy relies on.
	/// </summary>
	List<Unit> m_EnemyList = new List<Unit>();

	Ball m_Ball;
	public GameObject m_EnemyPrefab;
    public GameObject m_BallObject;

	int m_iPickCounter = 0;
	float m_Speed = 0f;
    float m_fSpeedTop = 0f;

    public bool m_bStreamStop = false;

    static int m_Slow = 0;
    /// <summary>
    /// The spawn timer and its threshold are static and Init does not reset them, so their values
    /// carry over between streams.
    /// </summary>
    static float m_Delay_Max = 0f;
    static float m_Delay = 0f;
    /// <summary>
    /// Only grows; each spawned object is named with the next value.
    /// </summary>
    static int iNum = 0;
    float m_WeaponDelay = 0f;
    float m_HatDelay = 0f;
    float m_BrawlDelay = 0f;
    int m_iHealDelayCount = 0;
	/// <summary>
	/// The drop countdown restarts from this value, in seconds, each time it runs out.
	/// </summary>
	float m_DropDelayTimeDefault = 5f;
    float m_DropDelayTimeDefault_SmashMode = 1f;
    float m_DropDelayTime = 0f;
    /// <summary>
    /// Each enemy reads this in Init. UpdateReactionFactor keeps it between 0.16 and 0.5, except 1
    /// under SlowReaction and 0.33 during a bonus.
    /// </summary>
    public float m_fReactionFactor = 0f;
    float m_fSlowDodgeDelay = 0f;

    /// <summary>
    /// Counts down once per eligible colour enemy; at zero one of them gets SlowDodge.
    /// </summary>
    int m_iSlowDodgeCounter = 0;

	/// <summary>
	/// Total enemies for the stream, set by SetStreamEnemy and used to stop spawning and to scale
	/// speed.
	/// </summary>
	int m_iEnemyMax = 0;
	int m_iDropObjMax = 0;
    /// <summary>
    /// While above zero, Update skips spawning and movement logic; it counts down in unscaled time.
    /// </summary>
    public float fAttackDelay = 0f;

    public bool m_IsSkillRunIdle = false;

    /// <summary>
    /// Used as a ring: DequeueEnemey moves the front entry to the back.
    /// </summary>
    private List<StageInfo.EnemyDesc> m_enemyTypeQueue;

    /// <summary>
    /// Enemies not yet spawned: with a max of 20, 12 kills and 3 alive it gives 5. Weapons in the
    /// list are not counted.
    /// </summary>
    public int iRemainEnemy
    {
        get
        {
            return m_iEnemyMax - (GameManager.Instance.KillCount + GetEnemyCountAlive());
        }
    }

    public float Speed
    {
        get
        {
            return m_Speed;
        }
        set
        {
			m_Speed = value;
        }
    }

    public float TopSpeed
    {
        get
        {
			return m_fSpeedTop;
        }
        set
        {
            m_fSpeedTop = value;
        }
    }

    public List<Unit> GetEnemyList()
    {
        return m_EnemyList;
    }
	
	public Ball GetBall
	{
		get 
		{
			return m_Ball;
		}
	}

	public int EnemyMax
	{
		get
		{
			return m_iEnemyMax;
		}
	}
		
	public int DropObjMax
	{
		get
		{
			return m_iDropObjMax;
		}
	}
			
	/// <summary>
	/// Clearing this allows SetWeaponToEnemy to create a ball again, since it only makes one while
	/// m_Ball is null.
	/// </summary>
	public void SetBallAsNull()
	{
		m_Ball = null;
	}

    // Use this for initialization
    void Start()
    {
        Instance = this;
        
        if (GameManager.Instance != null)
			GameManager.Instance.m_StreamManager = this;

		m_DropDelayTime = m_DropDelayTimeDefault;
    }

    /// <summary>
	/// Creates the enemy position.
	/// </summary>
	/// <returns>The enemy position.</returns>
	/// <param name="vHeroPos">V hero position.</param>
	/// <param name="iDir">direction. 1 is right</param>
	public Vector3 CreateEnemyPosition(Vector3 vHeroPos, int iDir = 0)
	{
		
		// Starts 7.04 units from the hero, moves out past the farthest unit on that side, then
		// adds a random gap shrunk by the enemy generation factor. With iDir 0 no step applies and
		// the hero position comes back.
		Vector3 vStart = vHeroPos;
		
		vStart.x += (7.04f * iDir);
		
        for (int i = 0; i < m_EnemyList.Count; i++ )
        {
            float fUnitX = m_EnemyList[i].Position.x;
            
            // Example: hero at 0, iDir 1 and a unit at 10 give a start of 10, so the new enemy
            // always spawns beyond the existing crowd.
            if ((fUnitX > vStart.x && iDir > 0) || (fUnitX < vStart.x && iDir < 0))
                vStart.x = fUnitX;
        }

        vStart.x += (Random.Range(Config.Instance.EnemyMinDistance, Config.Instance.EnemyMaxDistance) * iDir) / SkillManager.Instance.m_EnemyGenFactor;

		return vStart;
	}

    private Enemy.eEnemyType DequeueEnemey()
    {
        // Throws on an empty queue, and on a null one if Init did not build it.
        StageInfo.EnemyDesc enemyDesc = m_enemyTypeQueue[0];
        m_enemyTypeQueue.RemoveAt(0);
        m_enemyTypeQueue.Add(enemyDesc);
        return enemyDesc.type;
    }

    private Enemy.eEnemyType GetCurrentEnemyType()
    {
        Enemy.eEnemyType type = DequeueEnemey();
        return type;
    }

    public void CreateEnemy(int count, int iDir = 0)
    {
        for ( int i = 0; i < count; i++ )
        {
            // Chosen only once, because iDir is overwritten: every enemy in one call comes from
            // the same side.
            if (iDir == 0)
                iDir = Random.Range(0, 2) == 0 ? 1 : -1;

            Vector3 vPos = CreateEnemyPosition(GameManager.Instance.m_Hero.Position, iDir);

            Enemy.eEnemyType type = GetCurrentEnemyType();

            // Each override runs in turn; the mode checks run last, so they win over GreyOut and
            // the healer rule.
            if (SkillManager.Instance.CheckOccupied("GreyOut"))
            {
                if(type == Enemy.eEnemyType.Colour || type == Enemy.eEnemyType.Brawler)
                {
                    type = Enemy.eEnemyType.Normal;
                }
            }

            if (!GameMode.CheckHealSpawn && type == Enemy.eEnemyType.Healer)
            {
                type = Enemy.eEnemyType.Normal;
            }

            if (GameMode.m_Mode == GameMode.eMode.BossRound)
            {
                type = Enemy.eEnemyType.Colour;
            }
            else if (GameMode.m_Mode == GameMode.eMode.DefenderRound)
            {
                type = Enemy.eEnemyType.Normal;
            }
            else if (BonusManager.IsActive && GameMode.IsSuvival)
            {
                type = Enemy.eEnemyType.Normal;
            }

            // A Defender round makes every enemy a thrower; elsewhere only Normal enemies can be,
            // and never during a bonus or boss.
            bool isThrower = (type == Enemy.eEnemyType.Normal && Config.Instance.CheckThrowerRate() && !BonusManager.IsActive && !BossManager.IsActive) || GameMode.m_Mode == GameMode.eMode.DefenderRound;
            Enemy enemyNew = CreateEnemy(vPos, type, isThrower, iDir);


            // Bonus and boss enemies get no weapons, hats or slow dodge; only regular enemies go
            // through the three setters.
            if (BonusManager.IsActive)
            {
                enemyNew.m_AniController.SetIdleAnimation(Character.eIdleType.Run);

                if (type != Enemy.eEnemyType.Healer)
                    enemyNew.CurColor = Color.black;
            }
            else if (BossManager.IsActive)
            {
                // Set one below the boss's life.
                enemyNew.BossLife = BossManager.Instance.Life - 1;

            }
            else
            {
                SetWeaponToEnemy(enemyNew);
                SetHatToEnemy(type, enemyNew);
                SetSlowDodge(enemyNew);
            }
            
            if (m_IsSkillRunIdle)
                enemyNew.m_AniController.SetIdleAnimation(Character.eIdleType.Run);
        }
    }

    public Enemy CreateEnemy(Vector3 vPos, Enemy.eEnemyType type, bool isThrower, int iDir)
    {
        // Normal and healer enemies keep one life.
        int iLife = 1;

        if (type == Enemy.eEnemyType.Colour)
        {
            if (BossManager.IsActive)
                iLife = Config.m_CurInfo.colourMaxLifeCount;
            else if (TutorialUICustom.Instance.m_InGameActive)
                iLife = 2; // the lesson's enemy: the right tap, its jump, the left tap
            else
                iLife = Random.Range(2, Config.m_CurInfo.colourMaxLifeCount+1);

        }
        else if ( type == Enemy.eEnemyType.Brawler )
        {
            if(!PlayerInfo.Instance.m_Tutorial_Brawler)
            {
                iLife = 4;
            }
            else if(BonusManager.IsActive)
            {
                iLife = Config.m_CurInfo.brawlerMaxLifeCount;
            }
            else
            {
                iLife = Random.Range(4, Config.m_CurInfo.brawlerMaxLifeCount+1);
            }

            // Caps brawler life at 25, whatever the configured maximum.
            iLife = Mathf.Min(iLife, 25);
        }

        // Taken from CharacterPool rather than created fresh, so Init must set every field the
        // enemy needs.
        GameObject enemyNew = CharacterPool.Instantiate(m_EnemyPrefab);
        Enemy enemyScript = enemyNew.GetComponent<Enemy>();			
        enemyScript.Init(vPos, type, iLife, m_fReactionFactor, isThrower);

        enemyNew.name = "Enemy" + iNum++;

        // The check prevents a pooled object that is still listed from being added twice.
        if (!m_EnemyList.Contains(enemyScript))
        {
            // Front for left spawns, back for right spawns, matching CreateEnemyPosition, which
            // places them beyond every existing unit.
            if (iDir < 0)
                m_EnemyList.Insert(0, enemyScript);
            else
                m_EnemyList.Add(enemyScript);
        }

        return enemyScript;
    }
	
	public void InsertUnit(Unit unit)
    {
        if (!m_EnemyList.Contains(unit))
        {
            bool isInserted = false;
            // Inserts before the first unit with a greater x; ties go after, and a unit beyond all
            // others goes last.
            for (int i = 0; i < m_EnemyList.Count; i++)
            {
                if (unit.Position.x < m_EnemyList[i].Position.x)
                {
                    m_EnemyList.Insert(i, unit);
                    isInserted = true;
                    break;
                }
            }
            if (!isInserted)
                m_EnemyList.Add(unit);
        }
		// Runs even when the unit was already listed.
		GameManager.Instance.CheckEnemyInZone();
    }
    
    public void RemoveUnit(Unit unit)
    {
        if (m_EnemyList.Contains(unit))
            m_EnemyList.Remove(unit);
    }

    bool IsNetwork
    {
        get
        {
            // Uses Unity's legacy Network API; spawning in Update is skipped while acting as
            // client or server.
            return Network.isClient || Network.isServer;
        }
    }

    float trapTimer = 0f;
    private void UpdateTrapSystem()
    {
        if (GameMode.m_Mode == GameMode.eMode.TrapRound &&
           !GameManager.Instance.GameFinished &&
           !BonusManager.IsSetup && !BrawlController.IsBrawling)
        {
            // The timer holds its value while the round's conditions fail, so it pauses rather
            // than resets.
            trapTimer += Time.deltaTime;

            if (trapTimer > 3f)
            {
                trapTimer = 0f;
                // The pillar lands 1 to 5 units from the hero, on either side with equal chance.
                Vector3 tempPos = Vector3.right * Random.Range(1f, 5f);
                GameObject pillar = EffectManager.Instance.CreateEffect("FirePillar",
                    GameManager.Instance.m_Hero.Position + (Util.CheckProbability(50f) ? tempPos : -tempPos));
                pillar.animation.Play();
            }
        }
    }

    int GetAssaultEnemyCount
    {
        get
        {
            int count = 0;
            // Reports one extra enemy when the hero's fatality is Assault and one kill remains, so
            // Update stops spawning. Example: max 10, kills 9 gives 1.
            if (GameManager.Instance.m_Hero.m_FatalityType == Character.eFatalityType.Assault && m_iEnemyMax-GameManager.Instance.KillCount == 1)
                count = 1;
            return count;
        }
    }

    int GetActiveEnemyCount
    {
        get
        {
            switch (GameMode.m_Mode)
            {
                case GameMode.eMode.BossRound:
                    // Counts everything listed, including weapons.
                    return GetEnemyList().Count; //gets all enemy and weapons.
                case GameMode.eMode.DefenderRound:
                    return GetEnemyCountAlive() + GetWeaponCountAlive();
                default:
                    return GetEnemyCountAlive(); //gets current enemy alive.
            }
        }
    }

    void Update()
    {
        UpdateTrapSystem();
		// Nothing below runs while a special attack, a delayed strike or the attack delay holds
		// the stream, except the attack-delay countdown at the end.
		if(GameManager.Instance != null
            && GameManager.Instance.m_IsGameStart
            && !SpecialAttackManager.Instance.IsTheOneActive
            && !GameManager.Instance.m_Hero.m_IsDelayedStrikeActive
            && !GetStreamAttackDelay())
		{
			UpdateSpeed();
            UpdateReactionFactor();



			if(!TutorialUICustom.Instance.m_InGameActive)
			{



                // Smash rounds and survival bonuses always spawn. Otherwise spawning continues
                // while kills, alive units and the Assault extra stay below the max: 6 kills, 3
                // alive and max 10 give 9, so it continues.
                if (GameMode.m_Mode == GameMode.eMode.SmashRound || m_iEnemyMax > GameManager.Instance.KillCount + GetActiveEnemyCount + GetAssaultEnemyCount ||
                    (BonusManager.IsActive && GameMode.IsSuvival))
				{
					m_Delay += Time.deltaTime;
                    m_fSlowDodgeDelay += Time.deltaTime;

                    if (GameMode.m_Mode != GameMode.eMode.DefenderRound //do not spawn while in defender mode
                        && !BonusManager.IsSetup && !BonusManager.IsActive)
					{
						m_DropDelayTime -= Time.deltaTime;

                        // Every 5 seconds the drop list is reset and up to 10 drop objects are
                        // requested.
                        if (m_DropDelayTime < 0f)
						{
							m_DropDelayTime = m_DropDelayTimeDefault;
                            DropObjManager.Instance.SetObjectArraylist(false);
							DropObjManager.Instance.Add(10, false);
						}
					}

                    // Weapon, brawl and hat timers freeze during a brawl.
                    if (!BrawlController.IsBrawling)
                    {
                        m_WeaponDelay += Time.deltaTime;
					    m_BrawlDelay -= Time.deltaTime;
                        m_HatDelay += Time.deltaTime;
                    }

                    // The threshold is divided by the generation factor: a delay of 2 with a
                    // factor of 2 spawns after 1 second. The list count includes weapons, so
                    // thrown weapons also use up the cap.
                    if (!IsNetwork && m_EnemyList.Count < Config.Instance.enemyMaxCount && m_Delay > m_Delay_Max / SkillManager.Instance.m_EnemyGenFactor)
					{
                        // Returns from Update entirely, so NudgeEnemy and the attack-delay
                        // countdown also skip this frame.
                        if (!GameMode.IsSuvival && BonusManager.IsActive && iRemainEnemy == 1 && m_EnemyList.Count > 0)
                            return;

						SetCreateEnemy();
						
						if(SkillManager.Instance.CheckOccupied("SlowAssault"))
							m_Delay_Max = Config.Instance.SpawnMaxDelay;
						else
						{
							// Faster streams spawn sooner: with SpeedMin 2 and a speed of 4,
							// fFactor is 0.5 and the delay is halved.
							float fFactor = Config.Instance.SpeedMin / Mathf.Clamp(Speed , Config.Instance.SpeedMin, Config.Instance.SpeedMax);
							m_Delay_Max = Config.Instance.GetSpawnDelay() * fFactor;
						}
						m_Delay=0f;

					}
				}
			}

			// Runs every unpaused frame, even in the tutorial, where spawning is off.
			NudgeEnemy(m_EnemyList);
		}

        if (fAttackDelay > 0f)
        {
            // Unscaled time, so the delay still ends while time scale is slowed.
            fAttackDelay -= Time.unscaledDeltaTime;
            if (fAttackDelay <= 0f)
            {
                fAttackDelay = 0f;
            }
        }
    }


    public Enemy SetTutorialEnemy(int iNum)
    {
		Enemy.eEnemyType type = Enemy.eEnemyType.Normal;
        // Values other than 0 to 2 fall back to Normal.
        switch (iNum)
        {
            case 0:
				type = Enemy.eEnemyType.Normal;
				break;

            case 1:
                type = Enemy.eEnemyType.Colour;
                break;

            case 2:
                type = Enemy.eEnemyType.Brawler;
                break;
        }

		// Tutorial enemies always come from the right and never throw.
		Vector3 vPos = CreateEnemyPosition(GameManager.Instance.m_Hero.Position, 1);
        Enemy enemyNew = CreateEnemy(vPos, type, false, 1);

        if(iNum != 2) //Brawl has its own Ribbon.
            enemyNew.m_bRibbonActive = true;

        return enemyNew;
    }

    public void SetCreateEnemy()
    {
        int iDir = Random.Range(0, 2) == 0 ? 1 : -1;
        CreateEnemy(1, iDir);
    }
    
    void UpdateSpeed()
    {
        if (!m_bStreamStop)
        {

            // During a survival bonus speed starts at least at the top speed and keeps climbing
            // with no cap.
            if (BonusManager.IsActive && GameMode.IsSuvival)
            {
                if (m_Speed < m_fSpeedTop)
                    m_Speed = m_fSpeedTop;

                m_Speed += Config.Instance.bonusSpeedFactor * Util.SafeRealTime();
            }
            else if (m_Ball != null && m_Ball.IsActive)
            {
                // While a ball is active the stream runs at half top speed.
                m_Speed = m_fSpeedTop / 2;
            }
            else if (m_Speed < m_fSpeedTop)
            {
                // Climbs at 3 units per real second until it reaches the top speed.
                m_Speed += 3 * Util.SafeRealTime();
                m_Speed = Mathf.Min(m_Speed, m_fSpeedTop);
            }
            else
            {
                // At top speed, the target follows progress: kills 5 of 20, SpeedMin 2, SpeedMax 6
                // give 3 before the slow factor. The result becomes the new top. After Init the
                // top is 0, so the first frame lands here.
                m_Speed = Mathf.Lerp(Config.Instance.SpeedMin, Config.Instance.SpeedMax, (float)GameManager.Instance.KillCount / (float)m_iEnemyMax);

                m_Speed *= SkillManager.Instance.EnemySlowFactor;

                m_fSpeedTop = m_Speed;
            }
        }
    }

    public void UpdateReactionFactor()
    {
        if(SkillManager.Instance.CheckOccupied("SlowReaction"))
        {
            m_fReactionFactor = 1f;
        }
        else if (BonusManager.IsActive)
        {
            m_fReactionFactor = 0.33f;
        }
        else
        {
            // Falls from 0.5 at speed 0 to 0.16 at SpeedMax; at half of SpeedMax it is 0.33.
            m_fReactionFactor = Mathf.Clamp(Mathf.Lerp(0.5f, 0.16f, m_Speed / Config.Instance.SpeedMax), 0.16f, 0.5f);
        }
    }

    public void Init()
    {
        // Does nothing until data is loaded, leaving the type queue unset, so CreateEnemy would
        // fail before a later successful Init.
        if (PlayerInfo.Instance.IsDataLoaded())
        {
            m_BrawlDelay = Config.Instance.GetBrawlDelay();

			m_iHealDelayCount = Config.Instance.HealDelayCount;

			// Reads m_Speed before it is reset to SpeedMin below, so it reflects the speed held at
			// the time of the call.
			m_fReactionFactor = Mathf.Clamp(Mathf.Lerp(0.5f, 0.16f, m_Speed / Config.Instance.SpeedMax), 0.16f, 0.5f);

            m_fSlowDodgeDelay = Config.Instance.slowDodgeDelay;
            m_iSlowDodgeCounter = Config.Instance.GetSlowDodgeCount();
			m_Speed = Config.Instance.SpeedMin;
            m_fSpeedTop = 0f;

            m_enemyTypeQueue = Config.m_CurInfo.BuildEnemyTypeQueue();
        }
    }

    public void NudgeEnemy(List<Unit> list)
    {
        // Compares each live moving unit with the next live moving one after it; thrown-out
        // enemies and weapons not attacking the hero are skipped.
        for (int i = 0; i < list.Count-1; i++ )
        {
            Enemy enemy = list[i] as Enemy;
            bool isEnemyNormal = list[i].IsWeapon ? (list[i] as Weapon).IsAttackHero : (enemy != null && !enemy.HasThrown);

            if (!list[i].IsDeath && isEnemyNormal)
            {
                Unit nextEnemy = null;
                Enemy next = null;
                for (int j = i + 1; j < m_EnemyList.Count; j++)
                {
                    next = null;
                    nextEnemy = null;
                    next = list[j] as Enemy;
                    bool isEnemyNext = list[j].IsWeapon ? (list[j] as Weapon).IsAttackHero : (next != null && !next.HasThrown);

                    if (!list[j].IsDeath && isEnemyNext)
                    {
                        nextEnemy = m_EnemyList[j];
                        break;
                    }
                }

                if (nextEnemy != null)
                {
                    float fDiff = Util.Abs( nextEnemy.Position.x - list[i].Position.x );
                    // Closer than 0.96 units: when both face right the earlier unit is pushed
                    // behind, and when both face left the later one is. Units facing opposite ways
                    // are left alone.
                    if (fDiff < 0.96f)
                    {
                        if (!nextEnemy.IsDirectionLeft &&
                            !list[i].IsDirectionLeft)
                            PushBackBehindEnemy(nextEnemy, list[i]);

                        else if (nextEnemy.IsDirectionLeft &&
                            list[i].IsDirectionLeft)
                            PushBackBehindEnemy(list[i], nextEnemy);
                    }

                }
            }
        }

    }

    private void PushBackBehindEnemy(Unit target, Unit behind)
    {
        Vector3 vPos = behind.Position;
        // Example: target at 5 and behind at 4.5 give -1, so behind moves to 4.04, 0.96 from the
        // target on its own side.
        int iDirAdjust = (target.Position.x - behind.Position.x > 0) ? -1 : 1;
        vPos.x = target.Position.x + 0.96f * iDirAdjust;
        behind.Position = vPos;
    }

    private void AddWeapon(Enemy enemy, Weapon.eWeaponType eType, int iIndex = 0)
    {
        // Club with index 3 only sets a flag on the enemy; no weapon object is made.
        if (eType == Weapon.eWeaponType.Club && iIndex == 3) //Club
            enemy.ManClub = true;
        else
        {
            GameObject weaponGameObj = EffectPool.Instantiate(GameManager.Instance.m_WeaponObject);
            Weapon weapon = weaponGameObj.GetComponent<Weapon>();
            weapon.SetWeapon(eType, iIndex);

            // Types before Bow in the enum are held; Bow and later ones are thrown, except in
            // Defender rounds, where everything is held.
            if (eType < Weapon.eWeaponType.Bow || GameMode.m_Mode == GameMode.eMode.DefenderRound)
                enemy.SetCurWeapon(weapon);
            else
                enemy.AddThrowWeapon(weapon);
        }
    }

    private void SetWeaponToEnemy(Enemy enemy)
    {
        if (GameMode.m_Mode == GameMode.eMode.DefenderRound)
        {
            AddWeapon(enemy, Weapon.eWeaponType.Dagger, 0);
        }
        else
        {
            // Throwers always get a weapon; others only at the configured rate.
            if (Util.CheckProbability(Config.m_CurInfo.normalWeaponRate) || enemy.IsThrower)
            {
                // iRand1 picks one of the first three weapon types and iRand2 an index from 0 to
                // 2. The special-weapon roll raises the index to 3, and colour and brawler enemies
                // get that only when iRand1 is not 2.
                int iRand1 = Random.Range(0, 3);
                int iRand2 = Random.Range(0, 3);

                if (!enemy.IsThrower)
                {
                    m_WeaponDelay = 0f;

                    if (Config.Instance.CheckSpecialWeaponRate())
                    {
                        if (enemy.IsColour || enemy.IsBrawler)
                        {
                            if (iRand1 != 2)
                                iRand2 = 3;
                        }
                        else
                            iRand2 = 3;
                    }
                }

                AddWeapon(enemy, (Weapon.eWeaponType)iRand1, iRand2);
            }

            // A second, separate roll for throwable weapons, on top of any held weapon.
            if (Config.Instance.CheckThrowWeaponRate())
            {
                if (!BonusManager.IsActive && !BonusManager.IsSetup && Config.Instance.CheckBallRate())
                {
                    // Only one ball exists at a time; if one is out, the roll gives nothing.
                    if (m_Ball == null)
                    {
                        GameObject bowGameObj = EffectPool.Instantiate(m_BallObject);
                        m_Ball = bowGameObj.GetComponent<Ball>();
                        enemy.BallWeapon = m_Ball;
                    }
                }
                else
                {
                    // Five equally likely outcomes: bow, dagger, bomb, bow with dagger, or bow
                    // with bomb.
                    int iRand = Random.Range(0, 5);

                    if (iRand == 0)
                        AddWeapon(enemy, Weapon.eWeaponType.Bow, 0);

                    if (iRand == 1)
                        AddWeapon(enemy, Weapon.eWeaponType.Dagger, 0);

                    if (iRand == 2)
                    {

                        AddWeapon(enemy, Weapon.eWeaponType.Bomb, 0);

                    }
                    if (iRand == 3)
                    {
                        AddWeapon(enemy, Weapon.eWeaponType.Bow, 0);
                        AddWeapon(enemy, Weapon.eWeaponType.Dagger, 0);
                    }

                    if (iRand == 4)
                    {
                        AddWeapon(enemy, Weapon.eWeaponType.Bow, 0);
                        AddWeapon(enemy, Weapon.eWeaponType.Bomb, 0);
                    }
                }
            }
        }
    }

    public void AddHat(Character c, Hat.eHatType eType)
    {
        // Taken from the pool and activated, then linked both ways between hat and character.
        GameObject hatGameObj = EffectPool.Instantiate(GameManager.Instance.m_HatObject);
        hatGameObj.SetActive(true);

        Hat hat = hatGameObj.GetComponent<Hat>();
        hat.SetHat(c, eType);
        c.SetHat(hat);

    }

    public void AddHat(Character c, string name)
    {
        // Enum.Parse is case sensitive and throws for a name that is not a hat type.
        Hat.eHatType eType = (Hat.eHatType)System.Enum.Parse(typeof(Hat.eHatType), name);
        AddHat(c, eType);
    }

    private void SetHatToEnemy(Enemy.eEnemyType type, Enemy enemy)
    {
        // Non-brawlers get at most one ribbon hat per normalHatDelay seconds. The timer resets
        // even when the enemy is a thrower or the tutorial state is 0, so that chance is used up
        // without a hat.
        if(m_HatDelay > Config.Instance.normalHatDelay && type != Enemy.eEnemyType.Brawler)
        {
            m_HatDelay = 0f;

            if(!enemy.IsThrower && PlayerInfo.Instance.m_TutorialState > 0)
            {
                enemy.m_bRibbonActive = true;
                AddHat(enemy, Hat.eHatType.Hat);
            }
        }

        // Brawlers always wear a crown.
        if (type == Enemy.eEnemyType.Brawler)
        {
            AddHat(enemy, Hat.eHatType.Crown);
        }
    }

    private void SetSlowDodge(Enemy enemy)
    {
        // After the delay passes, only colour enemies whose commands contain 'D' count down. With
        // a count of 3, the third such enemy gets SlowDodge and the counter and timer restart.
        if (m_fSlowDodgeDelay > Config.Instance.slowDodgeDelay) //Colour
        {
            if(enemy.IsColour)
            {
                if(enemy.CheckContainCommand('D'))
                {
                    m_iSlowDodgeCounter--;
                    if (m_iSlowDodgeCounter <= 0)
                    {
                        m_iSlowDodgeCounter = Config.Instance.GetSlowDodgeCount();
                        m_fSlowDodgeDelay = 0f;
                        enemy.SlowDodge = true;
                    }
                }
            }
        }
    }

	/// <summary>
	/// Sets the stream enemy number
	/// </summary>
	/// <param name="iNum">I number.</param>
	public void SetStreamEnemy(int iNum)
	{
		m_iEnemyMax = iNum;
	}
	
	/// <summary>
	/// Sets the stream drop object number
	/// </summary>
	/// <param name="iNum">I number.</param>
	public void SetStreamDropObj(int iNum)
	{
		m_iDropObjMax = iNum;
	}

	/// <summary>
	/// Sets the stream attack delay
	/// </summary>
	/// <param name="iNum">I number.</param>
    public void SetStreamAttackDelay(float iNum)
	{
        // Any positive value pauses the stream in Update until the countdown reaches zero.
        fAttackDelay = iNum;
	}
	
	/// <summary>
	/// if true, the stream is paused by the attack delay
	/// </summary>
	/// <returns><c>true</c> if this instance is stream attack delay; otherwise, <c>false</c>.</returns>
	public bool GetStreamAttackDelay()
	{
		bool bSlow = false;
		if(fAttackDelay > 0.0f)
		   bSlow = true;
		
		return bSlow;
	}

    //BALL Taunt
    public void SetStreamEnemyIdle(Character.eIdleType _Type)
    {
        // Dead units and weapons are skipped; only live enemies change idle animation.
        foreach (Unit unit in GetEnemyList())
        {
            if (!unit.IsDeath)
            {
                Enemy enemy = unit as Enemy;

                if (enemy != null)
                    enemy.m_AniController.SetIdleAnimation(_Type);
            }
        }
    }

    public void ClearMovingWeapon()
    {
        // Weapons are gathered first, so destroying them does not touch the list while it is being
        // enumerated.
        List<Weapon> lstDestroyList = new List<Weapon>();

        foreach (Unit unit in GetEnemyList())
        {
            if (!unit.IsDeath)
            {
                if (unit.IsWeapon)
                {
                    Weapon weapon = unit as Weapon;
                    
                    if (weapon != null)
                        lstDestroyList.Add(weapon);
                }
            }
        }

        for (int i = 0; i < lstDestroyList.Count; i++)
            lstDestroyList[i].DestroyWeapon(0f, true);
    }

    public int GetEnemyCountAlive()
    {
        int count=0;

        // Counts only Enemy objects; weapons in the same list are excluded.
        foreach (Unit unit in m_EnemyList)
        {
            Enemy enemy = unit as Enemy;

            if (enemy!=null && !enemy.IsDeath)
                count++;
        }

        return count;
    }

    public int GetWeaponCountAlive()
    {
        int count = 0;

        // Counts live weapons only, for the Defender round's active count.
        foreach (Unit unit in GetEnemyList())
        {
            if (!unit.IsDeath)
            {
                if (unit.IsWeapon)
                {
                    Weapon weapon = unit as Weapon;

                    if (weapon != null)
                        count++;
                }
            }
        }

        return count;
    }
}
