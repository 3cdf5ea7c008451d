/*
 * Runs a timed fever mode in stages: Setup starts a countdown and a fade to black, Update calls
 * StartFever when that countdown passes zero, and Update later ends the fever when its unscaled
 * timer runs out by hitting one target and calling EndFerver. The stage flags and timers are
 * static, so every instance and the static properties share them, while Instance points at
 * whichever instance ran Start last. StartFever and EndFerver switch the special mode, retro
 * effect and weapon drop on and off in pairs, and skill use is turned off in Setup and back on in
 * EndFerver.
 */
using UnityEngine;

public class FeverManager : MonoBehaviour 
{
	public static FeverManager Instance;

	private static bool	m_bFever = false;
	private static bool m_bFeverTime = false;
	private static bool m_bSpecialFever = false;
	private int		m_LifeMax = 3;
	private int 	m_iActivePointMax = 150;

	private static float m_fFeverCount = 0;
	private static float	m_fFeverSetupTime = 0.0f;
	private static float	m_FeverSetupTimeMax = 1.0f;
	private static float	m_fFeverTime = 0.0f;
	
	//------------------------------
	private int 		 		m_Life = 0;
	private int 				m_iActivePoint = 0;	
	private static int	m_iFeverBackNum = 0;
	private static float m_fSpecialFeverValue = 0.2f;

	//-------------------------------
	public static bool	IsActive	{	get { return m_bFever;	}	}
	public static bool	IsSetup	{	get { return m_fFeverSetupTime > 0; }	}
	public static float	SetupTime	{	get { return m_fFeverSetupTime;	}	}
	public int 		Life		{	get { return m_Life;	}	}
	public bool 	LifeFull	{	get { return m_Life == m_LifeMax; }	}
	public int 		ActivePoint	{	get { return m_iActivePoint; }	}

	void Start ()
	{
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( IsSetup )
		{
			m_fFeverSetupTime -= Time.deltaTime;
			// Clamping to zero makes IsSetup false, so StartFever runs only on the frame the
			// countdown passes zero.
			if( m_fFeverSetupTime < 0 )
			{
				m_fFeverSetupTime = 0;
				StartFever();
			}
		}

		if( m_bFeverTime )
		{
			// Unscaled time keeps the fever length in real seconds whatever Time.timeScale is set
			// to.
			m_fFeverTime -= Time.unscaledDeltaTime;

			if( m_fFeverTime <= 0.0f )
			{
				m_bFeverTime = false;

				// With a brawler present, only the brawler is set to a life of one and hit by the
				// hero; otherwise only the first Enemy in the stream list is, and units that are
				// not Enemy are skipped.
				if( BrawlController.Instance.Brawler != null )
				{
					BrawlController.Instance.Brawler.Life = 1.0f;
					BrawlController.Instance.Brawler.GetHit(GameManager.Instance.m_Hero);
				}
				else
				{
					foreach(var unit in StreamManager.Instance.GetEnemyList())
					{
						Enemy e= unit as Enemy;
						if(e!=null)
						{
							e.Life = 1.0f;
							e.EnemyType = Enemy.eEnemyType.Normal;
							e.GetHit(GameManager.Instance.m_Hero);
							break;
						}
					}
				}

				EndFerver();
			}
		}
	}

	// 스트림 시작 전 준비
	public void Setup()
	{
		m_fFeverSetupTime = m_FeverSetupTimeMax;
		GameManager.Instance.StartEnemyRunawaySetup();
		BackgroundManager.Instance.SetFadeBlack(0, 1, m_FeverSetupTimeMax, true );

		SkillManager.Instance.SetSkillUse(false);
	}

	// 스트림 시작
	public void StartFever()
	{
		m_bFever = true;
		m_bFeverTime = true;
		// The length is read from Config here and counted down in Update.
		m_fFeverTime = Config.Instance.feverTime;
		
		BackgroundManager.Instance.SetFadeBlack(1, 0, 1, false );
		GameManager.Instance.SetSpecialMode(true, true, true );
		GameManager.Instance.m_Hero.DropAllWeapon();
		EffectManager.Instance.SetRetroMode(true);

		if( GameMode.IsSuvival )
		{
			GameManager.Instance.OnBonusMode(true);
		}

		// The special flag is fixed at fever start; for example, a life bar value of 0.15 is at or
		// below 0.2, so it is set, and AddMoney then doubles its amount.
		m_bSpecialFever = CheckSpecialFever();

		StreamManager.Instance.CreateEnemy(1);
	}

	// 스트림 종료
	public void EndFerver()
	{
		// 웨이브 딜레이를 원상 복귀
		StreamManager.Instance.SetStreamAttackDelay(Config.Instance.streamAttackDelay);

		m_bFever = false;
		GameManager.Instance.SetSpecialMode(false, true, false );
		GameManager.Instance.m_Hero.DropAllWeapon();
		GameManager.Instance.m_Hero.CurColor = Color.white;
		StreamManager.Instance.Speed = 0;
		EffectManager.Instance.SetRetroMode(false);
		GameManager.Instance.m_Hero.Heal( 0.5f);
		SkillManager.Instance.SetSkillUse(true);
	}

	public void SetFeverPoint()
	{
		float  fPoint = (GameManager.Instance.m_iComboCount - Config.Instance.feverMaxCount * m_fFeverCount)/Config.Instance.feverMaxCount;
	}
	public bool CheckActive()
	{
		if( IsActive == false ){	}
		return false;
	}

	public void Reset()
	{
		m_fFeverCount = 0;
	}

	public bool CheckSpecialFever()
	{
		bool isSpecial = false;
		if( GameManager.Instance.m_Hero.fHeroLifeBarValue <= m_fSpecialFeverValue )
		{
			isSpecial = true;
		}
		return isSpecial;
	}

	public void AddMoney()
	{
		int addMoney = 0;
		addMoney = 0;

		if( m_bSpecialFever )
		{
			addMoney *= 2;
		}
		PlayerInfo.Instance.AddMoney( addMoney );
	}

}
