using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A fighter: stance or weapon style, held and queued weapons, the strike on its target, the
/// knock-back slide, facing, hat, and the finisher flags the hero sets for its victims.
/// </summary>
public abstract class Character : Unit
{
	public enum eAction { None, Attack, Get_Hit, Block }
	// Stances, then the melee weapon styles named as Weapon.eWeaponType, then the throw weapons.
	public enum eStyle { Mantis, Drunken, Crane, Eagle, Tiger, Staff, Sword, Club, LightSword, Nunchaku, TotalNum, Dagger, Bomb, Bow }
	public enum eFatalityType { Normal, Assault, SpecialAttackSmash, Heart, Impale, Skull_Smash, Rib_Crush, Eyeball, FaceSlice, StaffImpale, ClubCrush }
	public enum eXYType { XY0, XY1, XY2, XY3 }
	public enum eDeathType { Normal, Faceplant, Flip, Splat, Fly, DropObject, DelayStrike, Fatality }
	public enum eIdleType { Intro_LastHit, Run, Walk }

	// Attack index → attack type, which picks the victim's block and hit animations.
	public static int[] m_AttackTable = { 0, 1, 2, 3 };
	public int AttackTotalIndex;

	public AniController m_AniController;
	public eAction m_Action;
	public Transform m_AttackPosition, m_HandPosition, m_HitPosition;

	public eFatalityType m_FatalityType;
	public bool m_IsFatalityActive, m_IsFatalityNo_Slow, m_IsXYActive, m_IsPowerHitActive, m_IsStyleHitActive, m_IsEnvActive, m_IsDelayedStrikeActive;
	public eXYType m_XYType;
	public int m_iEnvActiveNum;
	public float m_fDelayer_Strike_Counter;
	public bool m_Face;
	public eDeathType m_DeathType;

	protected Unit m_Target;
	protected eStyle m_Style, m_OrignStyle;
	protected Weapon m_CurWeapon;
	protected List<Weapon> m_ThrowWeapons = new List<Weapon>();
	protected float m_fShockTime;
	protected int m_iBlock;
	protected int m_iSlide;
	protected Color m_BaseColor = Color.white;
	Weapon m_KeepWeapon;
	Hat m_Hat;

	public Unit CurTarget { get { return m_Target; } set { m_Target = value; } }
	public eStyle AttackStyle { get { return m_Style; } }
	public bool IsStanceStyle { get { return m_Style < eStyle.Staff; } }
	public bool IsWeaponStyle { get { return m_Style >= eStyle.Staff; } }
	public Weapon CurWeapon { get { return m_CurWeapon; } }
	public int SlideValue { get { return m_iSlide; } }
	public Transform FlipTaget { get { return ThisTransform; } }
	public bool IsHat { get; set; }
	public Hat CurHat { get { return m_Hat; } }
	public Color BaseColor { get { return m_BaseColor; } }

	protected override void Awake()
	{
		base.Awake();
		m_AniController = new AniController(this);
	}

	protected override void Update()
	{
		base.Update();
		Slide();
		m_AniController.Update();
	}

	/// <summary>Knock-back: moves by 1% of the slide value a frame while the value runs down to 0.</summary>
	protected virtual void Slide()
	{
		if (m_iSlide == 0)
			return;
		AddPosX(m_iSlide * 0.01f);
		m_iSlide = m_iSlide > 0 ? Mathf.Max(0, m_iSlide - 2) : Mathf.Min(0, m_iSlide + 2);
	}

	public void SetAttack(Unit target)
	{
		m_Target = target;
		m_Action = eAction.Attack;
	}

	/// <summary>Strikes the target; true when the hit landed. The action returns to None.</summary>
	public virtual bool Attack()
	{
		AttackTotalIndex = Random.Range(0, m_AttackTable.Length);
		m_AniController.SetAttackAnimation(AttackStyle, AttackTotalIndex);
		bool bHit = m_Target != null && m_Target.GetHit(this);
		m_Target = null;
		m_Action = eAction.None;
		return bHit;
	}

	public virtual void InitStyle(eStyle eType)
	{
		m_OrignStyle = m_Style = eType;
		m_AniController.SetStyleIdleAnimation(eType);
	}

	public virtual void SetStyle(eStyle eType)
	{
		m_Style = eType;
	}

	public void SetDeathType(bool bFatality)
	{
		m_DeathType = bFatality ? eDeathType.Fatality : eDeathType.Normal;
	}

