using UnityEngine;

/// <summary>
/// Animation front-end of a character (its m_AniController): names the clip for each action and
/// plays it on the character's Animation. It also stands in for the clips' events: the throw
/// releases the weapon shortly after it starts, and the end of a super or cut-in clip clears
/// SkillManager.IsSuper.
/// </summary>
public class AniController
{
	const float m_fThrowEventTime = 0.1f;
	const float m_fSuperTime = 1f;

	Character m_Owner;
	float m_fTime;		// unscaled seconds left of the clip that ends in an event (later clips don't cancel it)
	bool m_bThrow;
	bool m_bSuper;

	public AniController(Character owner) { m_Owner = owner; }

	/// <summary>Name of the clip last asked for.</summary>
	public string Current { get; private set; }

	public void Update()
	{
		if (m_fTime > 0f && (m_fTime -= Util.SafeRealTime()) <= 0f)
			EndEvent();
	}

	void Play(string name, float fEventTime = 0f)
	{
		Current = name;
		if (fEventTime > 0f)
			m_fTime = fEventTime;
		Animation ani = m_Owner.animation;
		if (ani != null)
			ani.Play(name);
	}

	void EndEvent()
	{
		m_fTime = 0f;
		if (m_bThrow)
		{
			m_bThrow = false;
			m_Owner.ThrowingWeapon();
		}
		if (m_bSuper)
		{
			m_bSuper = false;
			SkillManager.Instance.IsSuper = false;
			SetStyleIdleAnimation(m_Owner.AttackStyle);
		}
	}

	void PlaySuper(string name)
	{
		m_bSuper = true;
		Play(name, m_fSuperTime);
	}

	public void SetStyleIdleAnimation(Character.eStyle style, bool bRun = false) { Play((bRun ? "Run_" : "Idle_") + style); }
	public void SetIdleAnimation(Character.eIdleType type) { Play(type.ToString()); }
	public void SetIntroAnimation() { Play("Intro"); }
	public void Victory() { Play("Victory"); }
	public void SetAttackAnimation(Character.eStyle style, int index) { Play("Attack_" + style + "_" + index); }
	public void SetBlockAnimation(int attackType, int index) { Play("Block_" + attackType + "_" + index); }
	public void SetHitAnimation(int attackType, int index) { Play("Hit_" + attackType + "_" + index); }
	public void SetDeathAnimation(int index) { Play("Death_" + index); }
	public void SetPickupAnimation(Weapon.eWeaponType type) { Play("Pickup_" + type); }
	public void SetFatalityAnimation(Character.eFatalityType type, bool bAttacker, string index) { Play("Fatality_" + type + (bAttacker ? "" : "_Victim") + index); }

	public void SetThrowAnimation(Weapon.eWeaponType type)
	{
		m_bThrow = true;
		Play("Throw_" + type, m_fThrowEventTime);
	}

	/// <summary>0 Freezing, 1 DeepImpact, 2 Avatar, 3 EarthQuake, 4 Blizzard, 5 Guillotine.</summary>
	public void SetSuperAnimation(int index) { PlaySuper("Super_" + index); }
	public void SetSuperAnimationStop() { if (m_bSuper) EndEvent(); }
	public void PlayAnimation(string name) { PlaySuper(name); }
}
