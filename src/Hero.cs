/*
 * Drives the player fighter: it turns left and right input into moves, attacks and special kill
 * sequences, takes damage, and decides what happens on death. Input from InputLeft, InputRight or
 * the SendAttack RPC goes to GetHeroInput. That method picks a target, rolls for special kills and
 * starts a move, and arriving at the move's goal fires Attack through MoveEnd. Update counts down
 * the shock, hit, force-spin and delayed-strike timers on unscaled time, and the fatality timer
 * through Util.SafeRealTime, so slow motion does not stretch them. Init must set a maximum life
 * above zero before any life ratio is read.
 */
using static HttpNetwork;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hero : Character
{
    /// <summary>
    /// Speed passed to SetMove for every move that input starts, and exposed through HeroSpeed.
    /// </summary>
    private const float m_HeromoveSpeed = 15f;
    /// <summary>
    /// Bounds on the per-frame step Move takes toward a target: 0.5 caps the ordinary and
    /// delayed-strike steps, and 0.2 is the floor for the ordinary and brawling steps.
    /// </summary>
    private const float m_fDistanceSpeedMax = 0.5f;
    private const float m_fDistanceSpeedMin = 0.2f;
    /// <summary>
    /// Seconds the Get_Hit action lasts before Update returns it to None, counted in m_fHitTime on
    /// unscaled time.
    /// </summary>
    private const float m_fHitTimeMax = 1.5f;
    /// <summary>
    /// Set only by Init and divides Life in fHeroLifeBarValue, IsLifeFull and GetHit's 15% check,
    /// so it must be above zero before those are read.
    /// </summary>
    private float m_LifeMax;
    private float m_fHitTime;
    /// <summary>
    /// Edge latches: a press acts once and then waits for the matching OnRelease call to re-arm it,
    /// so holding a button does not repeat attacks.
    /// </summary>
    private bool m_bInputLeft = true;
    private bool m_bInputRight = true;
    /// <summary>
    /// FatalityClear zeroes both counters; SetInputFatality counts taps in m_iAssaultHitCount
    /// during an Assault or smash fatality.
    /// </summary>
    public int m_iAssaultCounter;
    public int m_iAssaultHitCount;
    /// <summary>
    /// Seconds left on the active fatality. UpdateFatality ends the fatality when this drops below
    /// zero, and CheckFatality only starts a new one while it is exactly zero.
    /// </summary>
    public float m_fFatalityTime;
    /// <summary>
    /// Set by CheckWeaponSpin after an attack. Update clears it and restores the style's idle pose
    /// 0.5 unscaled seconds later.
    /// </summary>
    private bool m_bForceSpin;
    private float m_fForceSpinTime;
    private int m_iHeroMissCount;
    /// <summary>
    /// While set, Update forces CurColor to black on every frame.
    /// </summary>
    private bool m_bUnarmed;
    /// <summary>
    /// Enemy locked into the current fatality, impale or assault. FatalityClear restores its color
    /// and then nulls this.
    /// </summary>
    public Unit temp_AssaultTaget;
    /// <summary>
    /// Each allows one use per game. Die swaps in the friend only while m_bUseFriend is false and
    /// offers the paid revival only while m_bCashRevival is false. Reset clears both only when
    /// called with bGameStart.
    /// </summary>
    private bool m_bUseFriend;
    private bool m_bCashRevival;
    public GameObject m_DrunkenBottle;
    public GameObject m_TigerAura;
    public GameObject m_TigerAura_MaxLevelEffect;
    /// <summary>
    /// Fetched from the revival popup on the first Revival call and reused afterwards.
    /// </summary>
    private UIRevival_Time _ReTime;
    public override bool IsHero
    {
        get
        {
            return true;
        }
    }
    public bool HasThrowWeapon
    {
        get
        {
            return this.m_CurWeapon != null && this.m_CurWeapon.IsThrowWeapon;
        }
    }
    public bool IsLifeFull
    {
        get
        {
            return this.m_Life >= this.m_LifeMax;
        }
    }
    /// <summary>
    /// True while the held weapon has index 4. Heal calls GloryEnd, which drops all weapons, when
    /// this holds.
    /// </summary>
    public bool IsGlory
    {
        get
        {
            return this.CurWeapon != null && this.CurWeapon.WeaponIndex == 4;
        }
    }
    public float HeroSpeed
    {
        get
        {
            return m_HeromoveSpeed;
        }
    }
    /// <summary>
    /// Fraction of life left, 1 at full. For example, Life 30 of a 120 maximum gives 0.25.
    /// </summary>
    public float fHeroLifeBarValue
    {
        get
        {
            return this.Life / this.m_LifeMax;
        }
    }
    public float fLifeMax
    {
        get
        {
            return this.m_LifeMax;
        }
    }
    public int MissCount
    {
        get
        {
            return this.m_iHeroMissCount;
        }
        set
        {
            this.m_iHeroMissCount = value;
        }
    }
    /// <summary>
    /// Registers this hero with the GameManager so that other managers can reach it.
    /// </summary>
    private void Start()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.m_Hero = this;
        }
    }
    /// <summary>
    /// Block lasts a single frame: SetBlock sets it and the next Update clears it. Get_Hit instead
    /// waits m_fHitTimeMax unscaled seconds.
    /// </summary>
    protected override void Update()
    {
        if (this.m_bForceSpin)
        {
            this.m_fForceSpinTime += Time.unscaledDeltaTime;
            // Half an unscaled second after CheckWeaponSpin, the spin ends and the idle pose for
            // the current attack style returns.
            if (this.m_fForceSpinTime > 0.5f)
            {
                this.ResetWeaponForceSpin();
                this.m_AniController.SetStyleIdleAnimation(this.AttackStyle, false);
            }
        }
        if (this.m_fShockTime > 0f)
        {
            // GetHeroInput ignores attacks while this is above zero. When the countdown passes
            // zero it is clamped back to 0 and the guide leaves its hit or miss state.
            this.m_fShockTime -= Time.unscaledDeltaTime;
            if (this.m_fShockTime < 0f)
            {
                this.m_fShockTime = 0f;
                UIGuide.Instance.SetGuideState(UIGuide.eGuideState.Normal);
            }
        }
        if (this.m_Action == Character.eAction.Get_Hit)
        {
            this.m_fHitTime += Time.unscaledDeltaTime;
            if (this.m_fHitTime >= m_fHitTimeMax)
            {
                this.m_Action = Character.eAction.None;
                this.m_fHitTime = 0f;
            }
        }
        else if (this.m_Action == Character.eAction.Block)
        {
            this.m_Action = Character.eAction.None;
        }
        if (this.m_bUnarmed)
        {
            this.CurColor = Color.black;
        }
        this.UpdateFatality();
        this.UpdateDelayStrikeCounter();
        base.Update();
    }
    /// <summary>
    /// The bottle shows only in the Drunken style and the aura only in Tiger. The max-level aura
    /// also needs the equipped stance to be fully enchanted.
    /// </summary>
    public override void InitStyle(Character.eStyle eType)
    {
        base.InitStyle(eType);
        this.m_DrunkenBottle.SetActive(eType == Character.eStyle.Drunken);
        this.m_TigerAura.SetActive(eType == Character.eStyle.Tiger);
        this.m_TigerAura_MaxLevelEffect.SetActive(eType == Character.eStyle.Tiger && ItemManager.m_Stances[PlayerInfo.Instance.m_EquipedStance].m_UserInfo.IsFullEnchant);
    }
    /// <summary>
    /// After the base style change, this also switches to the idle animation of the new style.
    /// </summary>
    public override void SetStyle(Character.eStyle eType)
    {
        base.SetStyle(eType);
        this.m_AniController.SetStyleIdleAnimation(eType, false);
    }
    /// <summary>
    /// While the hero is still sliding after the base step (m_iSlide not zero), the game also
    /// slides the enemies.
    /// </summary>
    protected override void Slide()
    {
        base.Slide();
        if (this.m_iSlide != 0)
        {
            GameManager.Instance.SlideEnemy();
        }
    }
    /// <summary>
    /// Returns the x step taken this frame. While attacking a target, the goal is 0.64 units beside
    /// the target on the ground (y 0), and the mode picks the step size. Otherwise, with speed
    /// above zero, the hero walks at m_fSpeed per unscaled second in m_Direction. The result is 0
    /// when neither case applies or when CheckMoveEnd reports that the hero has arrived.
    /// </summary>
    protected override float Move()
    {
        float result = 0f;
        if (this.m_Action == Character.eAction.Attack && this.m_Target != null)
        {
            this.m_vTagetPos = this.m_Target.Position;
            // A hero facing left aims at the target's x plus 0.64. A hero facing right aims at the
            // target's x minus 0.64. This matches the goal GetHeroInput sets.
            this.m_vTagetPos.x += 0.64f * ((!this.IsDirectionLeft) ? -1 : 1);
            this.m_vTagetPos.y = 0f;
            if (!this.CheckMoveEnd())
            {
                float distance = this.m_vTagetPos.x - this.Position.x;
                int sign = (distance <= 0f) ? -1 : 1;
                if (this.m_IsDelayedStrikeActive)
                {
                    // Delayed strike creeps forward: it takes the gap minus 0.05, divides it by 5,
                    // scales it by speed and frame time, and caps it at 0.5. For example, a gap of
                    // 1.05 with speed 15 and dt 0.02 gives (1.0 / 5) × 15 × 0.02 = 0.06.
                    distance = (Mathf.Max(0f, Util.Abs(distance) - 0.05f) * sign) / 5f;
                    result = Mathf.Min(m_fDistanceSpeedMax, Time.unscaledDeltaTime * this.m_fSpeed * distance);
                }
                else if (BrawlController.IsBrawling)
                {
                    // Multiplying distance by sign gives the absolute gap, so the step is 10 ×
                    // speed × gap × dt, at least 0.2 and with no upper cap, then signed again. For
                    // example, a gap of 2 with speed 15 and dt 0.02 gives a step of 6.
                    distance = Time.unscaledDeltaTime * 10f * this.m_fSpeed * distance * sign;
                    result = Mathf.Max(distance, m_fDistanceSpeedMin) * sign;
                }
                else
                {
                    // The ordinary step is the absolute gap × speed × dt, clamped to 0.2–0.5 and
                    // then signed. For example, a gap of 1 with speed 15 and dt 0.02 gives 0.3,
                    // while a gap of 3 gives 0.9, capped to 0.5.
                    distance = Time.unscaledDeltaTime * this.m_fSpeed * distance * sign;
                    result = Mathf.Clamp(distance, m_fDistanceSpeedMin, m_fDistanceSpeedMax) * sign;
                }
                this.AddPosX(result);
            }
        }
        else if (this.m_fSpeed > 0f)
        {
            // A free walk with no target moves at a constant m_fSpeed in the facing direction,
            // with no clamp.
            int sign = (this.m_Direction != Unit.eDirection.Right) ? -1 : 1;
            result = Time.unscaledDeltaTime * this.m_fSpeed * sign;
            this.AddPosX(result);
        }
        return result;
    }
    /// <summary>
    /// Arriving at the move goal is what fires the attack; GetHeroInput only starts the move.
    /// </summary>
    protected override bool MoveEnd()
    {
        bool arrived = base.MoveEnd();
        if (arrived)
        {
            this.Attack();
        }
        return arrived;
    }
    /// <summary>
    /// Uses the base attack's hit result. A landed hit costs the held weapon one life, and any
    /// attack in a weapon style may start a forced spin. Pending throw weapons are re-equipped 0.6
    /// s later, and the Crane base style drops coins on each landed hit.
    /// </summary>
    public override bool Attack()
    {
        bool landed = base.Attack();
        if (this.m_CurWeapon != null)
        {
            if (landed)
            {
                // AddNormalWeapon starts weapons at 5 life, so five landed hits bring one to 0.
                // CheckWeaponLife then drops it on the next accepted input.
                this.m_CurWeapon.Life -= 1f;
            }
            this.CheckWeaponSpin();
        }
        this.SetFatalityEffect();
        if (this.m_ThrowWeapons.Count > 0)
        {
            base.StartCoroutine(this.SetThrowWeaponAfterDealy(0.6f));
        }
        if (landed && this.m_OrignStyle == Character.eStyle.Crane)
        {
            EffectManager.Instance.CreateEffect("Effect_Goldcoindrop", this.Position);
        }
        return landed;
    }
    /// <summary>
    /// Always clears the special-attack count, combo effect and slow-motion hold, then enters
    /// Get_Hit with 0.5 s of shock before deciding on damage. Damage is attack × DamageFactor ×
    /// defense rate. The attack value comes from the enemy type, from Boss during a boss fight,
    /// from Fire for a DamageArea (which ignores defense), or is 100 otherwise. A successful dodge
    /// returns false and skips base.GetHit; every other path ends in base.GetHit.
    /// </summary>
    public override bool GetHit(Unit c)
    {
        SpecialAttackManager.Instance.AttackCountClear();
        UIUnitController.Instance.ClearTheOneGage();
        if (!TutorialUICustom.Instance.m_InGameActive)
        {
            RewardManager.Instance.NoHit = false;
        }
        // The score penalty is taken before the dodge roll, so a dodged hit still costs score.
        RewardManager.Instance.AddOriginScore(-Config.Instance.getHitScorePenalty * Config.m_CurInfo.damageFactor);
        UIEffect.Instance.SetEndComboEffect();
        TimeScaleManager.Instance.TimeSlowKeepTimeReset();
        TimeScaleManager.Instance.SetCameraTilt(0.2f);
        // These are set before the dodge roll, so even a dodged hit starts the shock. SetBlock
        // then replaces Get_Hit with Block when the source is a Character.
        this.m_Action = Character.eAction.Get_Hit;
        this.m_fShockTime = 0.5f;
        this.m_fHitTime = 0f;
        UIGuide.Instance.SetGuideState(UIGuide.eGuideState.Hit);
        // In throw mode, the hero keeps the carried throw weapons when hit.
        if (!GameMode.IsThrowMode)
        {
            this.DropThrowWeapon();
        }
        this.FatalityTypeClear();
        Character character = c as Character;
        Enemy enemy = c as Enemy;
        float attack = 0f;
        float defenseRate = PlayerInfo.Instance.DefenseRate;
        if (enemy != null)
        {
            attack = GameInfo.GetAttack(enemy.EnemyType.ToString(), GameMode.IsSuvival);
            if (BossManager.IsActive)
            {
                attack = GameInfo.GetAttack("Boss", GameMode.IsSuvival);
            }
        }
        else if (c is DamageArea)
        {
            attack = GameInfo.GetAttack("Fire", GameMode.IsSuvival);
            defenseRate = 1f;
        }
        else
        {
            attack = 100f;
        }
        // For example, attack 20 with DamageFactor 1.5 and defense rate 0.8 gives 24 damage.
        float damage = attack * Config.Instance.DamageFactor * defenseRate;
        if (Util.CheckProbability(PlayerInfo.Instance.m_Stat.m_fDodge * 100f))
        {
            // Dodge: the hero blocks, is knocked 20 slide units away from the source and takes no
            // damage.
            this.SetBlock(character, true);
            if (c != null)
            {
                this.KnockBack(c, 20);
            }
            return false;
        }
        // During a bonus, the hit animation and sound play and damage applies outside survival
        // mode. The skill, fever and glory handling below is skipped.
        if (BonusManager.IsActive)
        {
            this.SetHitAction(c);
            this.PlayHitSound(character);
            if (!GameMode.IsSuvival)
            {
                this.m_Life -= damage;
            }
        }
        else if (this.m_Life > 0f)
        {
            // Only a living hero reaches this branch; at zero life the call falls straight through
            // to base.GetHit.
            TimeScaleManager.Instance.TimeSlow(10f, 1f, 0.5f);
            // If a Hit-type skill activates, the hit is deflected. The hero blocks, is knocked
            // back and shows a deflect effect parented to itself, and takes no damage.
            if (SkillManager.Instance.CheckAndActive(Skill.eActiveType.Hit, c, Unit.eDirection.None))
            {
                this.SetBlock(character, true);
                if (c != null)
                {
                    this.KnockBack(c, 20);
                }
                this.m_Action = Character.eAction.Get_Hit;
                EffectManager.Instance.CreateEffect("Effect_Deflect", this.Position).transform.parent = this.ThisTransform;
            }
            else
            {
                // Taking real damage cancels an active Guillotine skill.
                if (SkillManager.Instance.CheckOccupied("Guillotine"))
                {
                    SkillManager.Instance.SkillCancel("Guillotine");
                }
                // Life ratio before damage, used to detect the hit that crosses the 15% line.
                float lifeRate = this.m_Life / this.m_LifeMax;
                // Fever makes the hero immune to damage, but the hit still breaks the combo and
                // resets the fever.
                if (!FeverManager.IsActive)
                {
                    this.m_Life -= damage;
                    TutorialUICustom.Instance.Check_TutorialEtcStep(TutorialUICustom.eTutorialEtcStep.Hit);
                }
                GameManager.Instance.m_iComboCount = 0;
                FeverManager.Instance.Reset();
                Weapon weapon = c as Weapon;
                // With no source the effect uses the left direction; otherwise it follows the
                // source's facing.
                EffectManager.Instance.HitEffect(this.m_HitPosition, "Hero", this.m_HandPosition, weapon, (!(c != null)) ? true : c.IsDirectionLeft, Enemy.eEnemyType.Normal, Color.white);
                if (this.m_Life > 0f)
                {
                    // Glory starts only on the hit that takes life from above 15% to 15% or below.
                    // For example, 20 of 100 minus 6 damage gives 0.14. It also requires no boss,
                    // throw or DefenderRound mode, no fever, and the last-hit skill. Other hits
                    // that leave the hero alive play the normal hit reaction.
                    if (this.m_Life / this.m_LifeMax <= 0.15f && lifeRate > 0.15f && !GameMode.IsBossMode && !GameMode.IsThrowMode && GameMode.m_Mode != GameMode.eMode.DefenderRound && !FeverManager.IsActive && SkillManager.Instance.m_bHaveLastHit)
                    {
                        this.GloryStart();
                    }
                    else
                    {
                        this.SetHitAction(c);
                    }
                }
                this.PlayHitSound(character);
            }
        }
        return base.GetHit(c);
    }
    /// <summary>
    /// Shows the DEFEAT streak and starts the death sequence; Die decides later whether the run
    /// continues.
    /// </summary>
    protected override void Death(Unit c)
    {
        UIFlyIn.Instance.Fly_In_Streak("DEFEAT", 3f);
        this.ProcessDeath();
    }
    public override void PlayHitSound(Character c)
    {
        SoundManager.Instance.SoundPlay("VoiceHit", -1);
        base.PlayFinishSound(c);
    }
    /// <summary>
    /// Reset runs first, then maximum and current life are set to the same value, so the hero
    /// starts at full life. Passing bGameStart also re-enables the once-per-game friend swap and
    /// paid revival.
    /// </summary>
    public void Init(float LifeMax, bool bGameStart = false)
    {
        this.Reset(bGameStart);
        this.m_LifeMax = LifeMax;
        this.Life = LifeMax;
    }
    /// <summary>
    /// Leaves life untouched; Init and RevivalStart set it right after calling this.
    /// </summary>
    private void Reset(bool bGameStart = false)
    {
        this.DropAllWeapon();
        this.m_fSpeed = 0f;
        this.m_Action = Character.eAction.None;
        this.CurColor = Color.white;
        this.CurTarget = null;
        this.FlipReset();
        if (bGameStart)
        {
            this.m_bUseFriend = false;
            this.m_bCashRevival = false;
        }
    }
    /// <summary>
    /// Turns the hero to face c and slides it away from c. A hero at or left of c gets -iSlide,
    /// otherwise +iSlide. A null c does nothing.
    /// </summary>
    public void KnockBack(Unit c, int iSlide)
    {
        if (c != null)
        {
            Unit.eDirection dirType = (this.Position.x <= c.Position.x) ? Unit.eDirection.Right : Unit.eDirection.Left;
            this.Flip(dirType, false);
            this.m_iSlide = ((this.Position.x <= c.Position.x) ? (-iSlide) : iSlide);
        }
    }
    /// <summary>
    /// A deflected block picks from variants 0–5 and a plain block from variants 0–7, since integer
    /// Random.Range excludes its upper bound. The block animation comes from the attacker's
    /// attack-table entry. A null attacker leaves the action unchanged.
    /// </summary>
    public void SetBlock(Character c, bool bIsDeflected = false)
    {
        if (c != null)
        {
            this.m_Action = Character.eAction.Block;
            if (BonusManager.IsActive)
            {
                this.CurColor = Color.black;
            }
            if (bIsDeflected)
            {
                this.m_iBlock = UnityEngine.Random.Range(0, 6);
            }
            else
            {
                this.m_iBlock = UnityEngine.Random.Range(0, 8);
            }
            this.m_AniController.SetBlockAnimation(Character.m_AttackTable[c.AttackTotalIndex], this.m_iBlock);
        }
    }
    private void SetHitAction(Unit c)
    {
        Character character = c as Character;
        // A source that is not a Character uses attack type 0. One of four hit variants (0–3) is
        // chosen at random.
        int attackType = (!(character != null)) ? 0 : Character.m_AttackTable[character.AttackTotalIndex];
        this.m_AniController.SetHitAnimation(attackType, UnityEngine.Random.Range(0, 4));
        this.KnockBack(c, 20);
    }
    /// <summary>
    /// Clears the game-start flag first so GetHeroInput stops accepting attacks, then plays death
    /// animation 0. After 2 s, Die chooses between revival, friend swap and game end.
    /// </summary>
    public void SetDeathAction()
    {
        GameManager.Instance.m_IsGameStart = false;
        int deathNum = 0;
        this.m_AniController.SetDeathAnimation(deathNum);
        base.StartCoroutine(this.Die(2f));
    }
    /// <summary>
    /// Moves the collider center and adds a Rigidbody if none exists. It locks z movement and
    /// rotation, then pushes the body along x with a random force of 50–299, opposite to the way
    /// the hero faces.
    /// </summary>
    private void Rigidbody_effect(int DeathNum)
    {
        BoxCollider box = base.GetComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.48f, 1f);
        Rigidbody rigidbody = this.ThisObject.GetComponent<Rigidbody>();
        if (rigidbody == null)
        {
            rigidbody = this.ThisObject.AddComponent<Rigidbody>();
        }
        if (rigidbody != null)
        {
            rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
            float force = UnityEngine.Random.Range(50, 300);
            int sign = (!this.IsDirectionLeft) ? -1 : 1;
            rigidbody.AddForce(new Vector3(force * sign, 0f, 0f));
        }
    }
    public void Destroy_Rigidbody()
    {
        UnityEngine.Object.Destroy(this.ThisObject.GetComponent<Rigidbody>());
    }
    /// <summary>
    /// Waits m_DieWait seconds and does nothing if the game was quit. Otherwise it tries these in
    /// order: a Death-type skill, which ends the coroutine; a stored revival item, which revives at
    /// its value and is then cleared; and a one-time swap to the friend, if one is set. Last, it
    /// restores any friend and offers the paid revival popup, unless that was already used this
    /// game or the player is a guest. In that case the game ends as a loss.
    /// </summary>
    public IEnumerator Die(float m_DieWait)
    {
        yield return new WaitForSeconds(m_DieWait);
        if (!GameManager.Instance.GameQuit)
        {
            if (SkillManager.Instance.CheckAndActive(Skill.eActiveType.Death, null, Unit.eDirection.None))
            {
                yield break;
            }
            if (StoreItemManager.Instance.GetItemValue(StoreItemManager.eItemType.Revival) > 0f)
            {
                GameManager.Instance.StartRevival(StoreItemManager.Instance.GetItemValue(StoreItemManager.eItemType.Revival));
                StoreItemManager.Instance.SetRevivalValue(0f);
            }
            else if (!this.m_bUseFriend && PlayerInfo.Instance.m_PlayFriend != null)
            {
                this.m_bUseFriend = true;
                GameManager.Instance.ChangeFriendCharcter();
            }
            else
            {
                // Swaps back only if a friend was used in this game.
                this.RestoreFriendCharacter();
                if (!this.m_bCashRevival && !PlayerInfo.Instance.guestLogin)
                {
                    this.Revival();
                }
                else
                {
                    GameManager.Instance.GameEnd(false);
                }
            }
        }
    }
    public void RestoreFriendCharacter()
    {
        if (!this.m_bUseFriend)
        {
            return;
        }
        GameManager.Instance.RestoreFriendCharacter();
    }
    /// <summary>
    /// Shows the paid-continue popup at the configured price with a countdown. Accepting with
    /// enough cash asks the server to continue. On success the hero revives at full life, and the
    /// HUD shows except in BossRound. On failure the error is shown and this popup reopens.
    /// Accepting without enough cash reopens the popup and opens the cash shop. Declining ends the
    /// game.
    /// </summary>
    private void Revival()
    {
        int price = Config.Instance.continuePrice;
        string desc = Locale.Get("RevivalPopup", new object[]
        {
            price
        });
        if (this._ReTime == null)
        {
            this._ReTime = UIManager.PopupRevival.GetComponent<UIRevival_Time>();
        }
        this._ReTime.Init();
        UIManager.PopupRevival.OpenGoldBtnPopup(desc, price, delegate(bool isOk)
        {
            if (isOk)
            {
                this._ReTime.Stop();
                if (PlayerInfo.Instance.m_Cash >= price)
                {
                    // Set before the request is sent. From then on, Die ends the game instead of
                    // offering this popup again.
                    this.m_bCashRevival = true;
                    PlayerInfo.Instance.ContinueGame(delegate(Packet p, bool success)
                    {
                        this._ReTime.Clear();
                        if (success)
                        {
                            GameManager.Instance.StartRevival(1f);
                            UIHUD.Instance.SetActive(GameMode.m_Mode != GameMode.eMode.BossRound);
                        }
                        else
                        {
                            UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, delegate(bool isOk2)
                            {
                                this.Revival();
                            });
                        }
                    });
                }
                else
                {
                    this.Revival();
                    UIManager.Instance.Open_GoldShop(GameInfo.PriceType.Cash);
                }
            }
            else
            {
                this._ReTime.Clear();
                GameManager.Instance.GameEnd(false);
            }
        });
    }
    /// <summary>
    /// Only acts while enemies are still alive. Outside the One special, a miss blocks input for
    /// the player's MissDelay through m_fShockTime and plays the miss cues. Every miss clears the
    /// perfect flag (outside the tutorial), the combo effect and the special-attack counters.
    /// </summary>
    private void MissAttack()
    {
        if (GameManager.Instance.GetEnemyCountAlive() > 0)
        {
            if (!SpecialAttackManager.Instance.IsTheOneActive)
            {
                this.m_fShockTime = PlayerInfo.Instance.MissDelay;
                UIGuide.Instance.SetGuideState(UIGuide.eGuideState.Miss);
                EffectManager.Instance.SetEffectBackRay(Color.yellow);
                SoundManager.Instance.SoundPlay("miss", -1);
            }
            if (!TutorialUICustom.Instance.m_InGameActive)
            {
                RewardManager.Instance.Perfect = false;
            }
            TutorialUICustom.Instance.Check_TutorialEtcStep(TutorialUICustom.eTutorialEtcStep.Miss);
            UIEffect.Instance.SetEndComboEffect();
            SpecialAttackManager.Instance.AttackCountClear();
            UIUnitController.Instance.ClearTheOneGage();
        }
    }
    public void InputLeft()
    {
        // The button effect shows on every press, but the attack fires only on the first press
        // since the last release.
        UIUnitController.Instance.SetButtonEffect(true);
        if (this.m_bInputLeft)
        {
            this.GetHeroInput(Unit.eDirection.Left);
            this.m_bInputLeft = false;
        }
    }
    public void OnReleaseInputLeft()
    {
        this.m_bInputLeft = true;
    }
    public void InputRight()
    {
        UIUnitController.Instance.SetButtonEffect(false);
        if (this.m_bInputRight)
        {
            this.GetHeroInput(Unit.eDirection.Right);
            this.m_bInputRight = false;
        }
    }
    public void OnReleaseInputRight()
    {
        this.m_bInputRight = true;
    }
    /// <summary>
    /// Remote call that spawns one enemy on this peer in the direction given as an int.
    /// </summary>
    [RPC]
    private void SendEnemy(int dir)
    {
        StreamManager.Instance.CreateEnemy(1, dir);
    }
    [RPC]
    private void MoveEnemy(int dir)
    {
    }
    /// <summary>
    /// Receiving end of the RPC that GetHeroInput sends. It replays the remote input here, with dir
    /// being the Unit.eDirection value sent as an int.
    /// </summary>
    [RPC]
    private void SendAttack(int dir)
    {
        this.GetHeroInput((Unit.eDirection)dir);
    }
    private void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {
        if (stream.isWriting)
        {
        }
    }
    /// <summary>
    /// In PVP as the hero, the input is first mirrored to the other peers. Input is then ignored
    /// during glory, bonus or fever setup, a delayed strike, an enemy runaway or a super skill, or
    /// while throw mode holds a thrown weapon. An attack also needs the game started, no shock, no
    /// active fatality and no stream attack delay. When that second gate fails, SetInputFatality
    /// still runs, so taps during a fatality are counted.
    /// </summary>
    public void GetHeroInput(Unit.eDirection dir)
    {
        if (PVPManager.IsHero)
        {
            base.networkView.RPC("SendAttack", RPCMode.Others, new object[]
            {
                (int)dir
            });
        }
        if (GameManager.Instance.m_bGlory || BonusManager.IsSetup || FeverManager.IsSetup || this.m_IsDelayedStrikeActive || GameManager.Instance.IsEnemyRunaway || SkillManager.Instance.IsSuper || (GameMode.IsThrowMode && GameMode.ThrowModeWeapon != null))
        {
            return;
        }
        Unit unit = null;
        if (GameManager.Instance.m_IsGameStart && this.m_fShockTime <= 0f && !this.m_IsFatalityActive && !StreamManager.Instance.GetStreamAttackDelay())
        {
            // Each accepted input clears any leftover spin, drops a worn-out weapon, clears the
            // special-attack flags from the previous input, stops the stay-heal, vibrates, and
            // re-equips a pending throw weapon before choosing a target.
            this.ResetWeaponForceSpin();
            this.CheckWeaponLife();
            this.HeroAttackOptionClear();
            SkillManager.Instance.InitStayHeal();
            NativeManager.Instance.Vibrate(10L);
            this.SetThrowWeapon();
            if (BonusManager.IsActive)
            {
                this.CurColor = Color.white;
            }
            // A None direction gets only the housekeeping above and no attack.
            if (dir != Unit.eDirection.None)
            {
                unit = GameManager.Instance.GetTagetEnemy(dir, true);
                Enemy enemy = unit as Enemy;
                if (TutorialUICustom.Instance.m_InGameActive && enemy != null && enemy.IsBrawler)
                {
                    TutorialUICustom.Instance.ClickText();
                }
                // A Super skill that activates takes the input. During the One special the Super
                // check is skipped and the normal attack goes ahead.
                if (SpecialAttackManager.Instance.IsTheOneActive || !SkillManager.Instance.CheckAndActive(Skill.eActiveType.Super, unit, dir))
                {
                    SkillManager.Instance.CheckAndActive(Skill.eActiveType.Attack, unit, Unit.eDirection.None);
                    // Throw-class weapons, from Dagger upward in the enum, and weapons flagged for
                    // normal throwing are thrown at range instead of moving to a target.
                    if (this.m_CurWeapon != null && (this.m_CurWeapon.WeaponType >= Weapon.eWeaponType.Dagger || this.m_CurWeapon.m_bNormalThrowing))
                    {
                        this.Flip(dir, true);
                        this.m_Action = Character.eAction.Attack;
                        this.m_AniController.SetThrowAnimation(this.m_CurWeapon.WeaponType);
                        this.m_CurWeapon.SetThrowAttack(Weapon.eAttackType.AttackEnemy);
                        EffectManager.Instance.SetEffectRangeAttack(this.m_AttackPosition.position);
                    }
                    else if (!SpecialAttackManager.Instance.IsTheOneActive || unit != null)
                    {
                        // In a brawl, targeting anything other than the brawler counts as a miss
                        // and ends the input. The exception is a ball target with an input
                        // direction that differs from the brawler's facing.
                        if (BrawlController.IsBrawling && unit != BrawlController.Instance.Brawler)
                        {
                            if (unit == null || !unit.IsBall || dir == BrawlController.Instance.Brawler.Direction)
                            {
                                BrawlController.Instance.MissAttack();
                                this.m_iHeroMissCount++;
                                return;
                            }
                        }
                        if (unit != null)
                        {
                            // Special kills are rolled only outside bonus, smash and One specials,
                            // and while at least 5 stream enemies remain (IsSpecialAttack). Order
                            // matters, because each later check refuses once an earlier one fired.
                            // Fatality beats impale and X-ray kills, those beat environment kills,
                            // and environment kills beat delayed strike and power hit.
                            if (!BonusManager.IsSetup && !BonusManager.IsActive && !SpecialAttackManager.Instance.IsSmashActive && !SpecialAttackManager.Instance.IsTheOneActive)
                            {
                                if (this.IsSpecialAttack())
                                {
                                    if (SkillManager.Instance.m_bHaveFatality)
                                    {
                                        this.CheckFatality(unit);
                                        this.CheckFly_Fatality_Impale(unit);
                                        this.CheckEnv(unit);
                                    }
                                    if (SkillManager.Instance.m_bHaveSmash)
                                    {
                                        this.CheckDelayedStrike(unit);
                                        this.CheckPowerHit(unit);
                                    }
                                }
                            }
                            // For Left input the goal is the target's x plus 0.64, otherwise minus
                            // 0.64. This is the same goal Move recomputes on each frame after Flip
                            // sets the facing.
                            float d = (dir != Unit.eDirection.Left) ? -1 : 1;
                            Vector3 position = unit.Position;
                            position.x += 0.64f * d;
                            position.y = 0f;
                            base.SetMove(position, m_HeromoveSpeed, false);
                            this.Flip(dir, true);
                        }
                        else
                        {
                            // With no target, the hero lunges 1.5 units in the input direction.
                            // The input counts as a miss and breaks the combo.
                            float sign = (dir != Unit.eDirection.Left) ? 1 : -1;
                            Vector3 position = this.Position;
                            position.x += 1.5f * sign;
                            base.SetMove(position, m_HeromoveSpeed, false);
                            this.MissAttack();
                            this.m_iHeroMissCount++;
                            GameManager.Instance.m_iComboCount = 0;
                        }
                        this.SetAttack(unit);
                        this.PlayMoveSound();
                    }
                }
            }
        }
        this.SetInputFatality(dir, unit);
    }
    /// <summary>
    /// Acts only during an active fatality. In Assault, each tap gives the hero and the enemy the
    /// same random attack pose (1–4), plays the hit cues and counts one hit. The stored and shown
    /// count stops updating after 100, and the zoom shrinks 0.01 per hit down to 0.5 (30 hits gives
    /// 0.7). In a smash fatality, the second and later taps end the smash once its attack delay has
    /// run out.
    /// </summary>
    private void SetInputFatality(Unit.eDirection dir, Unit taget)
    {
        if (!this.m_IsFatalityActive)
        {
            return;
        }
        if (this.m_FatalityType == Character.eFatalityType.Assault)
        {
            Enemy enemy = this.temp_AssaultTaget as Enemy;
            int attackNum = UnityEngine.Random.Range(1, 5);
            this.m_AniController.SetAttackAnimation(this.AttackStyle, attackNum);
            enemy.m_AniController.SetFatalityAnimation(Character.eFatalityType.Assault, false, attackNum.ToString());
            EffectManager.Instance.SetEffectAttack(this.ThisObject.tag, this.m_AttackPosition, this.IsDirectionLeft);
            SoundManager.Instance.SoundPlay("VoiceAttack", -1);
            SoundManager.Instance.SoundPlay("Hit", -1);
            this.m_iAssaultHitCount++;
            if (this.m_iAssaultHitCount <= 100)
            {
                SpecialAttackManager.Instance.m_fAssaultHitCount = this.m_iAssaultHitCount;
                UIFatality.Instance.PlayAssaultAni(this.m_iAssaultHitCount.ToString());
            }
            TimeScaleManager.Instance.SetZoomForAssault(Mathf.Max(0.5f, 1f - this.m_iAssaultHitCount / 100f));
        }
        if (SpecialAttackManager.Instance.IsSmashActive && this.m_FatalityType == Character.eFatalityType.SpecialAttackSmash)
        {
            this.m_iAssaultHitCount++;
            if (this.m_iAssaultHitCount > 1 && SpecialAttackManager.Instance.m_fAttDelay <= 0f)
            {
                UIGuide_Smash.Instance.ClickSmash();
                SpecialAttackManager.Instance.IsSmashActive = false;
            }
        }
    }
    /// <summary>
    /// Resets every special-attack flag from the previous input so the next input rolls them fresh.
    /// It also ends slow motion and cancels a pending delayed strike.
    /// </summary>
    public void HeroAttackOptionClear()
    {
        TimeScaleManager.Instance.TimeSlowEnd();
        base.SetDeathType(false);
        this.m_IsFatalityNo_Slow = false;
        this.m_IsXYActive = false;
        this.m_IsPowerHitActive = false;
        this.ClearDelayStrikeOption();
        this.m_IsStyleHitActive = false;
        this.m_IsEnvActive = false;
    }
    public void FatalityTypeClear()
    {
        this.m_FatalityType = Character.eFatalityType.Normal;
    }
    /// <summary>
    /// Ends the current fatality: clears effects, x-ray background, enemy tint, zoom, stream stop,
    /// special-attack state and the assault UI. When an Assault ends with a target, it chains
    /// straight into a 2-second Heart fatality on that enemy, with slow motion and a 1 s stream
    /// attack delay, so the fatality stays active. An Impale fades the screen back. The type
    /// returns to Normal at the end, even after the Heart chain.
    /// </summary>
    public void FatalityClear(Unit taget)
    {
        EffectManager.Instance.SetFatalityEffectClear();
        BackgroundManager.Instance.SetXrayBackGround(false);
        Enemy enemy = this.temp_AssaultTaget as Enemy;
        if (enemy != null)
        {
            enemy.CurColor = enemy.BaseColor;
        }
        this.m_IsFatalityActive = false;
        this.m_fFatalityTime = 0f;
        GameManager.Instance.SetStreamStop(false);
        TimeScaleManager.Instance.SetZoomEffect(false, 0f, 0f);
        SpecialAttackManager.Instance.Clear();
        UIFatality.Instance.AssaultCounter_Label.text = string.Empty;
        UIFatality.Instance.SetAssaultUI(false);
        this.m_iAssaultCounter = 0;
        this.m_iAssaultHitCount = 0;
        if (taget != null && this.m_FatalityType == Character.eFatalityType.Assault)
        {
            TimeScaleManager.Instance.TimeSlow(10f, 2f, 0f);
            this.m_IsFatalityActive = true;
            this.m_FatalityType = Character.eFatalityType.Heart;
            this.m_fFatalityTime = 2f;
            this.SetFatalityEffect();
            this.m_AniController.SetFatalityAnimation(this.m_FatalityType, true, null);
            enemy.Death_Fatality(this);
            enemy.GetRenderer.sortingOrder = 2;
            StreamManager.Instance.SetStreamAttackDelay(1f);
        }
        this.temp_AssaultTaget = null;
        if (this.m_FatalityType == Character.eFatalityType.Impale)
        {
            BackgroundManager.Instance.SetFadeBlack(0.5f, 0f, 0.5f, false);
        }
        BGMManager.Instance.SetBGMContorl(1f);
        this.FatalityTypeClear();
    }
    /// <summary>
    /// Skipped once a fatality has already been rolled. An impale needs a weapon style, a one-life
    /// unarmed enemy that is not a brawler, no WeaponPower or Unarmed skill, and a weapon with over
    /// 1 life and index below 3, plus the configured chance. It lasts 5 s and dims music and
    /// screen. Without an impale, stance styles outside brawls may roll an X-ray kill, choosing
    /// XY0–XY3 evenly.
    /// </summary>
    public void CheckFly_Fatality_Impale(Unit taget)
    {
        Enemy enemy = taget as Enemy;
        if (enemy != null && !this.m_IsFatalityActive)
        {
            if (this.AttackStyle < Character.eStyle.TotalNum && this.IsWeaponStyle && !enemy.IsBrawler && !enemy.HasWeapon && enemy.Life == 1f && !SkillManager.Instance.CheckOccupied("WeaponPower") && !SkillManager.Instance.CheckOccupied("Unarmed") && this.m_CurWeapon.Life > 1f && this.m_CurWeapon.WeaponIndex < 3 && Util.CheckProbability(Config.Instance.probabilityImpaleActive))
            {
                BGMManager.Instance.SetBGMContorl(0.1f);
                BackgroundManager.Instance.SetFadeBlack(0f, 0.5f, 0.5f, true);
                EffectManager.Instance.SetEffectDelayStrikeWave(this.m_AttackPosition);
                this.temp_AssaultTaget = taget;
                this.m_IsFatalityActive = true;
                this.m_IsFatalityNo_Slow = true;
                this.m_FatalityType = Character.eFatalityType.Impale;
                this.m_fFatalityTime = 5f;
            }
            else
            {
                this.m_IsXYActive = (!BrawlController.IsBrawling && taget != null && taget.Life == 1f && !enemy.HasWeapon && !enemy.IsBrawler && this.IsStanceStyle && Util.CheckProbability(Config.Instance.probabilityXyActiveActive));
                if (this.m_IsXYActive)
                {
                    switch (UnityEngine.Random.Range(0, 4))
                    {
                        case 0:
                            this.m_XYType = Character.eXYType.XY0;
                            break;
                        case 1:
                            this.m_XYType = Character.eXYType.XY1;
                            break;
                        case 2:
                            this.m_XYType = Character.eXYType.XY2;
                            break;
                        case 3:
                            this.m_XYType = Character.eXYType.XY3;
                            break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Always sets m_Face and returns true.
    /// </summary>
    public bool IsFace()
    {
        this.m_Face = true;
        return this.m_Face;
    }
    /// <summary>
    /// An environment kill needs no fatality or X-ray, a stance style, a one-life unarmed enemy
    /// placed for a drop-object death, and the configured chance. It picks variant 1–12.
    /// </summary>
    public void CheckEnv(Unit taget)
    {
        Enemy enemy = taget as Enemy;
        if (enemy != null)
        {
            this.m_IsEnvActive = (!this.m_IsFatalityActive && !this.m_IsXYActive && this.IsStanceStyle && !enemy.HasWeapon && enemy.Life == 1f && DropObjManager.Instance.IsDropObjDeath(enemy.ThisTransform, true) && Util.CheckProbability(Config.Instance.probabilityEnvActive));
            if (this.m_IsEnvActive)
            {
                this.m_iEnvActiveNum = UnityEngine.Random.Range(1, 13);
            }
        }
    }
    /// <summary>
    /// Places the target 0.96 units from the hero: a target facing right goes on the hero's left, a
    /// target facing left on the right. It then locks the target in for a 2 s Assault, cancels Iron
    /// Fist movement, sets the zoom and motion blur, calls WeaponClear and starts the target's
    /// fatality death.
    /// </summary>
    public void StartAssault(Enemy taget)
    {
        int sign = (taget.Direction != Unit.eDirection.Left) ? -1 : 1;
        Vector3 position = this.Position;
        position.x += 0.96f * sign;
        taget.Position = position;
        this.temp_AssaultTaget = taget;
        this.m_IsFatalityActive = true;
        this.m_IsFatalityNo_Slow = true;
        this.m_FatalityType = Character.eFatalityType.Assault;
        this.m_fFatalityTime = 2f;
        if (GameManager.Instance.IronFistMove > 0f || SkillManager.Instance.IronFistTime > 0f)
        {
            GameManager.Instance.IronFistMove = 0f;
            SkillManager.Instance.IronFistTime = 0f;
        }
        TimeScaleManager.Instance.SetZoomForAssault(1f);
        EffectManager.Instance.SetMotionBlur(true);
        GameManager.Instance.WeaponClear();
        taget.Death_Fatality(this);
    }
    /// <summary>
    /// The roll happens only at normal time scale and against a target that is not a weapon;
    /// otherwise the current flag is used as it is. A successful stance fatality picks one of four
    /// body fatalities evenly, while a weapon fatality takes the single type for its style. Every
    /// type lasts 2 s and drops the music to 0.1.
    /// </summary>
    public void CheckFatality(Unit taget)
    {
        Enemy enemy = taget as Enemy;
        if (Time.timeScale == 1f && !taget.IsWeapon)
        {
            float weaponLife = 0f;
            // Weapon life comes from the first Weapon among the hero's children. No weapon means
            // 0, which fails the weapon branch.
            Weapon weapon = base.GetComponentInChildren<Weapon>();
            if (weapon != null)
            {
                weaponLife = weapon.Life;
            }
            else
            {
                weaponLife = 0f;
            }
            // Stance styles and the Staff, Sword and Club styles (the ones with a fatality) with more
            // than 1 life use separate probabilities. Hats, armed enemies and brawls block both.
            this.m_IsFatalityActive = (!BrawlController.IsBrawling && enemy != null && !enemy.IsHat && !enemy.HasWeapon && enemy.IsNormal && taget.Life == 1f && this.m_fFatalityTime == 0f && ((this.IsStanceStyle && Util.CheckProbability(Config.Instance.probabilityFatalityActive)) || (weaponLife > 1f && this.IsWeaponStyle && this.m_Style <= Character.eStyle.Club && Util.CheckProbability(Config.Instance.probabilityFatalityWeaponActive))));
        }
        if (this.m_IsFatalityActive)
        {
            this.temp_AssaultTaget = taget;
            if (this.IsStanceStyle)
            {
                switch (UnityEngine.Random.Range(1, 5))
                {
                    case 1:
                        this.m_FatalityType = Character.eFatalityType.Skull_Smash;
                        this.m_fFatalityTime = 2f;
                        break;
                    case 2:
                        this.m_FatalityType = Character.eFatalityType.Rib_Crush;
                        this.m_fFatalityTime = 2f;
                        break;
                    case 3:
                        this.m_FatalityType = Character.eFatalityType.Eyeball;
                        this.m_fFatalityTime = 2f;
                        break;
                    case 4:
                        this.m_FatalityType = Character.eFatalityType.Heart;
                        this.m_fFatalityTime = 2f;
                        break;
                }
            }
            else if (this.m_Style == Character.eStyle.Sword)
            {
                this.m_FatalityType = Character.eFatalityType.FaceSlice;
                this.m_fFatalityTime = 2f;
            }
            else if (this.m_Style == Character.eStyle.Staff)
            {
                this.m_FatalityType = Character.eFatalityType.StaffImpale;
                this.m_fFatalityTime = 2f;
            }
            else if (this.m_Style == Character.eStyle.Club)
            {
                this.m_FatalityType = Character.eFatalityType.ClubCrush;
                this.m_fFatalityTime = 2f;
            }
            BGMManager.Instance.SetBGMContorl(0.1f);
        }
        else
        {
            this.m_FatalityType = Character.eFatalityType.Normal;
        }
    }
    /// <summary>
    /// On success the enemy is marked for a DelayStrike death, the stream stops and a 0.66 s
    /// counter starts. UpdateDelayStrikeCounter later releases the stream with a shake and slow
    /// motion. Until then, Move creeps toward the target and GetHeroInput ignores input.
    /// </summary>
    private void CheckDelayedStrike(Unit taget)
    {
        Enemy enemy = taget as Enemy;
        this.m_IsDelayedStrikeActive = (!BrawlController.IsBrawling && enemy != null && enemy.Life == 1f && !this.m_IsXYActive && !this.m_IsFatalityActive && !this.m_IsEnvActive && !this.m_IsDelayedStrikeActive && Util.CheckProbability(Config.Instance.probabilityDelayedStrikeActive) && Time.timeScale == 1f);
        if (this.m_IsDelayedStrikeActive)
        {
            enemy.m_DeathType = Character.eDeathType.DelayStrike;
            this.m_IsStyleHitActive = true;
            this.m_fDelayer_Strike_Counter = 0.66f;
            GameManager.Instance.SetStreamStop(true);
            EffectManager.Instance.SetEffectDelayStrikePow(enemy.m_HitPosition);
            SoundManager.Instance.SoundPlay("delayed_strike", -1);
            UIFlyIn.Instance.Fly_In_Streak("DELAYSTRIKE", 3f);
        }
    }
    /// <summary>
    /// A power hit needs no other special attack and no carried throw weapon. A second roll can
    /// also make it a style hit.
    /// </summary>
    private void CheckPowerHit(Unit taget)
    {
        Enemy enemy = taget as Enemy;
        this.m_IsPowerHitActive = (!BrawlController.IsBrawling && enemy != null && enemy.Life == 1f && !this.HasThrowWeapon && !this.m_IsFatalityActive && !this.m_IsXYActive && !this.m_IsDelayedStrikeActive && !this.m_IsEnvActive && Util.CheckProbability(Config.Instance.probabilityPowerHitActive) && Time.timeScale == 1f);
        if (this.m_IsPowerHitActive && Util.CheckProbability(Config.Instance.probabilityStyleHitActiveActive))
        {
            this.m_IsStyleHitActive = true;
        }
    }
    /// <summary>
    /// Runs 0.8 s after the impale attack. It marks the weapon as impaling and drops it toward the
    /// facing side with a launch vector set by type (x 500 Sword, 475 Club, 530 otherwise; y 100).
    /// The hero then has no weapon and returns to the base style.
    /// </summary>
    private IEnumerator ImpaleDropDealy()
    {
        yield return new WaitForSeconds(0.8f);
        float fSign = (!this.IsDirectionLeft) ? 1 : -1;
        this.m_CurWeapon.m_IsImpale = true;
        float fVposX = 0f;
        float fVposY = 0f;
        if (this.m_CurWeapon.WeaponType == Weapon.eWeaponType.Sword)
        {
            fVposX = 500f;
            fVposY = 100f;
        }
        else if (this.m_CurWeapon.WeaponType == Weapon.eWeaponType.Club)
        {
            fVposX = 475f;
            fVposY = 100f;
        }
        else
        {
            fVposX = 530f;
            fVposY = 100f;
        }
        this.m_CurWeapon.Drop(new Vector3(fVposX * fSign, fVposY, 0f));
        this.m_CurWeapon = null;
        UIGuide.Instance.WeaponGuide(false);
        this.SetStyle(this.m_OrignStyle);
    }
    /// <summary>
    /// Called from Attack. An impale starts the delayed weapon drop, and other fatalities spawn
    /// blood at the default fatality camera size. Impale and Assault skip the fatality zoom, since
    /// StartAssault and SetInputFatality set the Assault zoom. Any timed fatality stops the stream.
    /// </summary>
    private void SetFatalityEffect()
    {
        if (this.m_IsFatalityActive)
        {
            if (this.m_fFatalityTime > 0f)
            {
                float cameraSize = 0f;
                if (this.m_FatalityType == Character.eFatalityType.Impale)
                {
                    base.StartCoroutine(this.ImpaleDropDealy());
                }
                else
                {
                    EffectManager.Instance.SetEffectBlood_Fatality(this.ThisTransform, this.m_FatalityType, 0);
                    cameraSize = TimeScaleManager.Instance.m_fFatalityDefault_CameraSize;
                }
                if (this.m_FatalityType != Character.eFatalityType.Impale && this.m_FatalityType != Character.eFatalityType.Assault)
                {
                    TimeScaleManager.Instance.SetZoomForFatality(cameraSize);
                }
                GameManager.Instance.SetStreamStop(true);
            }
        }
    }
    /// <summary>
    /// Releases the brawler and counts a kill only during a boss fight or for an enemy flagged as
    /// the last assault, then grants the free-attack reward.
    /// </summary>
    private void EndAssault()
    {
        EffectManager.Instance.SetMotionBlur(false);
        BrawlController.Instance.Brawler = null;
        Enemy enemy = this.temp_AssaultTaget as Enemy;
        if (BossManager.IsActive)
        {
            GameManager.Instance.AddKillCount();
        }
        else if (enemy.m_bLastAssault)
        {
            GameManager.Instance.AddKillCount();
        }
        SpecialAttackManager.Instance.SpecialAttackReward(SpecialAttackManager.eType.FreeAttack, 0);
    }
    /// <summary>
    /// When the countdown drops below zero, an Assault is wrapped up first, then FatalityClear
    /// runs, which may chain into a Heart fatality.
    /// </summary>
    private void UpdateFatality()
    {
        if (this.m_IsFatalityActive)
        {
            if (this.m_fFatalityTime > 0f)
            {
                this.m_fFatalityTime -= Util.SafeRealTime();
                if (this.m_fFatalityTime < 0f)
                {
                    if (this.m_FatalityType == Character.eFatalityType.Assault)
                    {
                        this.EndAssault();
                    }
                    this.FatalityClear(this.temp_AssaultTaget);
                }
            }
        }
    }
    /// <summary>
    /// When the 0.66 s counter expires, the strike ends: the stream resumes, the camera shakes for
    /// 0.5 s at strength 0.3, and TimeSlow(1) is applied.
    /// </summary>
    private void UpdateDelayStrikeCounter()
    {
        if (this.m_fDelayer_Strike_Counter > 0f)
        {
            this.m_fDelayer_Strike_Counter -= Time.unscaledDeltaTime;
            if (this.m_fDelayer_Strike_Counter <= 0f)
            {
                this.m_fDelayer_Strike_Counter = 0f;
                this.m_IsDelayedStrikeActive = false;
                GameManager.Instance.SetStreamStop(false);
                float shakeTime = 0.5f;
                float shakeRate = 0.3f;
                TimeScaleManager.Instance.SetShake(shakeTime, new Vector2(shakeRate, shakeRate));
                TimeScaleManager.Instance.TimeSlow(1f);
            }
        }
    }
    /// <summary>
    /// Cancels a pending delayed strike. The stream is released only if the counter was still
    /// running, because only then is it stopped.
    /// </summary>
    private void ClearDelayStrikeOption()
    {
        this.m_IsDelayedStrikeActive = false;
        if (this.m_fDelayer_Strike_Counter > 0f)
        {
            this.m_fDelayer_Strike_Counter = 0f;
            GameManager.Instance.SetStreamStop(false);
        }
    }
    /// <summary>
    /// Equipping a normal-throw weapon with at least one enemy in the zone triggers TimeSlow(10, 2,
    /// 0).
    /// </summary>
    public override void SetCurWeapon(Weapon weapon)
    {
        base.SetCurWeapon(weapon);
        if (weapon.m_bNormalThrowing && GameManager.Instance.GetEnemyCountInZone() >= 1)
        {
            TimeScaleManager.Instance.TimeSlow(10f, 2f, 0f);
        }
    }
    public override void DropThrowWeapon()
    {
        base.DropThrowWeapon();
        UIGuide.Instance.RemoveAllIcons();
    }
    /// <summary>
    /// Picking up the same type as the held weapon keeps the held one and turns the new one into a
    /// normal throw. A different type drops the held weapon first. The new weapon always starts at
    /// 5 life. Weapons that are not normal throws get the weapon guide up to Nunchaku, and the
    /// pickup animation and GRAB streak only up to Club. An enemy ahead within 1.92 units then gets
    /// SetForeverMove(1.5).
    /// </summary>
    public override void AddNormalWeapon(Weapon weapon)
    {
        if (this.m_CurWeapon != null)
        {
            if (this.m_CurWeapon.WeaponType == weapon.WeaponType)
            {
                base.KeepWeapon();
                weapon.SetNormalThrow();
            }
            else
            {
                this.DropWeapon(null);
            }
        }
        weapon.Life = 5f;
        SkillManager.Instance.CheckAndActive(Skill.eActiveType.PickWeapon, weapon, Unit.eDirection.None);
        base.AddNormalWeapon(weapon);
        if (this.m_CurWeapon.WeaponType <= Weapon.eWeaponType.Nunchaku)
        {
            if (!this.m_CurWeapon.m_bNormalThrowing)
            {
                if (this.m_CurWeapon.WeaponType <= Weapon.eWeaponType.Club)
                {
                    this.m_AniController.SetPickupAnimation(this.m_CurWeapon.WeaponType);
                    EffectManager.Instance.SetEffectPickup(weapon, this.m_HandPosition);
                    UIFlyIn.Instance.Fly_In_Streak("GRAB", 3f);
                }
                UIGuide.Instance.WeaponGuide(true);
            }
        }
        GameManager.Instance.CheckEnemyInZone();
        Enemy enemy = GameManager.Instance.GetTagetEnemy(this.Direction, false) as Enemy;
        if (GameManager.Instance.GetClosestList().Count > 0)
        {
            TimeScaleManager.Instance.TimeSlow(0.5f);
        }
        if (enemy != null)
        {
            if (Util.Abs(this.Position.x - enemy.Position.x) < 1.92f)
            {
                enemy.SetForeverMove(1.5f);
            }
        }
    }
    /// <summary>
    /// A weapon with life N becomes N throw weapons: the original plus N-1 pooled copies of the
    /// same type, each with its own icon. For example, life 3 adds the original and two copies and
    /// leaves the original at 1.
    /// </summary>
    public override void AddThrowWeapon(Weapon weapon)
    {
        base.AddThrowWeapon(weapon);
        UIGuide.Instance.AddWeaponIcon(weapon);
        SkillManager.Instance.CheckAndActive(Skill.eActiveType.PickWeapon, weapon, Unit.eDirection.None);
        while (weapon.Life > 1f)
        {
            Weapon copy = EffectPool.Instantiate(GameManager.Instance.m_WeaponObject).GetComponent<Weapon>();
            copy.SetWeapon(weapon.WeaponType, 0);
            base.AddThrowWeapon(copy);
            UIGuide.Instance.AddWeaponIcon(copy);
            weapon.Life -= 1f;
        }
        EffectManager.Instance.SetEffectPickup(weapon, this.m_HandPosition);
        if (GameManager.Instance.GetEnemyCountInZone() >= 1)
        {
            TimeScaleManager.Instance.TimeSlow(10f, 2f, 0f);
        }
        if (weapon.WeaponType == Weapon.eWeaponType.Bomb)
        {
            weapon.m_Effect_Bomb_Sparkle.SetActive(true);
        }
    }
    public override void DropWeapon(Character c)
    {
        if (this.m_CurWeapon != null)
        {
            if (this.CurWeapon.IsThrowWeapon)
            {
                UIGuide.Instance.RemoveWeaponIcon(this.m_CurWeapon);
            }
            this.m_CurWeapon.DestroyDrop();
            UIGuide.Instance.WeaponGuide(false);
        }
        this.m_CurWeapon = null;
        this.SetStyle(this.m_OrignStyle);
    }
    /// <summary>
    /// Only a weapon still in the hand is actually thrown. A roll on the extra-kill skill gives the
    /// thrown weapon 2 life. Afterwards the hero holds nothing, is idle, and uses the base style.
    /// </summary>
    public override void ThrowingWeapon()
    {
        base.ThrowingWeapon();
        // Throw speed is 5× the stream top speed, or 2× in throw mode. Throw mode also queues a
        // replacement Dagger, or a Bomb in BombRound, before throwing.
        float speedFactor = 5f;
        if (GameMode.IsThrowMode)
        {
            speedFactor = 2f;
            Weapon next = EffectPool.Instantiate(GameManager.Instance.m_WeaponObject).GetComponent<Weapon>();
            next.SetWeapon((GameMode.m_Mode != GameMode.eMode.BombRound) ? Weapon.eWeaponType.Dagger : Weapon.eWeaponType.Bomb, 0);
            this.AddThrowWeapon(next);
        }
        if (this.m_CurWeapon != null)
        {
            UIGuide.Instance.RemoveWeaponIcon(this.m_CurWeapon);
            if (this.m_CurWeapon.ThisTransform.parent == this.m_HandPosition)
            {
                // In throw mode, GetHeroInput ignores input while this holds a thrown weapon.
                if (GameMode.IsThrowMode && !this.m_CurWeapon.IsDeath)
                {
                    GameMode.ThrowModeWeapon = this.m_CurWeapon;
                }
                this.m_CurWeapon.Throw(this.m_Direction, StreamManager.Instance.TopSpeed * speedFactor);
            }
            if (Util.CheckProbability(SkillManager.Instance.m_bThrowMoreKillRate))
            {
                this.m_CurWeapon.Life = 2f;
            }
            this.m_CurWeapon = null;
            this.m_Action = Character.eAction.None;
            this.m_Style = this.m_OrignStyle;
            TimeScaleManager.Instance.TimeSlowEnd();
        }
    }
    private IEnumerator SetThrowWeaponAfterDealy(float fDealyTime)
    {
        yield return new WaitForSeconds(fDealyTime);
        this.SetThrowWeapon();
    }
    /// <summary>
    /// A held weapon at 0 life or less is dropped before the next attack.
    /// </summary>
    private void CheckWeaponLife()
    {
        if (this.m_CurWeapon != null)
        {
            if (this.m_CurWeapon.Life <= 0f)
            {
                this.DropWeapon(null);
            }
        }
    }
    /// <summary>
    /// Nunchaku always spins; other weapon styles spin on half of their attacks.
    /// </summary>
    private void CheckWeaponSpin()
    {
        if (this.IsWeaponStyle)
        {
            if (this.AttackStyle == Character.eStyle.Nunchaku || UnityEngine.Random.Range(0, 2) == 0)
            {
                this.m_bForceSpin = true;
                this.m_fForceSpinTime = 0f;
            }
        }
    }
    private void ResetWeaponForceSpin()
    {
        this.m_bForceSpin = false;
        this.m_fForceSpinTime = 0f;
    }
    /// <summary>
    /// Slows time by the stream reaction factor when more than one enemy is in the zone and the
    /// current target is not a brawler.
    /// </summary>
    public void ComboSlow()
    {
        Enemy enemy = this.m_Target as Enemy;
        if (GameManager.Instance.GetEnemyCountInZone() > 1)
        {
            if (!(enemy != null) || !enemy.IsBrawler)
            {
                TimeScaleManager.Instance.TimeSlow(StreamManager.Instance.m_fReactionFactor);
            }
        }
    }
    /// <summary>
    /// Stance styles play the move sound, LightSword and Nunchaku the laser, and other weapon
    /// styles a whoosh.
    /// </summary>
    private void PlayMoveSound()
    {
        if (this.IsStanceStyle)
        {
            SoundManager.Instance.SoundPlay("Move", -1);
        }
        else if (this.m_Style == Character.eStyle.LightSword || this.m_Style == Character.eStyle.Nunchaku)
        {
            SoundManager.Instance.SoundPlay("Laser", -1);
        }
        else
        {
            SoundManager.Instance.SoundPlay("whoosh", -1);
        }
    }
    private void GloryStart()
    {
        GameManager.Instance.StartGlory();
        this.m_AniController.SetIdleAnimation(Character.eIdleType.Intro_LastHit);
    }
    /// <summary>
    /// Calls Reset(false), which keeps the once-per-game flags, and revives at fLifeRate of the
    /// maximum; for example, 0.5 of 120 gives 60. A friend revival plays a cut-in and turns on
    /// IsSuper, which makes GetHeroInput ignore input.
    /// </summary>
    public void RevivalStart(float fLifeRate, bool bIsFriend = false)
    {
        this.Reset(false);
        this.Life = this.fLifeMax * fLifeRate;
        if (bIsFriend)
        {
            this.m_AniController.PlayAnimation("CutInFriendAttack");
            SoundManager.Instance.SoundPlay("dodge", -1);
            SkillManager.Instance.IsSuper = true;
        }
        else
        {
            this.m_AniController.PlayAnimation("Boss_Get_Up");
        }
    }
    public void GloryEnd()
    {
        this.DropAllWeapon();
    }
    /// <summary>
    /// Only a change of state updates the guide and clears weapons, but the color is set on every
    /// call.
    /// </summary>
    public void SetUnarmed(bool bSet)
    {
        if (this.m_bUnarmed != bSet)
        {
            this.m_bUnarmed = bSet;
            UIGuide.Instance.WeaponGuide(bSet);
            if (bSet)
            {
                this.DropAllWeapon();
                GameManager.Instance.WeaponClear();
            }
        }
        this.CurColor = ((!bSet) ? Color.white : Color.black);
    }
    /// <summary>
    /// Healing is capped at maximum life; for example, 100 of 120 plus 50 gives 120.
    /// </summary>
    public void Heal(float healAmount)
    {
        this.Life = Mathf.Min(this.m_LifeMax, this.Life + healAmount);
        UIGuide.Instance.ShowHealSprite();
        if (this.IsGlory)
        {
            this.GloryEnd();
        }
    }
    /// <summary>
    /// False once fewer than 5 stream enemies remain unkilled. For example, EnemyMax 50 with 46
    /// kills leaves 4.
    /// </summary>
    public bool IsSpecialAttack()
    {
        bool result = true;
        if (StreamManager.Instance.EnemyMax - GameManager.Instance.KillCount < 5)
        {
            result = false;
        }
        return result;
    }
    /// <summary>
    /// Starts the death animation and the delayed Die check, then drops every weapon.
    /// </summary>
    public void ProcessDeath()
    {
        this.SetDeathAction();
        this.DropAllWeapon();
    }
    public void Victory()
    {
        this.m_AniController.Victory();
    }
}
