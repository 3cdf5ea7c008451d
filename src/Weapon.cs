/*
 * Runs one pooled weapon through its life: held by a character, thrown at a point 1000 units past
 * the hero's x, dropped with physics, stuck into the ground and picked up again. Update spins it,
 * checks for landing, and either hits stream enemies or reaches the hero, depending on the attack
 * type. Attack and GetHit decide whether a struck weapon bounces on, is caught, falls or is
 * pooled. OnSpawned resets the per-life state because pooled instances keep the previous throw's
 * values.
 */
using UnityEngine;


public class Weapon : Unit {

	public Sprite[] m_Swords;
	public Sprite[] m_Staffs;
	public Sprite[] m_Clubs;
	public Sprite[] m_LightSword;
	public Sprite[] m_Nunchaku;
	public Sprite m_Dagger;
	public Sprite m_Bomb;
	public Sprite[] m_Bows;
	public enum eWeaponType
	{
		/// <summary>
		/// The order matters. Staff, Sword and Club are melee types: they index m_InGroundHeight
		/// and can land and be caught. Dagger and everything after it count as throw weapons.
		/// </summary>
		Staff, Sword, Club, LightSword, Nunchaku, Dagger, Bomb, Bow,
	}
	
	private eWeaponType		m_WeaponType		= eWeaponType.Staff;
	public enum eAttackType
	{
		None, AttackEnemy, AttackHero,
	}
	private eAttackType		m_AttackType		= eAttackType.None;
	
	/// <summary>
	/// Indexes the sprite arrays and sound tables. LightSword and Nunchaku use 1 while spinning and
	/// 0 while held, and Bow index 1 is drawn behind other sprites.
	/// </summary>
	private int				m_iWeapon			= 0; // sword, staff, Club 사용
	
	private bool			m_bSpin				= false;
	/// <summary>
	/// When true, a hit that leaves Life above zero sends the weapon bouncing back instead of
	/// stopping it.
	/// </summary>
	public bool				m_bNormalThrowing	= false;
	
	public float			m_fNormalThrowPointFactor = 0f;
	
	private float			m_fThrowSpeed; // Club에서도 사용
	
	/// <summary>
	/// Vertical speed added to y each frame while attacking enemies; red clubs lose 70 per second,
	/// which gives them an arc.
	/// </summary>
	private float			m_fForceY; // Club
	
	/// <summary>
	/// Set once per life by CreateBloodEffect; it also turns on the club's gravity in Update.
	/// </summary>
	private bool			m_bRed				= false;
	
	/// <summary>
	/// The z angle at which the last spin sound played.
	/// </summary>
	private float			m_SpinSoundAngle	= 0f;
	
	private GameObject		m_DropEffect		= null;
	
	// For Impale
	public	bool			m_IsImpale			= false;
	
	/// <summary>
	/// These tables are indexed by m_iWeapon, so the index must stay below their lengths: 4 for
	/// staff and club, 5 for sword.
	/// </summary>
	private string[]		m_StaffSoundNormal	= new string[]{ "jian_normal", "jian_normal", "kon_normal", "kon_normal" };
	private string[]		m_StaffSoundFinish	= new string[]{ "jian_finish", "jian_finish", "kon_finish", "kon_finish" };
	
	private string[]		m_SwordSoundNormal	= new string[]{ "jian_normal", "jian_normal", "jian_normal", "chui_normal", "jian_normal" };
	private string[]		m_SwordSoundFinish	= new string[]{ "jian_finish", "jian_finish", "jian_finish", "chui_normal", "jian_finish" };
	
	private string[]		m_ClubSoundNormal	= new string[]{ "chui_normal", "jian_normal", "jian_normal", "chui_normal" };
	private string[]		m_ClubSoundFinish	= new string[]{ "chui_finish", "jian_finish", "jian_finish", "chui_normal" };
	
	//<Grip Position>
	public GameObject		m_Effect_Bomb_Sparkle;
	
