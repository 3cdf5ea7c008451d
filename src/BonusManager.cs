using UnityEngine;

/// <summary>
/// The bonus (rush) phase: the hero holds an unbreakable m_BonusType weapon and the enemies come
/// weak and black. Light-sword and nunchaku rounds play all through one; in survival the kills past
/// the wave's count set one up, it lasts Config.feverTime, and its end starts the next wave.
/// </summary>
public class BonusManager : MonoBehaviour
{
	public static BonusManager Instance;
	public static bool IsActive, IsSetup;

	public Weapon.eWeaponType m_BonusType = Weapon.eWeaponType.LightSword;

	const float m_fSetupTimeMax = 1f;	// the fade to black before it starts
	float m_fSetupTime, m_fBonusTime;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		if (IsSetup && (m_fSetupTime -= Time.deltaTime) <= 0f)
			StartBonus();
		if (IsActive && GameMode.IsSuvival && GameManager.Instance.m_IsGameStart)
		{
			m_fBonusTime -= Util.SafeRealTime();
			UIHUD.Instance.FeverBarEffect(Mathf.Max(0f, m_fBonusTime), Config.Instance.feverTime);
			if (m_fBonusTime <= 0f)
			{
				EndBonus();
				GameManager.Instance.OnBonusMode(false);
				GameManager.Instance.IsNextWave(true);
			}
		}
	}

	/// <summary>A survival kill past the wave's count: sets the bonus up unless one runs.</summary>
	public void AddActivePoint()
	{
		if (IsActive || IsSetup)
			return;
		IsSetup = true;
		m_fSetupTime = m_fSetupTimeMax;
		GameManager.Instance.StartEnemyRunawaySetup();
		BackgroundManager.Instance.SetFadeBlack(0f, 1f, m_fSetupTimeMax, true);
	}

	public void StartBonus()
	{
		IsSetup = false;
		IsActive = true;
		m_fBonusTime = Config.Instance.feverTime * PlayerInfo.Instance.m_Stat.m_fTimeFactor;
		if (GameMode.IsSuvival)
			GameManager.Instance.OnBonusMode(true);
		GameManager.Instance.SetSpecialMode(true, true, true);

		Hero hero = GameManager.Instance.m_Hero;
		hero.DropAllWeapon();
		Weapon weapon = EffectPool.Instantiate(GameManager.Instance.m_WeaponObject).GetComponent<Weapon>();
		weapon.SetWeapon(m_BonusType, 0);
		hero.AddNormalWeapon(weapon);
		weapon.Life = 100000f;
		weapon.ThisObject.SetActive(false);
		hero.CurColor = Color.white;

		BackgroundManager.Instance.SetFadeBlack(1f, 0f, m_fSetupTimeMax, false);
		UIEffect.Instance.SetFeverStartEffectActive(true);
		BGMManager.Instance.SetBonusBGM();
	}

	public void EndBonus()
	{
		if (!IsActive && !IsSetup)
			return;
		IsActive = IsSetup = false;
		GameManager.Instance.SetSpecialMode(false, true, false);
		GameManager.Instance.m_Hero.DropAllWeapon();
		GameManager.Instance.m_Hero.CurColor = Color.white;
		UIEffect.Instance.SetFeverStartEffectActive(false);
		StreamManager.Instance.SetStreamAttackDelay(Config.Instance.streamAttackDelay);
	}

	public void Reset()
	{
		IsActive = IsSetup = false;
		m_fSetupTime = m_fBonusTime = 0f;
	}
}
