using UnityEngine;

/// <summary>
/// A ball an enemy carries in. Once its carrier reaches the guide it rolls at the hero; a hit sends
/// it back fast through the stream, taking a life from every enemy it passes. Unhit, it strikes the
/// hero. Only one ball exists at a time (StreamManager.GetBall).
/// </summary>
public class Ball : Unit
{
	const float m_fKickSpeed = 15f;

	Enemy m_Owner;
	bool m_bActive, m_bKicked;
	float m_fDir;

	/// <summary>Rolling in at the hero (a target); not once it is sent back.</summary>
	public bool IsActive { get { return m_bActive && !m_bKicked; } }

	public void SetOwner(Enemy owner)
	{
		m_Owner = owner;
		Position = owner.Position + Vector3.up;
	}

	protected override void OnSpawned()
	{
		base.OnSpawned();
		Life = 1f;
		m_Owner = null;
		m_bActive = m_bKicked = false;
	}

	void OnDespawned()
	{
		if (StreamManager.Instance.GetBall == this)
			StreamManager.Instance.SetBallAsNull();
	}

	protected override void Update()
	{
		Hero hero = m_Hero;
		if (m_Owner != null)
		{
			if (m_Owner.IsDeath || !m_Owner.gameObject.activeSelf)
			{
				End();
				return;
			}
			Position = m_Owner.Position + Vector3.up;
			if (m_Owner.AleadySelected && GameManager.Instance.m_IsGameStart)
			{
				// Kicked at the hero.
				m_fDir = HeroDistance > 0f ? 1f : -1f;
				Position = m_Owner.Position;
				m_Owner = null;
				m_bActive = true;
			}
			return;
		}
		if (!m_bActive)
			return;

		float x0 = Position.x;
		AddPosX(m_fDir * (m_bKicked ? m_fKickSpeed : StreamManager.Instance.Speed) * Time.deltaTime);
		if (m_bKicked)
		{
			// Every enemy passed this frame loses a life.
			foreach (Unit unit in StreamManager.Instance.GetEnemyList().ToArray())
			{
				if (unit is Enemy && !unit.IsDeath && (unit.Position.x - x0) * (unit.Position.x - Position.x) <= 0f && unit.GetHit(this))
					UIFlyIn.Instance.m_iBall_Count++;
			}
		}
		else if (Mathf.Abs(HeroDistance) < 0.32f && hero.m_Action != Character.eAction.Attack)
		{
			hero.GetHit(this);
			End();
			return;
		}
		if (Mathf.Abs(HeroDistance) > 8f)
			End();
	}

	/// <summary>The hero sends it back the other way.</summary>
	public override bool GetHit(Unit c = null)
	{
		if (!m_bActive || m_bKicked)
			return false;
		m_bKicked = true;
		m_fDir = HeroDistance > 0f ? -1f : 1f;
		return true;
	}

	public void End()
	{
		m_bActive = false;
		m_Owner = null;
		UIFlyIn.Instance.Clear_Ball_Count();
		EffectPool.Destroy(ThisObject);
	}
}