	private Vector3 		m_SwordGripOffset	= new Vector3(-0.01f, 0.345f, 0);
	
	private Vector3 		m_DeathBlotGripOffset	= new Vector3(0, 0, 0);
	private Vector3 		m_DeathDaggerGripOffset = new Vector3(0, 0, 0);
	private Vector3 		m_DeathStaffGripOffset	= new Vector3(0, 0, 0);
	private Vector3 		m_DeathSwordGripOffset	= new Vector3(0, 0, 0);
	//</Grip Position>
	
	//<Drop>
	private float[]			m_InGroundHeight	= new float[]{ 0.72f, 0.54f, 0.5f };
	//</Drop>
	
	//<Spin>
	private float			m_fSpinSpeed		= 3f;
	/// <summary>
	/// Update turns the weapon 360 * m_fSpinSpeed * this sign degrees per second. Speed 3 therefore
	/// gives 1080 degrees per second, and -1 reverses the direction.
	/// </summary>
	private int				m_iReverseSpinSign	= 1;
	//</Spin>
	
	// Coommon Interface
	public eWeaponType WeaponType
	{
		get	{ return m_WeaponType; }
	}
	
	public int WeaponIndex
	{
		get	{ return m_iWeapon; }
	}
	
	public bool IsThrowWeapon
	{
		get	{ return m_WeaponType >= eWeaponType.Dagger; }
	}
	
	public bool IsAttackHero
	{
		get	{ return m_AttackType == eAttackType.AttackHero; }
	}
	
	public bool IsAttackEnemy
	{
		get	{ return m_AttackType == eAttackType.AttackEnemy; }
	}
	
	public bool IsAttackNone
	{
		get { return m_AttackType == eAttackType.None; }
	}
	
	protected override void Awake()
	{
		base.Awake();

		Life = 1;
	}
	
	protected override void OnSpawned()
	{
		base.OnSpawned();
		
		// The weapon stays kinematic until Drop, so held or thrown weapons move only through code.
		rigidbody2D.isKinematic = true;
		
		Life			= 1;
		m_WeaponType	= eWeaponType.Staff;
		m_AttackType	= eAttackType.None;
		m_iWeapon		= 0;
		m_bSpin			= false;
		
		m_fSpinSpeed		= 3f;
		m_iReverseSpinSign	= 1;
		
		m_bNormalThrowing		= false;
		m_fNormalThrowPointFactor	= 0f;
		
		m_fForceY		= 0f;
		
		m_bRed			= false;
		m_SpinSoundAngle	= 0f;
		
		m_DropEffect	= null;
		
		// Impale
		m_IsImpale		= false;
		
		GetRenderer.transform.localPosition = Vector3.zero;
		
		GetRenderer.sortingOrder	= 0;
		
		// TEST Color to Normal
		CurColor = Color.white;
		
		// For Effect Bomb
		if(m_Effect_Bomb_Sparkle != null)
			m_Effect_Bomb_Sparkle.SetActive(false); 
	}
	
