using UnityEngine;

/// <summary>
/// The Berserk skill's autopilot: every m_autoPlayResponseTime it taps toward a side with a target.
/// </summary>
public class AutoPlayer : MonoBehaviour
{
	public static AutoPlayer Instance;

	public bool m_bAutoPlayMode;
	public float m_autoPlayResponseTime;
	float m_fTime;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		if (!m_bAutoPlayMode || (m_fTime += Time.unscaledDeltaTime) < m_autoPlayResponseTime)
			return;
		m_fTime = 0f;
		GameManager game = GameManager.Instance;
		if (game.IsEnemyApproach(true) > 0)
			game.m_Hero.GetHeroInput(Unit.eDirection.Right);
		else if (game.IsEnemyApproach(false) > 0)
			game.m_Hero.GetHeroInput(Unit.eDirection.Left);
	}
}
