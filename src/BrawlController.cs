using UnityEngine;

/// <summary>
/// The brawl: a brawler that reaches the hero holds him alone (the others are pushed off and wait)
/// and strikes every 1/Speed seconds; a wrong tap is answered at once. Beating it down ends in the
/// hero's assault on it. The object is switched off during glory; IsBrawling stays.
/// </summary>
public class BrawlController : MonoBehaviour
{
	public static BrawlController Instance;
	public static bool IsBrawling;

	public Enemy Brawler { get; set; }
	/// <summary>The brawler's strikes a second.</summary>
	public float Speed { get; set; }

	void Awake()
	{
		Instance = this;
	}

	public void StartBrawl(Enemy brawler)
	{
		Brawler = brawler;
		IsBrawling = true;
		Speed = Config.m_CurInfo.brawlerSpeedFactor;
		GameManager.Instance.SetupBrawl();
		SkillManager.Instance.CheckAndActive(Skill.eActiveType.Brawl, brawler);
		UIFlyIn.Instance.Fly_In_Streak("BRAWL", 3f);
	}

	public void MissAttack()
	{
		if (Brawler != null)
			Brawler.Strike();
	}

	/// <summary>e beaten: the hero's assault finishes it. null just closes the brawl.</summary>
	public void EndBrawl(Unit e)
	{
		IsBrawling = false;
		Enemy enemy = e as Enemy;
		if (enemy == null)
		{
			Brawler = null;
			return;
		}
		Brawler = enemy;
		RewardManager.Instance.AddRewardMoney(SkillManager.Instance.m_iBrawlGold);
		enemy.m_bLastAssault = true;
		GameManager.Instance.m_Hero.StartAssault(enemy);
	}

	public void CancelBrawl()
	{
		IsBrawling = false;
		Brawler = null;
	}
}