	protected override void Update()
	{
		base.Update();
		
		if(m_bSpin == true)
		{
			ThisTransform.Rotate(new Vector3(0f, 0f, 360 * m_fSpinSpeed * m_iReverseSpinSign * Time.deltaTime));
			
			// 회전중 소리
			PlaySpinSound();
		}
		
		// Runs whatever the attack type, so a dropped weapon can land or be caught.
		CheckInGround();
		
		if(m_AttackType == eAttackType.AttackEnemy)
		{
			if(m_bRed == true && WeaponType == eWeaponType.Club)
			{
				m_fForceY -= 70f * Time.deltaTime;
			}
			
			AddPosY(Time.deltaTime * m_fForceY);
			
			//<Stream Check>
			foreach(Unit enemy in StreamManager.Instance.GetEnemyList())
			{
				// Only non-weapon units, or weapons flying at the hero, can be struck; the break
				// limits it to one hit per frame.
				Weapon weapon = enemy as Weapon;
				
				if(weapon == null || weapon.IsAttackHero == true)
				{
					if(CheckLength(enemy) == true)
					{
						Attack(enemy);
						break;
					}
				}
			}
			
			// 연검의 무기 y관련
			if(WeaponType == eWeaponType.Club)
			{
				// A club reaching y 0 is clamped there and relaunched along GetVector(35) times
				// 20. Its x part is scaled by TopSpeed - (SpeedMin - 1), so TopSpeed 8 with
				// SpeedMin 5 multiplies it by 4.
				if(Position.y < 0)
				{
					Vector3 pos = Position;
					
					pos.y = 0;
					
					Position	= pos;
					
					Vector2 vForce = Util.GetVector(35f) * 20f;
					
					vForce.x *= StreamManager.Instance.TopSpeed - (Config.Instance.SpeedMin - 1f);
					
					m_fThrowSpeed	= vForce.x;
					m_fForceY		= vForce.y;
				}
			}
			
			// Move
			if(WeaponType < eWeaponType.Dagger && IsDeath == false)
				SetMove(m_vTagetPos, StreamManager.Instance.Speed == 0 ? 0 : m_fThrowSpeed, true);
		}
		else if(m_AttackType == eAttackType.AttackHero)
		{
			// For Impale
			if(m_DropEffect != null)
				m_DropEffect.transform.position = Position;
			
			if(GameMode.m_Mode == GameMode.eMode.DefenderRound)
			{
				m_fSpeed = StreamManager.Instance.Speed + 2f;
			}
			else
			{
				m_fSpeed = StreamManager.Instance.Speed;
			}
		
			if(CheckLength(GameManager.Instance.m_Hero) == true)
			{
				// While the hero is attacking, the weapon only becomes the hero's target when they
				// face different ways. Otherwise it hits the hero, is set to None so it cannot hit
				// again, and is pooled after 0.3 seconds.
				if(m_Hero.m_Action == Character.eAction.Attack)
				{
					// 공격 Action에 대해, 영웅 방향이 바뀔 수 있도록 수정
					if(m_Hero.Direction != Direction)
						m_Hero.CurTarget = this;	
				}
				else
				{
					Attack(GameManager.Instance.m_Hero);
					m_AttackType = eAttackType.None;
					DestroyWeapon(0.3f);
				}
			}
		}
		
		// 거리가 멀어질 경우 회수
		float diffX = GameManager.Instance.m_Hero.Position.x - Position.x;
		
		// A free weapon more than 6.4 units from the hero in x is pooled at once, unless it is
		// held (parented) or still heading for the hero.
		if(Util.Abs(diffX) > 6.4f && ThisTransform.parent == null && m_AttackType != eAttackType.AttackHero)
		{
			DestroyWeapon(0f);
		}
	}
	
