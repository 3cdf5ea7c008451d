/// <summary>
/// The round being played: its mode (parsed from the sheet's gameMode) and HP style.
/// </summary>
public static class GameMode
{
	// (int)m_Mode indexes the round's thrill sprite and StartRound voice; survival uses 0.
	public enum eMode { MobRound, BossRound, DefenderRound, DaggerRound, BombRound, RetroFilmRound, ThunderStormRound, LightSwordRound, NunchakuRound, SmashRound, SpeedRound, TrapRound, WeaponBossRound, PVP }
	public enum Style { NONE, HPCONSUME_SURVIVAL, HPCONSUME_DEATH_SURVIVAL }

	public static eMode m_Mode;
	public static Style m_Style;

	public static bool IsSuvival { get; set; }
	/// <summary>The hero's weapon in flight in a throw round; input waits for it.</summary>
	public static Weapon ThrowModeWeapon { get; set; }

	public static bool IsThrowMode { get { return m_Mode == eMode.DaggerRound || m_Mode == eMode.BombRound; } }
	public static bool IsBossMode { get { return m_Mode == eMode.BossRound; } }
	/// <summary>The rounds played without skills (SetGameMode turns skill use off in them).</summary>
	public static bool IsHideSkill
	{
		get { return m_Mode == eMode.SpeedRound || m_Mode == eMode.BossRound || m_Mode == eMode.DefenderRound || IsThrowMode; }
	}
	/// <summary>Healers come only while the hero has life to gain.</summary>
	public static bool CheckHealSpawn { get { return !GameManager.Instance.m_Hero.IsLifeFull; } }
}
