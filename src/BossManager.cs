using UnityEngine;

/// <summary>
/// Boss rounds: every enemy is a boss of Life bars (Config bossLife), each bar a colour enemy's
/// lives; the last bar ends in the hero's assault.
/// </summary>
public class BossManager : MonoBehaviour
{
	public static BossManager Instance;
	public static bool IsActive;

	public int Life;

	void Awake()
	{
		Instance = this;
	}

	public void Setup()
	{
		IsActive = true;
		Life = Mathf.Max(1, Config.m_CurInfo.bossLife);
	}

	public void End()
	{
		IsActive = false;
	}
}