	//<Unit Interface>
	public override bool GetHit(Unit c)
	{
		bool bHit = base.GetHit(null);
		
		Character echar = c as Character;
		
		// A weapon hit while flying at the hero is stopped and flagged for normal throwing, so its
		// later hits bounce. Melee types show CATCH, while throw types grant score, coins and
		// experience.
		if(m_AttackType == eAttackType.AttackHero)
		{
			Reset();
			m_bNormalThrowing = true;
			
			if(c != null && c.IsWeapon == true)
			{
				// 무기 충돌일 경우
				UIFlyIn.Instance.Fly_In_Streak("WEAPON CLASH", 2.5f);
			}
			else
			{
				// 던져서 성공으로 처리할겅우
				if((int)WeaponType <= (int)Weapon.eWeaponType.Club)
				{
					UIFlyIn.Instance.Fly_In_Streak("CATCH", 2.5f);
				}
				else
				{
					RewardManager.Instance.AddOriginScore(GameInfo.GetScore("Weapon", GameMode.IsSuvival));
					RewardManager.Instance.AddRewardMoney(GameInfo.GetCoin("Weapon", GameMode.IsSuvival));
					RewardManager.Instance.AddRewardExp(GameInfo.GetExp("Weapon", GameMode.IsSuvival));
				}
			}
		}
		
		StreamManager.Instance.RemoveUnit(this);

		if (GameMode.m_Mode == GameMode.eMode.DefenderRound)
		{
			SoundManager.Instance.SoundPlay("knife_finish");
			GameManager.Instance.AddKillCount();
		}
		
		// A character hitting it outside throw mode and DefenderRound takes it in hand; any other
		// hit makes it fall and be pooled.
		if(echar != null && GameMode.IsThrowMode == false && GameMode.m_Mode != GameMode.eMode.DefenderRound)
		{
			MissionCheck();
			
			echar.AddNormalWeapon(this);
			SetGripPosition(true);
			
			DestroyDropEffect();
		}
		else
		{
			DestroyDrop();
		}

		return bHit;
	}
	
	/// <summary>
	/// The target must be alive and within 0.64 in x. A club also needs the enemy's y above its own
	/// y minus 1.4, so a club at y 2 only reaches enemies above 0.6.
	/// </summary>
	private bool CheckLength(Unit enemy)
	{
		float diffX = Util.Abs(enemy.Position.x - Position.x);
		
		bool bYAdjust = true;
		
		if(WeaponType == eWeaponType.Club)
		{
			bYAdjust = (Position.y - 1.4f) < enemy.Position.y;
		}
		
		return bYAdjust && enemy.IsDeath == false && diffX < 0.64f;
	}
	
	private void Attack(Unit c)
	{
		// Life drops before the bounce check below reads it, so SetNormalThrow's 3 gives two
		// bounces and the third hit stops the weapon.
		m_Life--;
		c.GetHit(this);

		RemoveThrowModeWeapon();

		// Hero의 경우, pop up에 남아 있으므로 없앤다
		if(IsThrowWeapon == true)
		{
			UIGuide.Instance.RemoveWeaponIcon(this);
		}
		
		if(m_bNormalThrowing == true && m_Life > 0)
		{
			// The bounce heads 1000 units past the hero, toward +x when the weapon faces left,
			// which is the reverse of Throw's mapping.
			int nSign = IsDirectionLeft == true ? 1 : -1;
			
			Vector3 pos = GameManager.Instance.m_Hero.Position;
			pos.x += 1000 * nSign;
			
			if(WeaponType == eWeaponType.Staff)
			{
				SetMove(pos, m_fThrowSpeed, true);
				
				m_iReverseSpinSign *= -1;
				
				// For Effect
				CreateBloodEffect();
			}
			else if(WeaponType == eWeaponType.Club)
			{
				// The club relaunches along GetVector(125) with the same scaling as the ground
				// bounce in Update, which then applies m_fForceY.
				Vector2 vForce = Util.GetVector(125f) * 20f;
				
				vForce.x *= StreamManager.Instance.TopSpeed - (Config.Instance.SpeedMin - 1f);
					
				m_fThrowSpeed	= vForce.x;
				m_fForceY		= vForce.y;
					
				SetMove(pos, m_fThrowSpeed, true);
				
				// For Effect
				CreateBloodEffect();

			}
			
			GameObject obj = EffectManager.Instance.CreateEffect("Effect_weapon_throw");
			obj.transform.position = c.Position + new Vector3(0, 0.8f);
			
			Vector3 vscale = obj.transform.localScale;
			vscale.x *= nSign * -1;
			obj.transform.localScale = vscale;
			
		}
		
		// Bombs are pooled on their first hit.
		if(WeaponType == eWeaponType.Bomb)
		{
			if(m_Effect_Bomb_Sparkle.activeInHierarchy)
				m_Effect_Bomb_Sparkle.SetActive(false);
			
			DestroyWeapon();
		}
	}
	//</Unit Interface>
	