	public virtual void PlayHitSound(Character c) { PlaySound(c, false); }
	public void PlayFinishSound(Character c) { PlaySound(c, true); }

	// The attacker's melee weapon sounds, or the bare-hand ones.
	void PlaySound(Character c, bool bFinish)
	{
		if (c != null && c.m_CurWeapon != null && c.m_CurWeapon.WeaponType <= Weapon.eWeaponType.Nunchaku)
			c.m_CurWeapon.PlayNormalSound(bFinish);
		else
			SoundManager.Instance.SoundPlay(bFinish ? "Finish" : "Hit", -1);
	}

	/// <summary>Turns to face dir (the whole body turns round y); None keeps the facing.</summary>
	public void Flip(eDirection dir, bool bTurn)
	{
		if (dir == eDirection.None)
			return;
		m_Direction = dir;
		FlipTaget.localRotation = Quaternion.Euler(0f, dir == eDirection.Left ? 180f : 0f, 0f);
	}

	public void FlipReset() { Flip(eDirection.Right, false); }

	#region Weapons
	/// <summary>Puts the weapon in the hand, takes it out of the stream, and fights in its style.</summary>
	public virtual void SetCurWeapon(Weapon weapon)
	{
		m_CurWeapon = weapon;
		weapon.ThisTransform.parent = m_HandPosition;
		weapon.ThisTransform.localPosition = Vector3.zero;
		weapon.SetGripPosition(true);
		StreamManager.Instance.RemoveUnit(weapon);
		SetStyle((eStyle)System.Enum.Parse(typeof(eStyle), weapon.WeaponType.ToString()));
	}

	public virtual void AddNormalWeapon(Weapon weapon) { SetCurWeapon(weapon); }

	/// <summary>Queues a throwable; SetThrowWeapon puts it in the hand once the hand is empty.</summary>
	public virtual void AddThrowWeapon(Weapon weapon)
	{
		m_ThrowWeapons.Add(weapon);
		weapon.ThisTransform.parent = m_HandPosition;
		weapon.ThisTransform.localPosition = Vector3.zero;
		StreamManager.Instance.RemoveUnit(weapon);
	}

	/// <summary>Keeps the held weapon aside while a picked-up twin is thrown; it comes back after.</summary>
	public void KeepWeapon()
	{
		m_KeepWeapon = m_CurWeapon;
		m_CurWeapon = null;
	}

	public void SetThrowWeapon()
	{
		if (m_CurWeapon != null)
			return;
		if (m_ThrowWeapons.Count > 0)
		{
			Weapon weapon = m_ThrowWeapons[0];
			m_ThrowWeapons.RemoveAt(0);
			SetCurWeapon(weapon);
		}
		else if (m_KeepWeapon != null)
		{
			SetCurWeapon(m_KeepWeapon);
			m_KeepWeapon = null;
		}
	}

	/// <summary>Animation event of the throw; the throw itself is the subclass's.</summary>
	public virtual void ThrowingWeapon()
	{
		m_Action = eAction.None;
	}

	/// <summary>The held weapon flies off away from c (or backwards) and falls.</summary>
	public virtual void DropWeapon(Character c)
	{
		if (m_CurWeapon != null)
		{
			m_CurWeapon.Drop(new Vector2(IsDirectionLeft ? 100f : -100f, 300f));
			m_CurWeapon = null;
		}
		SetStyle(m_OrignStyle);
	}

	public virtual void DropThrowWeapon()
	{
		foreach (Weapon weapon in m_ThrowWeapons)
			weapon.DestroyWeapon(0f);
		m_ThrowWeapons.Clear();
	}

	public void DropAllWeapon()
	{
		DropThrowWeapon();
		DropWeapon(null);
		if (m_KeepWeapon != null)
		{
			m_KeepWeapon.DestroyWeapon(0f);
			m_KeepWeapon = null;
		}
	}
	#endregion

	public void SetHat(Hat hat)
	{
		m_Hat = hat;
		IsHat = true;
		hat.ThisTransform.parent = ThisTransform;
		hat.ThisTransform.localPosition = new Vector3(0f, 1.2f, 0f);
	}

	public void DropHat()
	{
		if (m_Hat != null && m_Hat.ThisTransform.parent == ThisTransform)
			m_Hat.Drop(Vector3.zero);
		m_Hat = null;
		IsHat = false;
	}
}
