/*
 * Refreshes the in-game HUD each frame from the game singletons: score, money, kill counter, wave,
 * remaining time, and either the hero life and fever bars or, in boss rounds, the hero and boss
 * bars. SetActive, called from OnEnable with whether the round is not a boss round, lays out bar
 * widths once. It sizes the life bar from the hero's max life and splits off a section for a
 * purchased HP-up item, or resets the boss bars. SetLifeBar and SetLifeBarEffect then fill those
 * sections and move the glow marker to the bar's end.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class UIHUD : MonoBehaviour
{
	public UIHUD_RankScore		m_UIHUD_RankScore;
	
	public UILabel				m_LabelScore;
	public UILabel				m_LabelMoney;
	public UILabel				m_KillCount;
	public GameObject			m_timeUI;
	public UILabel				m_Time;
	public UILabel				m_Wave;
	
	private int					m_WaveIndex;
	public UISprite 			m_LifeBar;
	public UISprite 			m_BossLifeBar;
	public UISprite 			m_BossLifeBar_Hero;
	public UISprite				m_FeverBar;
	public UISprite				m_LifeBarBG;
	public UISprite				m_LifeBarItem;
	
	public static UIHUD				Instance;

	public UILabel				m_UseingItem;
	public GameObject			m_KillCount_Obj;
	public GameObject 			m_FeverBarEffect;
	public float				m_fFeverBarEffect;

	public GameObject			m_LifeBarEffect;
	private float				m_fLifeBarEffect;
	/// <summary>
	/// Bar pixels per point of life; a max life of 100 gives 70 pixels.
	/// </summary>
	private float				fHP1Size = 0.7f;

	public GameObject 			m_BossLifeBarEffect;
	private float				m_fBossLifeBarEffect;

	public GameObject			m_BossLifeBarEffec_Hero;
	private float				m_fBossLifeBarEffec_Hero;
	
	public GameObject			m_StageBar_obj;
	public GameObject			m_BossBar_obj;
	
	public GameObject			m_WarningEffect;
	public UITexture			m_WarningTexture;
	
	/// <summary>
	/// Pixel widths computed in SetActive and read by SetLifeBarEffect to place the marker.
	/// </summary>
	private int 				iTotal_LifeSize;
	private int 				iHPItemsize;
	
	private TweenScale			m_bonusTween;
	private TweenScale			m_timeTween;
    private float               m_fBossLife;
	/// <summary>
	/// Set when the boss bars are reset and cleared by ClearBossLifeBar; while false, Update stops
	/// refilling the boss bar.
	/// </summary>
	private bool				m_bRefresh;
	private int					prevActivePoint = 0;
	private int					prevRemainTime = 0;
  
	// Use this for initialization
	void Start ()
	{
		Instance = this;

		if (UIManager.Instance != null)
		{
			UIManager.Instance.m_InGame_HUD = this.gameObject;
		}
		
		m_timeTween = m_Time.GetComponent<TweenScale>();

		// Full fever bar width, used to place the effect marker in proportion to the fill.
		m_fFeverBarEffect = m_FeverBar.localSize.x;
	}

	void OnEnable()
	{
		SetActive(GameMode.m_Mode != GameMode.eMode.BossRound);

		m_FeverBar.transform.parent.parent.gameObject.SetActive(GameMode.IsSuvival);
		
		m_timeUI.SetActive(GameMode.m_Mode == GameMode.eMode.SpeedRound);
	}

	// Update is called once per frame
	void Update()
	{
		if (GameManager.Instance == null)
			return;

		m_LabelScore.text = RewardManager.Instance.RewardScore.ToString();
		m_LabelMoney.text = RewardManager.Instance.RewardMoney.ToString();

		SetKillCountLable();

		// The wave is shown one-based and the label is rewritten only when the wave changes.
		if (m_WaveIndex != Config.Instance.wave + 1)
		{
			m_WaveIndex = Config.Instance.wave + 1;
			m_Wave.text = m_WaveIndex.ToString();
		}

		if (GameMode.m_Mode != GameMode.eMode.BossRound)
		{
			SetLifeBar();
			SetLifeBarEffect();
			
			int active;
			if (GameMode.m_Mode == GameMode.eMode.SmashRound)
				active = StreamManager.Instance.DropObjMax - GameManager.Instance.KillCount;
			else
				active = StreamManager.Instance.EnemyMax - GameManager.Instance.KillCount;
			
			if (active < 0) active = 0;

			if (!BonusManager.IsActive && GameMode.IsSuvival)
			{
				// Fill is kills over enemy max: 15 of 60 gives 0.25 and puts the marker a quarter
				// along the bar. It is skipped during a bonus, when FeverBarEffect drives the bar
				// instead.
				m_FeverBar.fillAmount = (float)GameManager.Instance.KillCount / StreamManager.Instance.EnemyMax;
				if (m_FeverBar.fillAmount == 0.0f)
				{
					m_FeverBarEffect.SetActive(false);
				}
				else
				{
					m_FeverBarEffect.SetActive(true);
					m_FeverBarEffect.transform.localPosition = new Vector2(m_fFeverBarEffect * m_FeverBar.fillAmount, 0);
				}
			}
			
			if (prevActivePoint != active)
			{
				prevActivePoint = active;
			}
		}
		else
		{
			m_BossLifeBar_Hero.fillAmount = GameManager.Instance.m_Hero.fHeroLifeBarValue;
			// m_fBossLifeBarEffec_Hero holds the negated bar width, so the marker runs leftward:
			// width 300 at fill 0.5 gives -150.
			m_BossLifeBarEffec_Hero.transform.localPosition = new Vector2(m_fBossLifeBarEffec_Hero * m_BossLifeBar_Hero.fillAmount, 0);
			
			if (m_BossLifeBar_Hero.fillAmount == 0)
			{
				m_BossLifeBarEffec_Hero.SetActive(false);
			}
            
			if (StreamManager.Instance.GetEnemyList().Count > 0)
			{
				m_fBossLife = 0;
				foreach(Unit boss in StreamManager.Instance.GetEnemyList())
				{
					var bossEnemy = boss as Enemy;
					// Each enemy is cast to Enemy and contributes BossLife plus one; the total
					// over BossManager.Instance.Life is the boss fill.
					m_fBossLife += (bossEnemy.BossLife + 1);
				}
				
				if (m_fBossLife > 0 && m_bRefresh)
				{
					m_BossLifeBar.fillAmount = m_fBossLife / BossManager.Instance.Life;
					m_BossLifeBarEffect.transform.localPosition = new Vector2(m_fBossLifeBarEffect * m_BossLifeBar.fillAmount, 0);
				}
			}
		}

		float time = GameManager.Instance.remainTime;
		// Under ten seconds the time turns red, and the scale tween restarts once each time the
		// whole-second part changes.
		if (time < 10.0f)
		{
			m_Time.color = Color.red;
			if (prevRemainTime != (int)time)
			{
				prevRemainTime = (int)time;
				TweenScale scale = m_Time.GetComponent<TweenScale>();
				scale.enabled = true;
				scale.ResetToBeginning();
			}
		}
		else
		{
			m_Time.color = Color.white;
		}
		// Two integer digits and one decimal: 7.4 shows as "07.4".
		m_Time.text = string.Format("{0:00.0}", time);
	}

	/// <summary>
	/// Survival shows total kills; other modes count down what remains, with smash rounds counting
	/// dropped objects. A negative remainder leaves the label unchanged.
	/// </summary>
	public void SetKillCountLable()
	{
		if (GameMode.IsSuvival)
		{
			m_KillCount.text = GameManager.Instance.TotalKillCount.ToString();
		}
		else
		{
			int max = 0;
			max = StreamManager.Instance.EnemyMax;
			if (GameMode.m_Mode == GameMode.eMode.SmashRound)
			{
				max = StreamManager.Instance.DropObjMax;
			}

			if (max - GameManager.Instance.KillCount >= 0)
			{
				m_KillCount.text = (max - GameManager.Instance.KillCount).ToString();
			}
		}
	}

	/// <summary>
	/// True lays out the stage bars, false the boss bars.
	/// </summary>
	public void SetActive(bool bSet)
	{
		m_StageBar_obj.SetActive(bSet);
		m_BossBar_obj.SetActive(!bSet);
		m_LifeBar.spriteName = "In_G_Gage_Life_On";
		m_KillCount_Obj.SetActive(bSet);

		if (bSet)
		{
			m_LifeBarEffect.SetActive(bSet);

			if (GameManager.Instance != null)
			{
				iTotal_LifeSize = 0;
				iHPItemsize = 0;
				// The background is 15 pixels wider than the bar.
				const int iBackBar = 15;

				if (GameManager.Instance.m_Hero != null)
					iTotal_LifeSize = (int)(GameManager.Instance.m_Hero.fLifeMax * fHP1Size);

				// 420 length maximum
				if (iTotal_LifeSize > 420) iTotal_LifeSize = 420;

				m_LifeBarItem.fillAmount = 0f;
				m_LifeBar.fillAmount = 1f;

				// With the HP-up item the bar splits into a main segment and an item segment
				// placed right after it. Max life 300 with a 100 item gives a total of 210, an
				// item segment of 70 and a main segment of 140, with the item at x 140.
				if (StoreItemManager.Instance.m_bHpUpItemUse)
				{
					m_LifeBar.spriteName = "In_G_Gage_Life_OnCut";
					iHPItemsize = (int)(StoreItemManager.Instance.m_fHpUpValue * fHP1Size);

					m_LifeBarItem.fillAmount = 1f;

					m_LifeBarItem.transform.localPosition = new Vector2(iTotal_LifeSize - iHPItemsize, 0);
					m_LifeBarItem.width = iHPItemsize;
				}

				m_LifeBarBG.width = iTotal_LifeSize + iBackBar;
				m_LifeBar.width = iTotal_LifeSize - iHPItemsize;

				m_WarningTexture.width = m_LifeBarBG.width;
			}
		}
		else
		{
			m_BossLifeBarEffect.SetActive(!bSet);
			m_BossLifeBarEffec_Hero.SetActive(!bSet);

			m_BossLifeBar.fillAmount = 1f;
			m_BossLifeBar_Hero.fillAmount = 1f;

			m_fBossLifeBarEffect = m_BossLifeBar.localSize.x;
			m_BossLifeBarEffect.transform.localPosition = new Vector2(m_fBossLifeBarEffect, 0);
			// Negative so the hero marker is placed leftward from the bar origin.
			m_fBossLifeBarEffec_Hero = -m_BossLifeBar_Hero.localSize.x;
			m_bRefresh = true;
		}
	}

	public void SetLifeBarEffect()
	{
		float localSizeX = 0;
		if (GameManager.Instance.m_Hero.Life <= 0)
		{
			localSizeX = 0.0f;

			m_LifeBarEffect.SetActive(false);
		}
		else
		{
			if (StoreItemManager.Instance.m_bHpUpItemUse)
			{
				// Marker x is the filled part of the main segment plus the filled part of the item
				// segment, capped at 420 like the bar.
				localSizeX = ((iTotal_LifeSize - iHPItemsize) * m_LifeBar.fillAmount) + (iHPItemsize * m_LifeBarItem.fillAmount);
			}
			else
			{
				localSizeX = iTotal_LifeSize * m_LifeBar.fillAmount;
			}

			if (localSizeX > 420)
				localSizeX = 420;

			m_LifeBarEffect.SetActive(true);
			m_LifeBarEffect.transform.localPosition = new Vector2(localSizeX, 0);
		}
	}

	public void SetLifeBar()
	{
		if (StoreItemManager.Instance.m_bHpUpItemUse)
		{
			// Life above the base max (max minus item) fills the main segment and spills into the
			// item segment. Max 300, item 100: life 250 gives main 1 and item 0.5; life 150 gives
			// main 0.75 and item 0.
			int currentMaxLife = (int)((GameManager.Instance.m_Hero.fLifeMax - StoreItemManager.Instance.m_fHpUpValue) * fHP1Size);
			int currentLife = (int)(GameManager.Instance.m_Hero.Life * fHP1Size);

			float temp = GameManager.Instance.m_Hero.Life - (GameManager.Instance.m_Hero.fLifeMax - StoreItemManager.Instance.m_fHpUpValue);
			if (currentLife > currentMaxLife )
			{
				m_LifeBar.fillAmount = 1;
				m_LifeBarItem.fillAmount = temp / StoreItemManager.Instance.m_fHpUpValue;
			}
			else
			{
				m_LifeBar.fillAmount = GameManager.Instance.m_Hero.Life / (GameManager.Instance.m_Hero.fLifeMax - StoreItemManager.Instance.m_fHpUpValue);
				m_LifeBarItem.fillAmount = 0f;
			}
		}
		else
		{
			m_LifeBar.fillAmount = GameManager.Instance.m_Hero.fHeroLifeBarValue;
		}

		// The warning shows at or below 20 percent fill of the main segment.
		if (m_LifeBar.fillAmount <= 0.2f)
			m_WarningEffect.SetActive(true);
		else
			m_WarningEffect.SetActive(false);
	}

	public void FeverBarEffect(float BonusTime, float BonusTimeMax)
	{
		m_FeverBarEffect.SetActive(true);
		// During a bonus the fever bar shows the remaining fraction of bonus time.
		m_FeverBar.fillAmount = BonusTime / BonusTimeMax;
		m_FeverBarEffect.transform.localPosition = new Vector2(m_fFeverBarEffect * m_FeverBar.fillAmount, 0);
	}
	
	public void ClearBossLifeBar()
    {
        m_bRefresh = false;
        m_fBossLife = 0;
        m_BossLifeBar.fillAmount = 0;
        m_BossLifeBarEffect.SetActive(false);
    }
}