	public void SetWeapon(eWeaponType type, int index = 0)
	{
		m_WeaponType = type;
		m_iWeapon = index;
		
		SetWeaponImage(true);
		
		// gripping 설정
		SetGripPosition(true);
	}
	
	public void SetDeathWeapon(eWeaponType type, int index = 0)
	{
		m_WeaponType = type;
		m_iWeapon = index;
		
		// The death version draws at sorting order -1 and uses the death grip offsets.
		SetWeaponImage(false);
		
		SetDeathGripPosition();
	}
	
	private void SetWeaponImage(bool IsLive)
	{
		switch(m_WeaponType)
		{
		case eWeaponType.Staff:
			GetRenderer.sprite = m_Staffs[m_iWeapon];
			break;
		case eWeaponType.Sword:
			GetRenderer.sprite = m_Swords[m_iWeapon];
			break;
		case eWeaponType.Club:
			GetRenderer.sprite = m_Clubs[m_iWeapon];
			break;
		case eWeaponType.LightSword:
			GetRenderer.sprite = m_LightSword[m_iWeapon];
			break;
		case eWeaponType.Nunchaku:
			GetRenderer.sprite = m_Nunchaku[m_iWeapon];
			break;
		case eWeaponType.Dagger:
			GetRenderer.sprite = m_Dagger;
			break;
		case eWeaponType.Bow:
			GetRenderer.sprite = m_Bows[m_iWeapon];
			break;
		case eWeaponType.Bomb:
			GetRenderer.sprite = m_Bomb;
			break;
		}
		
		// Live throw weapons draw at order 2, except Bow index 1 at order 0; live melee types keep
		// their current order.
		if(IsLive == true)
		{
			// 던지기 무기들은 무조건 투명
			if(m_WeaponType >= eWeaponType.Dagger)
			{
				if(m_WeaponType == eWeaponType.Bow)
				{
					if(m_iWeapon == 1) // Arrow, Arrow이면 뒤에 있도록
						GetRenderer.sortingOrder	= 0;
					else
						GetRenderer.sortingOrder	= 2;
				}
				else
				{
					GetRenderer.sortingOrder	= 2;
				}
			}
		}
		else
		{
			GetRenderer.sortingOrder	= -1;
		}
	}
	
	public void Reset()
	{
		// Brings a flying weapon to rest: no attack, no speed, no spin (rotation reset) and no
		// grip offset.
		m_AttackType = eAttackType.None;
		m_fSpeed	 = 0;

		Spin(false);
		
		SetGripPosition(false);
	}
	
	public void DestroyWeapon(float fDelay = 0f, bool bRemoveUnit = true)
	{
		m_Life = 0;
		
		if(bRemoveUnit == true)
			StreamManager.Instance.RemoveUnit(this);
		
		// For Impale
		if(m_DropEffect != null)
			EffectManager.Instance.DestroyEffect(m_DropEffect);

		RemoveThrowModeWeapon();

		EffectPool.Destroy(ThisObject, fDelay);
	}
	
	// Spin
	public void Spin(bool bSpin)
	{
		m_bSpin = bSpin;
		
		if(m_bSpin == true)
		{
			// Each new spin picks a random direction, which the branches below may overwrite.
			m_iReverseSpinSign = Random.Range(0, 2) == 0 ? 1 : -1;
		}
		else
		{
			ThisTransform.localRotation = Quaternion.identity;
		}
		
		// LightSword and Nunchaku switch to their spinning image and are hidden while not
		// spinning.
		if(m_WeaponType == eWeaponType.LightSword || m_WeaponType == eWeaponType.Nunchaku)
		{	
			SetWeapon(m_WeaponType, bSpin ? 1 : 0);
			
			ThisObject.SetActive(bSpin); // spin off일때 보이려면  Active 시킬 컴포넌트를 나누어야 함
			
			m_iReverseSpinSign = -1;
			m_fSpinSpeed	= 6f;
		}
		else if(m_WeaponType == eWeaponType.Sword)
		{
			m_fSpinSpeed	= 4f;
		}
		else if(m_WeaponType == eWeaponType.Club)
		{
			m_fSpinSpeed	= 1f;
		}
		
		// 일반 무기의 경우
		if(m_bNormalThrowing == true)
		{
			// Normal throwing is checked last, so its values override the type-specific ones.
			m_iReverseSpinSign = -1;
			m_fSpinSpeed	= 5f;
		}
	}
	
