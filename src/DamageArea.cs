using UnityEngine;

/// <summary>
/// The trap round's fire pillar (on the "FirePillar" effect): a hero standing in it while it
/// burns takes one "Fire" hit.
/// </summary>
public class DamageArea : Unit
{
	const float m_fBurnStart = 0.5f, m_fBurnEnd = 1.5f, m_fWidth = 0.64f;

	float m_fTime;
	bool m_bHit;

	protected override void OnSpawned()
	{
		base.OnSpawned();
		m_fTime = 0f;
		m_bHit = false;
	}

	protected override void Update()
	{
		m_fTime += Time.deltaTime;
		if (!m_bHit && m_fTime >= m_fBurnStart && m_fTime <= m_fBurnEnd && GameManager.Instance.m_IsGameStart && Mathf.Abs(HeroDistance) < m_fWidth)
		{
			m_bHit = true;
			m_Hero.GetHit(this);
		}
	}
}
