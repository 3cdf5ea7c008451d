/*
 * Runs one round of play around a hero whose enemies, weapons and a ball are spread along the x
 * axis and kept in the stream manager's enemy list. Each frame Update refreshes stamina, applies a
 * pending wave change, then runs at most one push-away sequence (runaway, iron fist or glory) or
 * else rebuilds the two side target lists in CheckEnemyInZone, and finally applies brawl movement
 * and the mode's timer or health drain. GetTagetEnemy, GetClosestList, IsFastApproach and the
 * count queries all read those side lists, so during a push sequence they return what the last
 * scan found. A round starts with GameInit, whose player-data callback sets up the mode and
 * launches the GameStart coroutine that sets m_IsGameStart; WinRoutine and GameEnd close it. The
 * static Instance is assigned in Start, not Awake.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Singleton handle, assigned in Start.
    /// </summary>
    public static GameManager Instance;
    public StreamManager m_StreamManager;
    public Hero m_Hero;


    /// <summary>
    /// Nearest living unit flagged as moving left that is outside the guide zone, recomputed on
    /// every CheckEnemyInZone scan and read by IsFastApproach.
    /// </summary>
    Unit m_ClosestBlue;
    /// <summary>
    /// Red-side counterpart of m_ClosestBlue: the nearest unit outside the guide on the side not
    /// flagged left, rebuilt on each scan.
    /// </summary>
    Unit m_ClosestRed;

    /// <summary>
    /// True when the last scan put at least one unit into m_ClosestBlueList; GetTagetEnemy returns
    /// null for the left direction while this is false.
    /// </summary>
    bool m_BlueOn;
    /// <summary>
    /// True when the last scan put at least one unit into m_ClosestRedList; gates GetTagetEnemy for
    /// the right direction.
    /// </summary>
    bool m_RedOn;

    /// <summary>
    /// Update does nothing but refresh stamina while this is false; GameStart and StartRevival set
    /// it, and GameEnd and a SmashRound win clear it.
    /// </summary>
    public bool m_IsGameStart;

    /// <summary>
    /// Weapons registered through AddInAirWeapon; WeaponClear destroys each non-null entry and
    /// empties the list.
    /// </summary>
    List<Unit> m_InAirWeaponList = new List<Unit>();
    public int m_iComboCount;                               // 콤보 수
    /// <summary>
    /// Raised in AddKillCount whenever the current combo reaches it; reset to zero in GameClear.
    /// </summary>
    public int m_iMaxComboCount;                            // 최대 연속 콤보 수

    public GameObject m_WeaponObject;
    public GameObject m_HatObject;

    // 적이 나한테 붙거나 하는 상황에 카메라에, 적에 가하는 물리력을 줌
    float m_fBrawlMove;
    /// <summary>
    /// Hero x at the last brawl step; BrawlMove moves non-brawlers by the hero's x change since
    /// this value, then stores the new x.
    /// </summary>
    float m_fBrawlHeroPosX;
    /// <summary>
    /// Running total for EnemyMoveAway, shared by every caller, including BrawlMove, which runs in
    /// the same frame as the runaway, iron fist or glory push; it returns to zero when a push
    /// completes.
    /// </summary>
    float m_fAddedMoveAway;

    public bool m_bGlory;
    /// <summary>
    /// Distance still to push enemies away during glory, set to 2.0 by StartGlory and zeroed once
    /// EnemyMoveAway finishes it.
    /// </summary>
    float m_fGloryMove;
    /// <summary>
    /// Sword spawned above the hero by StartGlory; Update lowers it each frame until it reaches y
    /// 1.7 and then hands it to the hero.
    /// </summary>
    Weapon m_GloryWeapon;

    /// <summary>
    /// While set, Update pushes every unit 12 units away before any other push or the zone scan.
    /// </summary>
    bool m_bEnemyRunawaySetup = false;

    //적이 도망가는 연출
    float m_fIronFistMove;

    List<Unit> m_ClosestBlueList = new List<Unit>();
    List<Unit> m_ClosestRedList = new List<Unit>();
    /// <summary>
    /// Reused buffer returned by GetClosestList; every call clears and refills the same instance,
    /// so a caller's earlier result changes too.
    /// </summary>
    List<Unit> m_ClosestList = new List<Unit>();

    public int m_DeathSortPosition = 5;

    bool m_bWin;
    bool m_bGameQuit;

    /// <summary>
    /// Wave-advance request set through IsNextWave and consumed once, at the top of the next
    /// started Update.
    /// </summary>
    bool m_bNextWave;
    /// <summary>
    /// Set when the intro begins in GameInit's callback and cleared only in GameEnd here.
    /// </summary>
    public bool m_IsIntro;

    /// <summary>
    /// Items rebuilt from the friend's stance, mystique and artifact data in ChangeFriendCharcter.
    /// </summary>
    List<Item> m_FriendItemList = new List<Item>();

    #region 프로퍼티
    public int KillCount { get; set; }                    // 이웨이브에서 죽인 수
  	public int TotalKillCount { get; set; }               // 전체 죽인 수

    /// <summary>
    /// True while a runaway push is pending or iron fist distance remains.
    /// </summary>
    public bool IsEnemyRunaway { get { return m_bEnemyRunawaySetup || IronFistMove > 0; } }
    public bool IsEnemyRunawaySetup { get { return m_bEnemyRunawaySetup; } set { m_bEnemyRunawaySetup = value; } }

    public bool IsBlueOn { get { return m_BlueOn; } }
    public bool IsRedOn { get { return m_RedOn; } }
    /// <summary>
    /// True while the brawl push set by SetupBrawl still has distance left.
    /// </summary>
    public bool IsSetupBrawl { get { return m_fBrawlMove > 0; } }

    public float IronFistMove { get { return m_fIronFistMove; } set { m_fIronFistMove = value; } }
    public bool GameWin { get { return m_bWin; } set { m_bWin = value; } }
    public bool GameQuit { get { return m_bGameQuit; } set { m_bGameQuit = value; } }

    /// <summary>
    /// True after a win and whenever m_IsGameStart is false, which includes the intro wait before
    /// GameStart sets it.
    /// </summary>
    public bool GameFinished { get { return GameWin || m_IsGameStart == false; } }

    /// <summary>
    /// Guide half-width used with the 0.32 margin in CheckInGuide: with 2.48 a unit counts as
    /// inside when it is at most 2.8 from the hero in x.
    /// </summary>
    public float m_GuideSize = 2.48f;
    #endregion

    void Awake()
    {
        // Forces a 16:9 fullscreen resolution from the current width; the integer division runs
        // first, so a width of 1000 gives 1000/16 = 62, times 9 = 558 rather than 562.5.
        Screen.SetResolution(Screen.width, Screen.width / 16 * 9, true);
    }


    // Use this for initialization
    void Start()
    {
        // Other managers reach this object through Instance, so it is set before any of them can
        // call in after Start.
        Instance = this;
    }

    // Update is called once per frame
#region UPDATE
    void Update()
    {
        // 절전모드가 아닌 이상, 항상 호출되어진다. 
        PlayerInfo.Instance.UpdateStamina();       

        // Stamina above updates even outside a round; everything below needs a started round.
        if (true == m_IsGameStart)
        {
            // A wave change requested during the last frame is applied before any movement, so
            // this frame already runs with the new stage info and mode.
            if (m_bNextWave)
            {
                m_bNextWave = false;

                SetNextWave();
            }

            //무기 끌림 연출 우선
            //Trap & Smash
            if (m_bEnemyRunawaySetup)
            {
                // Runaway push of 12 units; EnemyMoveAway moves fLength*3 per second, so any push
                // finishes in about a third of a second, and the flag clears on the frame that
                // completes it.
                if (EnemyMoveAway(12.0f))
                {
                    m_bEnemyRunawaySetup = false;
                }
            }
            // 아이언 피스트
            else if (m_fIronFistMove > 0)
            {
                // Iron fist push uses brawl rules, skipping dead units and the current brawler,
                // and ends by zeroing the remaining distance.
                if (EnemyMoveAway(m_fIronFistMove, true))
                {
                    m_fIronFistMove = 0.0f;
                }
            }
            else if (m_bGlory)
            {
                // The glory push runs alongside the sword's descent; once it finishes, only the
                // descent below continues.
                if (m_fGloryMove > 0)
                {
                    if (EnemyMoveAway(m_fGloryMove))
                    {
                        m_fGloryMove = 0.0f;
                    }
                }

                // Frame-rate independent drop: 0.015 per frame at 60 fps, about 0.9 units a
                // second.
                m_GloryWeapon.AddPosY(-0.015f * Time.deltaTime / 0.016666668f);

                // Once the sword reaches 1.7 the hero's weapons are replaced by it with a very
                // large life, the stream resumes, and a brawler hidden by StartGlory is shown
                // again.
                if (m_GloryWeapon.Position.y <= 1.7f)
                {
                    m_bGlory = false;
                    m_Hero.DropAllWeapon();
                    m_Hero.AddNormalWeapon(m_GloryWeapon);

                    m_GloryWeapon.Life = 1000000;
                    m_GloryWeapon = null;

                    SetStreamStop(false);

                    if (BrawlController.IsBrawling)
                    {
                        BrawlController.Instance.gameObject.SetActive(true);
                    }
                }
            }
            else // 아닐 시
            {
                // The side lists and guide indicators are rebuilt only on frames without a push
                // sequence; during a push they keep their previous contents.
                CheckEnemyInZone();
            }

            // Runs on every started frame, whichever branch above ran.
            BrawlMove();

            // The timer and health drain stop once the round is won.
            if (false == GameWin)
            {
                // Speed rounds count down without pausing; remainTime comes from timeLimit in
                // SetGameMode plus timeattack for each later wave.
                if (GameMode.m_Mode == GameMode.eMode.SpeedRound)
                {//스피드
                    remainTime -= Time.deltaTime;
                    if (remainTime < 0)
                    {
                        m_Hero.ProcessDeath();
                    }

                }
                else if (GameMode.m_Style == GameMode.Style.NONE)
                {//디폴트
                    // The default countdown pauses during bonus setup or play, while the stream is
                    // stopped, and during network play as server or client.
                    if (BonusManager.IsSetup == false && BonusManager.IsActive == false && Instance.m_IsGameStart && StreamManager.Instance.m_bStreamStop == false && !Network.isServer && !Network.isClient)
                    {
                        remainTime -= Time.deltaTime;
                        if (remainTime < 0)
                        {
                            m_Hero.ProcessDeath();
                        }
                    }
                } 
                else if (GameMode.m_Style == GameMode.Style.HPCONSUME_DEATH_SURVIVAL || GameMode.m_Style == GameMode.Style.HPCONSUME_SURVIVAL)
                {//생존
                    if (BonusManager.IsSetup == false && BonusManager.IsActive == false && Instance.m_IsGameStart && StreamManager.Instance.m_bStreamStop == false && FeverManager.IsSetup == false && FeverManager.IsActive == false && TutorialUICustom.Instance.m_InGameActive == false)
                    {
                        // Health drains by hpConsume/100 a second, times the regen factor (RegenHP
                        // lowers it); the drain pauses during bonus, fever, stream stop and in-game
                        // tutorials.
                        m_Hero.Life -= (Time.deltaTime * Config.Instance.hpConsume / 100f * SkillManager.Instance.m_HpRegenFactor);

                        // In plain HP-consume survival, life is held at 0.1 so the drain cannot
                        // kill (0.05 becomes 0.1); only the death variant can fall below 0 and
                        // reach ProcessDeath.
                        if (GameMode.m_Style != GameMode.Style.HPCONSUME_DEATH_SURVIVAL)
                        {
                            m_Hero.Life = Mathf.Max(0.1f, m_Hero.Life);
                        }

                        if (m_Hero.Life < 0)
                        {
                            m_Hero.ProcessDeath();
                        }
                    }
                }
            }
        }
    }
#endregion
#region FUNC - Utility
    /// <summary>
    /// Picks the unit nearest the hero in x from the side list for dir (Left reads the blue list,
    /// Right the red list). It returns null when that side's flag is off or every candidate is a
    /// skipped weapon, and on ties the earlier list entry wins.
    /// </summary>
    public Unit GetTagetEnemy(Unit.eDirection dir, bool bUseWeapon = true)
    {
        Unit retTargetEnemy = null;

        if ((dir == Unit.eDirection.Left && m_BlueOn) || (dir == Unit.eDirection.Right && m_RedOn))
        {
            float fShortestDistance = 100000.0f;
            float fDistanceNow = 0.0f;
            List<Unit> list = (dir == Unit.eDirection.Left ? m_ClosestBlueList : m_ClosestRedList);
            foreach (Unit enemy in list)
            {
                if (enemy.IsWeapon && bUseWeapon == false) continue;

                fDistanceNow = (m_Hero.Position.x - enemy.Position.x).Abs();

                if (fDistanceNow < fShortestDistance)
                {
                    fShortestDistance = fDistanceNow;
                    retTargetEnemy = enemy;
                }
            }
        }

        return retTargetEnemy;
    }

	/// <summary>
	/// Red units first, then blue, copied into the shared m_ClosestList buffer.
	/// </summary>
	public List<Unit> GetClosestList()
	{
		m_ClosestList.Clear();

		foreach(Unit item in m_ClosestRedList)
		{
			m_ClosestList.Add(item);
		}
		foreach(Unit item in m_ClosestBlueList)
		{
			m_ClosestList.Add(item);
		}

		return m_ClosestList;
	}

	/// <summary>
	/// Guide test on x only: with the hero at 0 and m_GuideSize 2.48, a unit at 2.8 is inside and
	/// one at 2.81 is not.
	/// </summary>
	public bool CheckInGuide(Unit unit)
	{
		return ((m_Hero.Position.x - unit.Position.x).Abs () <= 0.32f + m_GuideSize);
	}

    /// <summary>
    /// Rebuilds both side lists and the nearest-outside-guide units from the stream's list, then
    /// the ball. It also pulls distant units closer through ShiftEnemy and updates the left and
    /// right guide indicators. Tutorial steps fire here when a unit first enters the zone.
    /// </summary>
    public void CheckEnemyInZone()
    {
        m_BlueOn = m_RedOn = false;

        bool bEnemyFirstSetting = (m_ClosestBlueList.Count == 0 && m_ClosestRedList.Count == 0);

        m_ClosestBlueList.Clear();
        m_ClosestRedList.Clear();

        m_ClosestBlue = null;
        m_ClosestRed = null;
        // Smallest positive HeroDistance among units attacking the hero; the starting value stands
        // for none found.
        float shortestDistance = 10000f;
        // Negative HeroDistance closest to zero among units attacking the hero, the mirror of
        // shortestDistance.
        float biggestDistance = -10000f;

        float distanceNow = 0;

        Unit tempClosestRed = null;
        Unit tempClosestBlue = null;

        //체크존
        foreach (Unit enemy in m_StreamManager.GetEnemyList())
        {
            Enemy pEnemy = enemy as Enemy;
            Weapon pWeapon = enemy as Weapon;

            // Weapons count only when no brawl is running and they are not attacking an enemy;
            // other units count unless they are an Enemy that HasThrown.
            bool bWeaponAlive = true;
	        if (enemy.IsWeapon)
            {
                bWeaponAlive = (BrawlController.IsBrawling == false && pWeapon.IsAttackEnemy == false);
            }
            else
            {
	            bWeaponAlive = (pEnemy == null || pEnemy.HasThrown == false);
            }

            // 공격이 가능한 애들.  enemy.IsWeapon ? 무기(hero에게만 던진넘만). enemy.HasThrown == Hat 모션. 
            if (enemy.IsDeath == false && bWeaponAlive)
            {
                distanceNow = enemy.HeroDistance;

                // Weapons choose a side by the sign of HeroDistance, other units by their
                // IsDirectionLeft flag; left-flagged units go to the red list.
                bool bIsTargetLeft = enemy.IsWeapon ? (distanceNow < 0) : (enemy.IsDirectionLeft);

                //가이드 라인을 건드렸거나 OR 현재 뜬 가이드 라인(미래진행형)
                if (CheckInGuide(enemy) || enemy.AleadySelected)
                {
                    if (bIsTargetLeft)
                    {
                        m_RedOn = true;
                        m_ClosestRedList.Add(enemy);

                        if (enemy.HeroDistance > 0)
                        {
                            Util.DebugLog("Is't wrong taget");
                        }
                    }
                    else
                    {
                        m_BlueOn = true;
                        m_ClosestBlueList.Add(enemy);

                        if (enemy.HeroDistance < 0)
                        {
                            Util.DebugLog("Is't wrong taget");
                        }
                    }

                    //선택 된건 한 후 무시.
                    if (enemy.AleadySelected == false)
                    {
                        if (!BonusManager.IsActive)
                        {
	                        if(pEnemy != null)
                                pEnemy.m_AniController.SetStyleIdleAnimation(pEnemy.AttackStyle);
                        }

                        enemy.AleadySelected = true;
                    }

                    // During the early in-game tutorial, the first time each non-brawler enemy
                    // enters the zone advances one step; m_bRibbonHold keeps the same enemy from
                    // triggering it again.
                    if (TutorialUICustom.Instance.m_InGameActive)
                    {
                        if (PlayerInfo.Instance.m_TutorialState < 2)
                        {
                            //라인 첫 등장
                            if (pEnemy != null)
                            {
                                if (pEnemy.IsBrawler == false && pEnemy.m_bRibbonHold == false)
                                {
                                    TutorialUICustom.Instance.NextStep();
                                    pEnemy.m_bRibbonHold = true;
                                }
                                //2라운드에는 아래 튜토리얼이 돎.
                            }

                        }
                    }
                    //TUTORIAL_BRAWLER
                    if (PlayerInfo.Instance.m_Tutorial_Brawler == false && GameMode.IsSuvival == false && Config.Instance.wave == 2)
                    {
                        if (pEnemy != null)
                        {
                            if (pEnemy.IsBrawler == true)
                            {
                                //데이터 저장
                                PlayerInfo.Instance.Check_Tutorial(PlayerInfo.eTutorialStep.Brawler);
                                //데미지 방지
                                TutorialUICustom.Instance.m_InGameActive = true;
                                //튜토리얼
                                TutorialUICustom.Instance.BrawlerNextStep(bIsTargetLeft);
                                //스트림 정지
                                SetStreamStop(true);
                            }
                        }
                    }

                    // This call is reached again on every scan, for every Enemy in the zone, for
                    // as long as m_Tutorial_TheOne stays false on wave 6.
                    if (PlayerInfo.Instance.m_Tutorial_TheOne == false && GameMode.IsSuvival == false && Config.Instance.wave == 6)
                    {//3-3 글로리
                        if (pEnemy != null)
                        {
                            TutorialUICustom.Instance.TheOneStep(TutorialUICustom.eTutorialTheOneStep.Start);
                        }
                    }

                }
                //가이드 라인에 들어오진 않았지만, 근접한 적(쉬프트 될 놈)
                else
                {
                    // Outside the guide: keep the unit with the smallest absolute HeroDistance on
                    // each side.
                    if (bIsTargetLeft)
                    {
                        if (m_ClosestRed == null || Mathf.Abs(m_ClosestRed.HeroDistance) > Mathf.Abs(distanceNow))
                            m_ClosestRed = enemy;
                    }
                    else
                    {
                        if (m_ClosestBlue == null || Mathf.Abs(m_ClosestBlue.HeroDistance) > Mathf.Abs(distanceNow))
                            m_ClosestBlue = enemy;
                    }
                }

                //무기의 경우 x출력
                if (pWeapon == null || pWeapon.IsAttackHero)
                {
                    if (distanceNow > 0)
                    {
                        if (distanceNow < shortestDistance)
                            shortestDistance = distanceNow;
                    }
                    else
                    {
                        if (distanceNow > biggestDistance)
                            biggestDistance = distanceNow;
                    }
                }
            }
        }

        //글로리 케이스 - 공이 들어왔다
        if (m_StreamManager.GetBall != null && m_StreamManager.GetBall.IsActive)
        {
            if (m_StreamManager.GetBall.Position.x < m_Hero.Position.x)
            {
                if (m_StreamManager.GetBall.Position.x + 0.32f >= m_Hero.Position.x - m_GuideSize)
                {
                    m_BlueOn = true;
                    m_ClosestBlueList.Add(m_StreamManager.GetBall);
                }
            }
            if (m_StreamManager.GetBall.Position.x > m_Hero.Position.x)
            {
                if (m_StreamManager.GetBall.Position.x - 0.32f <= m_Hero.Position.x + m_GuideSize)
                {
                    m_RedOn = true;
                    m_ClosestRedList.Add(m_StreamManager.GetBall);
                }
            }
        }

        // Each call pulls one side in: the positive nearest distance first, then the negative one.
        ShiftEnemy(shortestDistance);
        ShiftEnemy(biggestDistance);

        UIGuide.Instance.SetLeftOn(m_ClosestBlueList.Count > 0);
        UIGuide.Instance.SetRightOn(m_ClosestRedList.Count > 0);
    }

    /// <summary>
    /// True when no living Enemy with the same IsDirectionLeft flag is strictly nearer the hero in
    /// x than this one; weapons are ignored, and a tie or the enemy itself does not block it.
    /// </summary>
    public bool CheckLineClear(Enemy enemy)
    {
        bool retValue = true;

        foreach (Unit e in m_StreamManager.GetEnemyList())
        {
            Enemy _enemy = e as Enemy;

            if (_enemy != null && _enemy.IsDeath == false && _enemy.IsDirectionLeft == enemy.IsDirectionLeft)
            {
                //가까운 놈이 있으면
                if ((m_Hero.Position.x - _enemy.Position.x).Abs() < (m_Hero.Position.x - enemy.Position.x).Abs())
                {
                    retValue = false;
                }
            }
        }
        return retValue;
    }

    /// <summary>
    /// The nearest enemy in its line gets a 1.0 ribbon wait, the hold flag and a dash effect 0.7
    /// above it; any other enemy drops its hat instead. A null enemy does nothing.
    /// </summary>
    public void CheckRibbonActive(Enemy enemy)
    {
        bool bMyTurn = false;

        if (enemy != null && CheckLineClear(enemy) == true)
        {
            bMyTurn = true;
        }

        if (bMyTurn == true)
        {
			enemy.m_fRibbonWait = 1.0f;
            enemy.m_bRibbonHold = true;

            Vector2 v = new Vector2(enemy.Position.x, enemy.Position.y + 0.7f);
            EffectManager.Instance.SetEffectEnemydash(v);
        }
        else if (enemy != null)
        {
            enemy.DropHat();
        }
    }

    // 시야내에 몬스터 등장
    public int GetEnemyCountInZone()
    {
        // Counts everything in both side lists, including the ball and selected units that have
        // left the guide.
        int totalCount = m_ClosestRedList.Count;

        totalCount += m_ClosestBlueList.Count;

        return totalCount;
    }
    /// <summary>
    /// Unlike GetEnemyCountInZone, counts only living list entries that are still inside the guide
    /// range right now.
    /// </summary>
    public int GetEnemyCountClosedHero()
    {
        int closedEnemyCount = 0;

        foreach (Unit it in m_ClosestRedList)
        {
            if (it.IsDeath == false)
            {
                if (CheckInGuide(it) == true)
                {
                    closedEnemyCount++;
                }
            }
        }
        foreach (Unit it in m_ClosestBlueList)
        {
            if (it.IsDeath == false)
            {
                if (CheckInGuide(it) == true)
                {
                    closedEnemyCount++;
                }
            }
        }

        return closedEnemyCount;
    }

    // 살아남은 수
    public int GetEnemyCountAlive()
    {
        // Delegates the alive count to the stream manager.
        return m_StreamManager.GetEnemyCountAlive();
    }

    /// <summary>
    /// When the nearest unit on one side is farther than 7.04, every qualifying unit on that side
    /// beyond 7.04 moves by the same excess, so the nearest ends at the threshold. For example, 9
    /// gives direction 1 and a move of 9 - 7.04 = 1.96, and -9 gives -1.96; units already within
    /// 7.04 stay where they are.
    /// </summary>
    private void ShiftEnemy(float fDistance)
    {
        int direction = fDistance > 0 ? 1 : -1;
        float threshold = 7.04f;

        if (fDistance * direction > threshold)
        {
            foreach (Unit enemy in m_StreamManager.GetEnemyList())
            {
                bool bWeaponAlive = true;
                if (enemy.IsWeapon)
                {
                    Weapon pWeapon = enemy as Weapon;

                    bWeaponAlive = pWeapon.IsAttackHero;
                }
                else
                {
                    Enemy pEnemy = enemy as Enemy;

                    bWeaponAlive = (pEnemy == null || pEnemy.HasThrown == false);
                }

                float dist = (m_Hero.Position.x - enemy.Position.x).Abs();

                if (enemy.IsDeath == false && dist > threshold && (fDistance < 0) == enemy.IsDirectionLeft && bWeaponAlive)
                {
                    enemy.AddPosX(fDistance - threshold * direction);
                }
            }
        }
    }
    /// <summary>
    /// Moves units on the side opposite the slide by 1% of the hero's SlideValue; for example, -50
    /// moves each living unit not flagged left by -0.5. Only weapons attacking the hero are
    /// included among weapons.
    /// </summary>
    public void SlideEnemy()
    {
        foreach (Unit enemy in m_StreamManager.GetEnemyList())
        {
            bool bWeaponAlive = true;
            if (enemy.IsWeapon)
            {
                Weapon pWeapon = enemy as Weapon;

                bWeaponAlive = pWeapon.IsAttackHero;
            }

            if (enemy.IsDeath == false && bWeaponAlive)
            {
                if ((m_Hero.SlideValue < 0 && enemy.IsDirectionLeft == false) || (m_Hero.SlideValue > 0 && enemy.IsDirectionLeft == true))
                {
                    enemy.AddPosX(m_Hero.SlideValue * 0.01f);
                }
            }
        }
    }
    #endregion
#region FUNC - Brawl & Trap

    /// <summary>
    /// Finds the nearest living non-brawler (idle weapons excluded). If it is nearer than 5, it
    /// sets the push so the gap becomes 5; a nearest unit at 3.2 gives m_fBrawlMove 1.8. Otherwise
    /// m_fBrawlMove keeps its current value. Hero x is recorded for BrawlMove.
    /// </summary>
    public void SetupBrawl()
    {
        float fMinLength = 10000;
        float fByYou = 0;

        foreach (Unit enemy in m_StreamManager.GetEnemyList())
        {
            bool bWeaponAlive = true;
            if (enemy.IsWeapon)
            {
                bWeaponAlive = (enemy as Weapon).IsAttackNone == false;
            }
			// Idle weapons are not pushed (EnemyMoveAway), so they don't count toward the minimum
			// either.
			if (BrawlController.Instance.Brawler != enemy && enemy.IsDeath == false && bWeaponAlive)
            {
                fByYou = (m_Hero.Position.x - enemy.Position.x).Abs();

                if (fByYou < fMinLength)
                {
                    fMinLength = fByYou;
                }
            }

        }

        if (fMinLength < 5)
        {
            m_fBrawlMove = 5 - fMinLength;
        }

        m_fBrawlHeroPosX = m_Hero.Position.x;
    }
    /// <summary>
    /// First completes the brawl push; after that, while brawling, carries non-brawlers along with
    /// the hero's x movement so their offsets from the hero stay fixed.
    /// </summary>
    void BrawlMove()
    {
        if (IsSetupBrawl)
        {
            if (EnemyMoveAway(m_fBrawlMove, true))
            {
                m_fBrawlMove = 0.0f;
            }
        }
        else if (BrawlController.IsBrawling)
        {
            NotBrawlerForceMove(m_Hero.Position.x - m_fBrawlHeroPosX);
            m_fBrawlHeroPosX = m_Hero.Position.x;
        }
    }

    /// <summary>
    /// Pushes units outward from the hero by fLength*3*deltaTime per frame and trims the last step
    /// so the total equals fLength, returning true on that frame. For example, fLength 12 at
    /// deltaTime 0.1 gives 3.6 a frame; the fourth frame would total 14.4, so it moves 1.2 and the
    /// sum is 12. Units at the hero's exact x go in the negative direction. Outside brawl mode,
    /// dead units move too.
    /// </summary>
    bool EnemyMoveAway(float fLength, bool bIsBrawl = false)
    {
        bool ret = false;

        float addFrame = fLength * Time.deltaTime * 3;

        m_fAddedMoveAway += addFrame;

        if (m_fAddedMoveAway >= fLength)
        {
            addFrame -= (m_fAddedMoveAway - fLength);

            m_fAddedMoveAway = 0.0f;

            ret = true;
        }

        int direction = 0;
        bool bEnemyAlive = false;
        bool bWeaponAlive = true;
        foreach (Unit enemy in m_StreamManager.GetEnemyList())
        {
            bWeaponAlive = true;
            if (enemy.IsWeapon)
            {
                bWeaponAlive = (enemy as Weapon).IsAttackNone == false;
            }
            bEnemyAlive = (bIsBrawl ? (BrawlController.Instance.Brawler != enemy && enemy.IsDeath == false) : true);

            if (bEnemyAlive && bWeaponAlive)
            {
                direction = enemy.Position.x > m_Hero.Position.x ? 1 : -1;

                enemy.AddPosX(direction * addFrame);
            }
        }

        return ret;
    }

    /// <summary>
    /// Moves every living non-brawler, except idle weapons, by the same x offset.
    /// </summary>
    public void NotBrawlerForceMove(float fAddX)
    {
        bool bWeaponAlive = true;
        foreach (Unit enemy in m_StreamManager.GetEnemyList())
        {
            bWeaponAlive = true;
            if (enemy.IsWeapon)
            {
                bWeaponAlive = (enemy as Weapon).IsAttackNone == false;
            }
            if (BrawlController.Instance.Brawler != enemy && enemy.IsDeath == false && bWeaponAlive)
            {
                enemy.AddPosX(fAddX);
            }
        }
    }

    #endregion



    // 게임 초기화 함수들..
    
    #region FUNC - GameMode
    public void GameModeUISet()
    {
        // Hides the skill slots and TheOne button when the mode hides skills.
        UIInGame_SlotManager.Instance.SetSlotActive(GameMode.IsHideSkill == false);
        UIUnitController.Instance.SetTheOneButtonActive(GameMode.IsHideSkill == false);
    }
    #endregion
    #region FUNC - GameInitFunc
    /// <summary>
    /// Resets flags and round state, sets the stage from iMapIndex and checks start items. The rest
    /// of the setup waits for PlayerInfo.EnterGame's callback; on failure nothing further happens
    /// here.
    /// </summary>
    public void GameInit(bool bIsSuvival, int iMapIndex)
    {
        GameWin = false;
        GameQuit = false;

        GameClear();

        // Zeroed here; SetGameMode sets it again for speed rounds.
        remainTime = 0;

        GameMode.IsSuvival = bIsSuvival;

        Config.Instance.wave = iMapIndex;
        Config.Instance.SetStageInfo();

        StoreItemManager.Instance.CheckStartItem();

        PlayerInfo.OnResult callback = (p, success) =>
            {
                if (success)
                {
                    PlayerInfo.Instance.CalculateCharacterStat();
                    m_Hero.Init(PlayerInfo.Instance.m_Stat.m_fLife, true);

                    SetGameMode();
                    GameModeUISet();

                    BackgroundManager.Instance.Set_mapchange(GameMode.IsSuvival);
                    // These rounds start a bonus weapon in SetGameMode, and the hero is drawn
                    // black for them.
                    if (GameMode.m_Mode == GameMode.eMode.LightSwordRound || GameMode.m_Mode == GameMode.eMode.NunchakuRound)
                    {
                        Instance.m_Hero.CurColor = Color.black;
                    }

                    //시네마틱 시작
                    StartIntroAni();

                    //기다림효과 0.5f, 스타트 사운드 0.5f, 대기 호흡1초.
                    float _fIntroDelay = 2.0f;
                    m_IsIntro = true;
                    UIEffect.Instance.PlayThrillAni(true);
                    UIEffect.Instance.PlayStartRoundSound();
                    // The round starts after the 2-second intro; until then m_IsGameStart stays
                    // false and Update only refreshes stamina.
                    StartCoroutine(GameStart(_fIntroDelay));

                    UIManager.Instance.SetGameStartUI();
                }
            };

		PlayerInfo.Instance.EnterGame(callback);
    }

    // 인트로 시네마틱 시작
	void StartIntroAni()
    {
        m_Hero.m_AniController.SetIntroAnimation();
    }

    // 게임모드..
    public void SetGameMode()
    {
		// Skill use is re-enabled on every call, and the mode cases below turn it off again where
		// needed; SetNextWave also calls this for each wave.
		SkillManager.Instance.SetSkillUse(true);

        // Enum.Parse throws when the configured gameMode string is not an eMode member name.
        GameMode.m_Mode = (GameMode.eMode)Enum.Parse(typeof(GameMode.eMode), Config.m_CurInfo.gameMode);

        if (GameMode.m_Mode == GameMode.eMode.WeaponBossRound)
        {
            // Random.Range with int arguments excludes the upper bound, so 0 to 2 selects one of
            // the three weapon boss rounds.
            int rndSpecial = UnityEngine.Random.Range(0, 3);

            switch (rndSpecial)
            {
                case 0: GameMode.m_Mode = GameMode.eMode.DefenderRound;
                    break;
                case 1: GameMode.m_Mode = GameMode.eMode.DaggerRound;
                    break;
                case 2: GameMode.m_Mode = GameMode.eMode.BombRound;
                    break;
            }
        }
        
        // Stream enemies are set for every mode before the mode-specific setup.
        StreamManager.Instance.SetStreamEnemy(Config.m_CurInfo.GetStreamEnemy());

        switch (GameMode.m_Mode)
        {
            case GameMode.eMode.SpeedRound:
						SkillManager.Instance.SetSkillUse(false);
                remainTime = Config.m_CurInfo.timeLimit;
                break;
            case GameMode.eMode.TrapRound:
                break;
            case GameMode.eMode.MobRound:
                break;
            case GameMode.eMode.BossRound:
                	BossManager.Instance.Setup();
					SkillManager.Instance.SetSkillUse(false);
                break;
            //----------------------무기보스모드---------
            case GameMode.eMode.DefenderRound:
				SkillManager.Instance.SetSkillUse(false);
                break;
            case GameMode.eMode.DaggerRound:
				SkillManager.Instance.SetSkillUse(false);
                break;
            case GameMode.eMode.BombRound:
				SkillManager.Instance.SetSkillUse(false);
                break;
            //-------------------------------------------
            case GameMode.eMode.RetroFilmRound:
                EffectManager.Instance.SetRetroMode(true);
                break;
            case GameMode.eMode.ThunderStormRound:
                EffectManager.Instance.SetStormMode(true);
                break;
            case GameMode.eMode.LightSwordRound:
                BonusManager.Instance.m_BonusType = Weapon.eWeaponType.LightSword;
                BonusManager.Instance.StartBonus();
                break;
            case GameMode.eMode.NunchakuRound:
                BonusManager.Instance.m_BonusType = Weapon.eWeaponType.Nunchaku;
                BonusManager.Instance.StartBonus();
                break;
            case GameMode.eMode.SmashRound:
                // Smash rounds also feed the same stream data to the drop-object stream;
                // AddKillCount then compares kills with DropObjMax instead of EnemyMax.
                StreamManager.Instance.SetStreamDropObj(Config.m_CurInfo.GetStreamEnemy());
                break;
            case GameMode.eMode.PVP:
                PVPManager.Instance.Enter();
				BossManager.Instance.Setup();
                break;
        }
    }

    //인트로 이후 게임시작, 스타트 딜레이 필요
    IEnumerator GameStart(float fStartDelay)
    {
    	//소리 만들 기회 주기	
    	BGMManager.Instance.SetInGameBGM();

        // BGM starts before the wait, so the music plays during the intro delay.
        yield return new WaitForSeconds(fStartDelay);


        if (BonusManager.IsActive == false)
        {
            // During a bonus the hero keeps the bonus weapon and no style is applied.
            Instance.m_Hero.InitStyle(PlayerInfo.Instance.CurStyle);
        }
        Instance.SetModeWeapon();

        EffectManager.Instance.SetEffectBackRay(Color.green);
        // Set after the mode weapon is in place, so Update's first started frame sees it.
        m_IsGameStart = true;

        // Tutorial steps are advanced only while the tutorial state is not 4; the smash-round
        // tutorial below is checked regardless.
        if (PlayerInfo.Instance.m_TutorialState != 4)
        {
            if (TutorialUICustom.Instance.m_TutorialStep == TutorialUICustom.eTutorialStep.TutorialStart)
            {
                TutorialUICustom.Instance.NextStep();
            }
            if (TutorialUICustom.Instance.m_TutorialStep == TutorialUICustom.eTutorialStep.SuvivalEnd)
            {
                TutorialUICustom.Instance.SuvivalNextStep();
            }
            //데이터가 있는지 체크
            if (PlayerInfo.Instance.m_Tutorial_Brawler == false)
            {
                if (Config.Instance.wave == 2)
                {
                    TutorialUICustom.Instance.TutorialBrawler();
                }
            }
        }

        if (PlayerInfo.Instance.m_Tutorial_SmashRound == false)
        {
            if (GameMode.m_Mode == GameMode.eMode.SmashRound)
            {
                TutorialUICustom.Instance.SmashRoundStep();
            }
        }
    }

    /// <summary>
    /// Clears units and weapons first, then UI, reward, bonus, fever, stream and skill state, then
    /// resets the hero's physics and position and all kill and combo counters.
    /// </summary>
    void GameClear()
    {
        GameResource_Clear();

        UIFlyIn.Instance.ClearFlyIn();
        UIEffect.Instance.Clear();

        UIUnitController.Instance.InitTheOneGage();
        UIGuide.Instance.WeaponGuide(false);
        TutorialUICustom.Instance.ReSetInGameCount();

		RewardManager.Instance.Clear ();
        BonusManager.Instance.Reset();
        FeverManager.Instance.Reset();
        
        m_StreamManager.Init();
        SkillManager.Instance.Reset();

        m_Hero.Destroy_Rigidbody();
        m_Hero.ThisTransform.localPosition = new Vector2(0f, 0f);
        m_Hero.MissCount = 0;

        KillCount = 0;
        TotalKillCount = 0;
        m_iComboCount = 0;
        m_iMaxComboCount = 0;
		
		AchieveManager.GameAchieveCountClear ();
    }
    #endregion
#region FUNC - GameClearConfig
    /// <summary>
    /// Clears background, enemies, in-air weapons, the ball and the glory sword, and drops the
    /// mode's thrown weapon reference.
    /// </summary>
    public void GameResource_Clear()
    {
		// background - level up 클리어
		BackgroundManager.Instance.Set_Background_Clear();
        //fly
        Enemy_Clear();
        //InAir
        WeaponClear();

        GameMode.ThrowModeWeapon = null;
    }
    /// <summary>
    /// Weapons are destroyed through DestroyWeapon, other units through CharacterPool; the list is
    /// emptied afterwards.
    /// </summary>
    public void Enemy_Clear() //맵 밖으로 나간 애들 지워줘야 함
    {
		Util.DebugLog("Rena - Enemy Clear");
		foreach (Unit enemy in m_StreamManager.GetEnemyList())
        {
	        if (enemy != null)
	        {
		        if(enemy.IsWeapon)
		        {
                    (enemy as Weapon).DestroyWeapon(0f, false);
		        }
		        else
		        {
					CharacterPool.Destroy(enemy.ThisObject);
		        }
	        }
        }
        m_StreamManager.GetEnemyList().Clear();
    }

    public void WeaponClear()
    {
        foreach (Weapon inAirItem in m_InAirWeaponList)
        {
            if (inAirItem != null)
            {
				inAirItem.DestroyWeapon(0f);
            }
        }
        m_InAirWeaponList.Clear();

        // The ball is destroyed whether or not it is active.
        if (m_StreamManager.GetBall != null)
        {
			EffectPool.Destroy(m_StreamManager.GetBall.ThisObject);
        }

        // Cancels an unfinished glory so its landing in Update never runs.
        if (m_GloryWeapon != null)
        {
            m_GloryWeapon.DestroyWeapon(0f);
            m_GloryWeapon = null;
            m_bGlory = false;
        }
    }

    /// <summary>
    /// Marks the win at once so timers stop and repeated kills do not restart it, then plays the
    /// victory sequence over about 5 seconds of WaitForSeconds, which uses scaled time, before
    /// GameEnd(true).
    /// </summary>
    public IEnumerator WinRoutine()
    {
        GameWin = true;
        if (GameMode.m_Mode == GameMode.eMode.SmashRound)
        {
            m_IsGameStart = false;
        }
        else if (GameMode.m_Mode == GameMode.eMode.BossRound)
        {
            UIHUD.Instance.ClearBossLifeBar();
        }

        TimeScaleManager.Instance.TimeSlow(1.0f);
        yield return new WaitForSeconds(1.0f);

        string ResultText = "VICTORY";
        string ResultSound = "victory";
        // An all-perfect round swaps both the banner text and the sound.
        if (RewardManager.Instance.IsAllPerfect)
        {
            ResultText = "PERFECT";
            ResultSound = "perfect";
        }
        m_Hero.Victory();
        yield return new WaitForSeconds(1.0f);
        SoundManager.Instance.SoundPlay(ResultSound, -1);
        yield return new WaitForSeconds(1.0f);

        UIEffect.Instance.ShowVictory(true, ResultText);
        yield return new WaitForSeconds(2.0f);

        GameEnd(true);
    }
    /// <summary>
    /// Stops the round: StopAllCoroutines also cancels a pending GameStart, hat wait or friend
    /// switch on this object. It then resets pause, brawl, UI, boss, drop objects, resources and
    /// skills.
    /// </summary>
    public void GameEnd(bool bWin)
    {	
        GameWin = bWin;

        StopAllCoroutines();
        m_IsGameStart = false;
        m_IsIntro = false;

	    if (TimeScaleManager.Instance.IsGamePause == true)
        {
            TimeScaleManager.Instance.IsGamePause = false;
        }

        BrawlController.Instance.EndBrawl(null);
        UIManager.Instance.GameEnd();

        BossManager.Instance.End();
        DropObjManager.Instance.Clear_DropObj();

        Instance.GameResource_Clear();
        SkillManager.Instance.Reset();

		// Guest players get an interstitial if one is available and go back to the splash scene.
		if(PlayerInfo.Instance.guestLogin)
		{
			InterstitialAd.ShowIfPossible();
			Application.LoadLevel("SplashScene01");
		}
    }

    #endregion

    // 기타 함수들

    public float remainTime { get; set; }

    /// <summary>
    /// Speed is zeroed both when stopping and when resuming the stream.
    /// </summary>
    public void SetStreamStop(bool bStop)
    {
        m_StreamManager.m_bStreamStop = bStop;
        m_StreamManager.Speed = 0f;
    }

    /// <summary>
    /// False when any living unit is within 3.6 of the hero in x.
    /// </summary>
    public bool CheckSlowOK()
    {
        bool ret = true;

        foreach (Unit enemy in m_StreamManager.GetEnemyList())
        {
            if (enemy.IsDeath == false)
            {
                if ((m_Hero.Position.x - enemy.Position.x).Abs() < 3.6f)
                {
                    ret = false;
                    break;
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Registers a weapon so WeaponClear destroys it on reset.
    /// </summary>
    public void AddInAirWeapon(Unit weapon)
    { m_InAirWeaponList.Add(weapon); }
    /// <summary>
    /// Unregisters a weapon from the in-air list.
    /// </summary>
    public void RemoveInAirWeapon(Unit weapon)
    { m_InAirWeaponList.Remove(weapon); }

    /// <summary>
    /// Stops the stream, spawns a sword 4 units above the hero and parents it to the hero so it
    /// follows the hero's x, and hides any brawler. Update then pushes units 2.0 away and lowers
    /// the sword until it is handed over.
    /// </summary>
    public void StartGlory()
    {
        m_bGlory = true;
        m_fGloryMove = 2.0f;

        SetStreamStop(true);

        Vector3 pos = m_Hero.Position;
        pos.y += 4.0f;

        m_GloryWeapon = EffectPool.Instantiate(m_WeaponObject, pos, Quaternion.identity).GetComponent<Weapon>();
        m_GloryWeapon.SetWeapon(Weapon.eWeaponType.Sword, 4);

        m_GloryWeapon.ThisTransform.parent = m_Hero.ThisTransform;
        m_GloryWeapon.ThisTransform.localScale = Vector3.one;

        EffectManager.Instance.SetEffectLastHit(m_Hero.Position);

        //브롤러 일시 정지
        if (BrawlController.IsBrawling)
        {
            BrawlController.Instance.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Restarts the round and cancels skill and brawl. A normal revival pushes units away, while a
    /// friend revival does not. The mode weapon is re-added, and during a bonus a hidden bonus
    /// weapon with life 100000 is given and the hero's color is reset to white.
    /// </summary>
    public void StartRevival(float fLifeRate, bool bIsFriend = false)
    {
        m_IsGameStart = true;
        SkillManager.Instance.SkillCancel(null);

        BrawlController.Instance.CancelBrawl();
        m_Hero.RevivalStart(fLifeRate, bIsFriend);

		if(bIsFriend == false)
		{
			StartEnemyRunawaySetup();
		}
        
        SetModeWeapon();

        if (BonusManager.IsActive)
        {
            Weapon newWeapon = EffectPool.Instantiate(Instance.m_WeaponObject).GetComponent<Weapon>();
            newWeapon.SetWeapon(BonusManager.Instance.m_BonusType, 0);
            m_Hero.AddNormalWeapon(newWeapon);

            newWeapon.Life = 100000f;
            newWeapon.ThisObject.SetActive(false);

            m_Hero.CurColor = Color.white;
        }

		UIGuide.Instance.ShowHealSprite();
        UIFlyIn.Instance.Fly_In_Streak("Revival", 3.0f);
    }

    /// <summary>
    /// Only the three weapon boss modes spawn a weapon here. Defender gets a sword added as a
    /// normal weapon with life 1000000; Bomb and Dagger set it as the current weapon.
    /// </summary>
    public void SetModeWeapon()
    {
        if (GameMode.m_Mode == GameMode.eMode.DefenderRound || GameMode.m_Mode == GameMode.eMode.BombRound || GameMode.m_Mode == GameMode.eMode.DaggerRound)
        {
            Vector3 pos = m_Hero.Position;
            pos.y += 4.0f;

            Weapon baseWeapon = EffectPool.Instantiate(m_WeaponObject, pos, Quaternion.identity).GetComponent<Weapon>();
            if (GameMode.m_Mode == GameMode.eMode.DefenderRound)
            {
                baseWeapon.SetWeapon(Weapon.eWeaponType.Sword, 4);
                m_Hero.AddNormalWeapon(baseWeapon);

                baseWeapon.Life = 1000000;
            }
            else if (GameMode.m_Mode == GameMode.eMode.BombRound || GameMode.m_Mode == GameMode.eMode.DaggerRound)
            {
                baseWeapon.SetWeapon(GameMode.m_Mode == GameMode.eMode.BombRound ? Weapon.eWeaponType.Bomb : Weapon.eWeaponType.Dagger, 0);
                m_Hero.SetCurWeapon(baseWeapon);
            }
        }
    }

    /// <summary>
    /// Update starts the 12-unit runaway push on its next started frame.
    /// </summary>
    public void StartEnemyRunawaySetup()
    {
        m_bEnemyRunawaySetup = true;
    }

    #region 특수모드(itemset, bombround, daggerround

    /// <summary>
    /// In-air weapons are cleared only when activating with bWeaponClear; every Enemy in the stream
    /// receives the new state either way.
    /// </summary>
    public void SetSpecialMode(bool bActive, bool bWeaponClear = true, bool bIsBonus = false)
    {
        if (bActive && bWeaponClear)
        {
            WeaponClear();
        }

        foreach (Unit e in m_StreamManager.GetEnemyList())
        {
            Enemy enemy = e as Enemy;
            if (enemy != null)
            {
                enemy.SetWeaken(bActive, bWeaponClear, bIsBonus);
            }
        }
    }

    #endregion

    /// <summary>
    /// Applies to every unit, weapons and the ball's list entries included.
    /// </summary>
    public void SetEnemyAllSelect(bool bSet)
    {
        foreach (Unit enemy in m_StreamManager.GetEnemyList())
        {
            enemy.AleadySelected = bSet;
        }
    }

    /// <summary>
    /// Enemies dying by fatality keep their color.
    /// </summary>
    public void SetEnemyColorChange(bool bSet)
    {
        foreach (Unit enemy in m_StreamManager.GetEnemyList())
        {
            if (enemy is Enemy && (enemy as Enemy).m_DeathType != Character.eDeathType.Fatality)
            {
                (enemy as Enemy).SetEnemyColor(bSet, Color.gray);
            }
        }
    }

    /// <summary>
    /// Ends any boss, resets wave kills, drops weapons and advances the wave before reloading mode
    /// and weapon. In speed rounds SetGameMode first resets remainTime to timeLimit, so leftover
    /// time is lost before timeattack is added.
    /// </summary>
    void SetNextWave()
    {
        BossManager.Instance.End();

        KillCount = 0;
        m_Hero.DropAllWeapon();
        Config.Instance.wave++;
        Config.Instance.SetStageInfo();
        SetGameMode();
        SetModeWeapon();

        BGMManager.Instance.SetInGameBGM();
        remainTime += Config.Instance.timeattack;
    }


    /// <summary>
    /// Forces a collection and clears all enemies for both the start and the end of bonus mode.
    /// </summary>
    public void OnBonusMode(bool start)
    {
        System.GC.Collect();

        Enemy_Clear();
    }

    /// <summary>
    /// True only when a target exists, the zone lists are not empty, the target is more than 5 away
    /// in x, and TheOne is active.
    /// </summary>
    public bool HeroRun(Unit taget)
    {
        bool ret = false;

		//5.3.1 수정 : 주인공이 뛰면서 스킬 쓰는 버그 수정.
		if(taget != null && GetEnemyCountInZone() > 0 &&
			(m_Hero.Position.x - taget.Position.x).Abs() > 5.0f && SpecialAttackManager.Instance.IsTheOneActive == true)
        {
            ret = true;
        }

        return ret;
    }

    /// <summary>
    /// Kills during an in-game tutorial are not counted. Each counted kill raises the wave, total
    /// and combo counts and updates the combo UI. It then checks the win: smash rounds win at
    /// DropObjMax kills; other modes at EnemyMax, where survival adds a bonus point instead of
    /// winning.
    /// </summary>
    public void AddKillCount()
    {
        if (!TutorialUICustom.Instance.m_InGameActive)
        {
            Instance.KillCount++;					// 이번 웨이브에서 죽인 놈 수..  몬스터 죽는타이밍에 애니메이션이 있으 삭제후 카운트 갱신해야합니당
            Instance.TotalKillCount++;				// 연속으로 몇명까지 죽일수 있었는지..
            Instance.m_iComboCount++;               // 콤보 수

            UIEffect.Instance.SetComboEffect(Instance.m_iComboCount.ToString());

            if (m_iMaxComboCount <= Instance.m_iComboCount)
            {
                m_iMaxComboCount = Instance.m_iComboCount;
            }

			UIFlyIn.Instance.ComboFlyIn(m_iComboCount);
			UIFlyIn.Instance.KillStreakFlyIn(TotalKillCount);

            if (GameMode.m_Mode == GameMode.eMode.SmashRound && Instance.KillCount >= StreamManager.Instance.DropObjMax && !GameWin)
            {
                StartCoroutine(WinRoutine());
            }
            else if (GameMode.m_Mode != GameMode.eMode.SmashRound && Instance.KillCount >= StreamManager.Instance.EnemyMax)
            {
                if (GameMode.IsSuvival)
                {
                    BonusManager.Instance.AddActivePoint();
                }
                // Once: a kill after the win (an assault ending late) must not end the next game too.
                else if (!GameWin) //stageconfig < 저장.
                {
                    StartCoroutine(WinRoutine());
                }
            }
        }
    }

    /// <summary>
    /// True when that side has nothing in the zone and e is its nearest unit outside the guide;
    /// left-flagged enemies are checked against the red list, as in CheckEnemyInZone.
    /// </summary>
    public bool IsFastApproach(Enemy e)
    {
        if(e.IsDirectionLeft)
        {
            return (m_ClosestRedList.Count == 0) && (e == m_ClosestRed);
        }
        else
        {
            return (m_ClosestBlueList.Count == 0) && (e == m_ClosestBlue);
        }
    }

    /// <summary>
    /// Update consumes this on its next started frame.
    /// </summary>
    public void IsNextWave(bool bSet)
    {
        m_bNextWave = bSet;
    }

    /// <summary>
    /// bSet true returns the red count (left-flagged units), false the blue count.
    /// </summary>
    public int IsEnemyApproach(bool bSet)
    {
        if(bSet)
        {
            return m_ClosestRedList.Count;
        }
        else
        {
            return m_ClosestBlueList.Count;
        }
    }

	/// <summary>
	/// After the delay, swaps in the friend: the stance item's classType picks the style, and the
	/// mystique and artifact items also feed the slot UI. The player's stat is backed up before
	/// friend skills are equipped and the passive stat recalculated. The hero is then
	/// re-initialized and revived at half life as a friend revival.
	/// </summary>
	IEnumerator ChangeFriendCharcter(float fTime)
	{
		yield return new WaitForSeconds(fTime);

        m_Hero.DropHat();

		m_FriendItemList.Clear();

		List<Item> mystiqueList = new List<Item>();
		List<Item> artifactsList = new List<Item>();

		PlayerInfo.UserSimpleInfo friendInfo = PlayerInfo.Instance.m_PlayFriend;
		
		Item stanceItem = new Item(friendInfo.m_StanceInfo);
        Character.eStyle style = (Character.eStyle)Enum.Parse(typeof(Character.eStyle), stanceItem.m_Info.classType);
		m_FriendItemList.Add(stanceItem);

		foreach(PlayerInfo.ItemUserInfo info in friendInfo.m_MystiqueInfos)
		{
			Item friendItem = new Item(info);
			
			m_FriendItemList.Add(friendItem);
			mystiqueList.Add(friendItem);
		}

		foreach(PlayerInfo.ItemUserInfo info in friendInfo.m_ArtifactInfos)
		{
		    Item friendItem = new Item(info);
			
			m_FriendItemList.Add(friendItem);
			artifactsList.Add(friendItem);
		}

        // Saved before m_Stat is replaced so RestoreFriendCharacter can put it back.
        PlayerInfo.Instance.m_BackupStat = PlayerInfo.Instance.m_Stat;

        // 설정된 아이템에 대한 정보 설정
		SkillManager.Instance.Clear();
		
		foreach(Item item in m_FriendItemList)
		{
			if(item.IsHat)
			{
			    SetHeroHat(item.m_Info.classType);
			}

			foreach(Skill skill in item.m_AbilityList)
			{
				SkillManager.Instance.EquipSkill(skill);
			}
		}
		
		PlayerInfo.Instance.m_Stat = SkillManager.Instance.CalculatePassiveStat();

        m_Hero.Init(PlayerInfo.Instance.m_Stat.m_fLife, false);
		m_Hero.InitStyle(style);
        StartRevival(0.5f, true);

		UIInGame_SlotManager.Instance.Set(mystiqueList, artifactsList);

        UIHUD.Instance.SetActive(!(GameMode.m_Mode == GameMode.eMode.BossRound));
	}

	/// <summary>
	/// The 1.5-second delay lets the friend effect play before the swap.
	/// </summary>
	public void ChangeFriendCharcter()
	{
		UIEffect.Instance.ShowFriendEffect();
		StartCoroutine(ChangeFriendCharcter(1.5f));
	}

	/// <summary>
	/// Reverses the friend swap: removes the hat, re-equips the player's own items and skills,
	/// restores the backed-up stat and re-initializes hero life and style.
	/// </summary>
	public void RestoreFriendCharacter()
	{
        m_Hero.DropHat();

		SkillManager.Instance.Clear();
		ItemManager.InitEquipItems();
        SkillManager.Instance.SkipRevival();
        
        UIInGame_SlotManager.Instance.SetUIInSlot();

        PlayerInfo.Instance.m_Stat = PlayerInfo.Instance.m_BackupStat;

        m_Hero.Init(PlayerInfo.Instance.m_Stat.m_fLife, false);

        m_Hero.InitStyle(PlayerInfo.Instance.CurStyle);
	}

	public void SetHeroHat(string name)
	{
		StartCoroutine(WaitForHat(name));
	}

	/// <summary>
	/// Polls every fixed update until the scene load flag is set, then attaches the hat.
	/// </summary>
	IEnumerator WaitForHat(string name)
	{
	    while (UIManager.Instance.m_SceneLoad == false)
	    {
            yield return new WaitForFixedUpdate();
	    }

		StreamManager.Instance.AddHat(m_Hero, name);
	}

    /// <summary>
    /// Destroys the hero's current hat when there is one.
    /// </summary>
    public void ClearHeroHat()
    {
        if (m_Hero != null && m_Hero.CurHat != null)
        {
            m_Hero.CurHat.Destroy();
        }
    }
}