	public void Drop(Vector2 vForce)
	{
		// Hands the weapon to physics, spins it, detaches it at unit scale and tracks it as
		// airborne until CheckInGround lands or catches it.
		rigidbody2D.isKinematic = false;
		rigidbody2D.AddForce(vForce);
		
		Spin(true);
		
		ThisTransform.parent = null;
		ThisTransform.localScale = Vector3.one;

		SetGripPosition(false);
		
		GameManager.Instance.AddInAirWeapon(this);
	}
	
	public void DestroyDrop()
	{
		if(WeaponType == eWeaponType.Bow)
		{
			m_iWeapon = 0;
			SetWeaponImage(true);
		}
		
		Life = 0;
		
		if (GameMode.m_Mode == GameMode.eMode.DefenderRound)
		{
			int sing = IsDirectionLeft ? 1 : -1;
			// DefenderRound scatters the weapon with x force 50 to 299 (positive when facing left)
			// and upward force 200 to 499.
			Drop (new Vector3 (Random.Range (50, 300) * sing, Random.Range (200, 500), 0));
		}
		else
			Drop(new Vector3(0, -30, 0));
		
		// Removed from the in-air list that Drop just added it to; the weapon is pooled 0.5
		// seconds later.
		GameManager.Instance.RemoveInAirWeapon(this);

		DestroyWeapon(0.5f);
	}
	
	public void SetNormalThrow()
	{
		m_bNormalThrowing = true;
		
		m_Life = 3;
	}
	
	public void SetThrowAttack(eAttackType eType)
	{
		// Weapons aimed at the hero get the glow effect, which Update keeps on them.
		if(eType == eAttackType.AttackHero)
			CreateDropEffect();
		
		m_AttackType = eType;
	}
	
	public void Throw(eDirection eDir, float fSpeed)
	{
		// For Impale
		ThisTransform.parent = null;
		ThisTransform.localScale = Vector3.one;
		
		Vector3 pos = Position;
		pos.y = 1;
		Position = pos;
		//<Set Throw Motion>
		if(m_WeaponType != eWeaponType.Bow)
		{
			Spin(true);
			
		}
		else
		{
			// The bow flies pointed at 270 degrees instead of spinning.
			ThisTransform.eulerAngles = new Vector3(ThisTransform.eulerAngles.x, ThisTransform.eulerAngles.y, 270.0f);
			
		}
		
		//</Set Throw Motion>
		
		int nSign	= eDir == eDirection.Left ? -1 : 1;
		
		Vector3 target = GameManager.Instance.m_Hero.Position;
		target.x += 1000 * nSign;
		
		m_fThrowSpeed = fSpeed;
		
		SetMove(target, fSpeed, true);
		
		SetGripPosition(false);
		
	}
	
	// Sound
	public void PlayNormalSound(bool bFinish = false)
	{
		string sound = string.Empty;
		
		switch(m_WeaponType)
		{
		case eWeaponType.Staff:			sound = bFinish ? m_StaffSoundFinish[m_iWeapon] : m_StaffSoundNormal[m_iWeapon]; break;
		case eWeaponType.Sword:			sound = bFinish ? m_SwordSoundFinish[m_iWeapon] : m_SwordSoundNormal[m_iWeapon]; break;
		case eWeaponType.Club:			sound = bFinish ? m_ClubSoundFinish[m_iWeapon] : m_ClubSoundNormal[m_iWeapon]; break;
		case eWeaponType.LightSword:	sound = bFinish ? "laser_finish" : "laser_hit"; break;
		case eWeaponType.Nunchaku:		sound = bFinish ? "laser_finish" : "laser_hit"; break;
		}
		
		SoundManager.Instance.SoundPlay(sound);
		
		if(m_WeaponType == eWeaponType.Nunchaku)
			SoundManager.Instance.SoundPlay("rattle");
		
	}
	
	/// <summary>
	/// True on the frame the rotation crossed fAngle, in the spin direction, since the last sound:
	/// with sign 1, a last angle of 100 and a current one of 130 cross 120.
	/// </summary>
	public bool CheckSpinSound(float fAngle)
	{
		bool bRes = false;
		
		if(m_iReverseSpinSign == 1)
		{		
			bRes = ThisTransform.eulerAngles.z >= fAngle && m_SpinSoundAngle < fAngle;
		}
		else
		{
			bRes = ThisTransform.eulerAngles.z <= fAngle && m_SpinSoundAngle > fAngle;
		}
		
		
		return bRes;
	}
	
	public void PlaySpinSound( ) // Target Angle은 +방향으로 증가됨.
	{
		// 회전 중간에 소리 발생 체크 여부
		bool bPlay = false;
		
		string sound = string.Empty;
		
		// Resets the stored angle when z wraps, for example from 350 to 10, so crossings are
		// measured from 0 again (or from 360 for the reverse spin).
		if(m_iReverseSpinSign == 1)
		{
			if(m_SpinSoundAngle > ThisTransform.eulerAngles.z)
				m_SpinSoundAngle = 0;
		}
		else if(m_iReverseSpinSign == -1)
		{
			if(m_SpinSoundAngle < ThisTransform.eulerAngles.z)
				m_SpinSoundAngle = 360;
		}
		
		// Staff, LightSword and Nunchaku sound twice per turn, Sword once and Club never.
		if((m_WeaponType == eWeaponType.LightSword && (CheckSpinSound( 120f ) || CheckSpinSound( 240f ))) ||
			(m_WeaponType == eWeaponType.Nunchaku && (CheckSpinSound( 120f ) || CheckSpinSound( 240f ))) ||
			(m_WeaponType == eWeaponType.Staff && (CheckSpinSound( 120f ) || CheckSpinSound( 240f ))) ||
			(m_WeaponType == eWeaponType.Sword && CheckSpinSound( 180f )))
		{
			bPlay = true;	
			m_SpinSoundAngle = ThisTransform.eulerAngles.z;
		}
		
		if(bPlay == true)
		{
			switch(m_WeaponType)
			{
			case eWeaponType.LightSword:	sound = "Laser"; break;
			case eWeaponType.Nunchaku:		sound = "Laser"; SoundManager.Instance.SoundPlay("rattle"); break; // 중간에 rattle 소리를 넣는다.
			default:						sound = "whoosh"; break;
			}
		
			SoundManager.Instance.SoundPlay(sound);
		}
	}
	//</Sound>
	
	//<Grip Position>
	public void SetGripPosition(bool bSet)
	{
		if(m_WeaponType == eWeaponType.Sword)
			GetRenderer.transform.localPosition = bSet ? m_SwordGripOffset : Vector3.zero;
	}
	
	public void SetDeathGripPosition()
	{
		if (m_WeaponType == eWeaponType.Bow)
			GetRenderer.transform.localPosition = m_DeathBlotGripOffset;
		else if (m_WeaponType == eWeaponType.Dagger)
			GetRenderer.transform.localPosition = m_DeathDaggerGripOffset;
		else if (m_WeaponType == eWeaponType.Staff)
			GetRenderer.transform.localPosition = m_DeathStaffGripOffset;
		else if (m_WeaponType == eWeaponType.Sword)
			GetRenderer.transform.localPosition = m_DeathSwordGripOffset;
	}
	//</Grip Position>
	
	//<Drop>
	private void CheckInGround()
	{
		// Applies only to melee types that are alive and falling.
		if(m_WeaponType <= eWeaponType.Club && rigidbody2D != null && IsDeath == false)
		{
			if(rigidbody2D.velocity.y < 0)
			{
				// 밤으로 떨어지기 시작한 경우
				if(Position.y < m_InGroundHeight[(int)m_WeaponType])
				{
					// For Impale
					m_IsImpale	= false;
					
					// Landing: the weapon stops, flips 180 degrees give or take 10 so it sticks in
					// the ground, freezes, and returns to the stream as a glowing pickup.
					Spin(false);
				
					float angle = 180f + Random.Range(-10f, 10f);
					ThisTransform.Rotate(new Vector3(0f, 0f, angle));
				
					// 멈춤
					rigidbody2D.isKinematic = true;

					GameManager.Instance.RemoveInAirWeapon(this);
					
					// 스트림에 다시 삽입
					StreamManager.Instance.InsertUnit(this);
					
					// For Impale Effect
					CreateDropEffect();
					
					// For Impale
					if(GameManager.Instance.m_Hero.m_FatalityType == Character.eFatalityType.Impale)
					{
						// The impale fatality forces exactly 180 degrees.
						ThisTransform.rotation = Quaternion.Euler(0, 0, 180f);
					}	
				}
				else if(Position.y < 2f && m_IsImpale == false && GameMode.IsThrowMode == false)
				{
					//<Check Pick>
					float diffX = Util.Abs(GameManager.Instance.m_Hero.Position.x - Position.x);
				
					// Between landing height and y 2, a hero within 0.64 in x catches it, unless
					// it is impaling or the game is in throw mode.
					if(diffX < 0.64f)
					{
						Spin(false);
						
						rigidbody2D.isKinematic = true;
						
						MissionCheck();
						
						// Hero에게 Pick
						GameManager.Instance.m_Hero.AddNormalWeapon(this);
						
						GameManager.Instance.RemoveInAirWeapon(this);
						
						SetGripPosition(true);
					}
				}
			
			}
		}
	}
	
	private void MissionCheck()
	{
		// Counts a pickup for achievements and missions.
		AchieveManager.AddPickWeaponCount(1);
		MissionManager.Instance.CheckInGameMission(MissionManager.eMissionType2.Weapon_Equip, this);
	}
	//</Drop>
	
	// Effect
	private void CreateDropEffect()
	{
		if(m_DropEffect == null)
		{
			m_DropEffect = EffectManager.Instance.CreateEffect("Effect_weapon_light", Position, Quaternion.identity);
		}
	}
	
	public void DestroyDropEffect()
	{
		if(m_DropEffect != null)
		{
			EffectManager.Instance.DestroyEffect(m_DropEffect);
			m_DropEffect = null;
		}
	}
	
	private void CreateBloodEffect()
	{
		// At most one blood effect per life, attached to the weapon; only staff and club get one.
		if(m_bRed == false)
		{
			m_bRed	= true;
	
			string effName = string.Empty;
	
			if(m_WeaponType == eWeaponType.Staff)
			{
				effName = "Effect_Staff_Blood";
			}
			else if(WeaponType == eWeaponType.Club)
			{
				effName = "Effect_Mace_Blood";
			}
			else
			{
				return;
			}
			
			EffectManager.Instance.CreateEffect(effName, Position).transform.parent = ThisTransform;
		}
	}

	private void RemoveThrowModeWeapon ()
	{
		// Clears the throw-mode slot only if it still refers to this weapon.
		if (GameMode.IsThrowMode && GameMode.ThrowModeWeapon == this) 
		{
			GameMode.ThrowModeWeapon = null;
		}
	}
}
