/*
 * Handles the battle buttons' visual feedback and The One gauge. Short click flashes are timed in
 * Update. SetTheOneGage fills the gauge in steps, and when it is full SetTheOne marks it ready and
 * enables the touch area. StartTheOne consumes a ready gauge only when many game states allow it,
 * clears ongoing actions and hands off to SpecialAttackManager. m_bTheOne is the shared ready flag
 * these methods check.
 */
using UnityEngine;

public class UIUnitController : MonoBehaviour
{
	public static UIUnitController Instance = null;

	public GameObject m_Effect_Button_Click_Left;
	public GameObject m_Effect_Button_Click_Right;
	bool bLeftClick = false;
	bool bRightClick = false;
	float fLeftClickTime = 0;
	float fRightClickTime = 0;

	public GameObject m_TheOne;
	public GameObject m_TheOne_Touch;
	public Animation m_AniTheOne;		// Animation 버튼 애니
	public UISprite m_AniTheOneGage;
	public GameObject m_TheOneGageEffect;

	float m_fTheOneGageEffect;

	bool m_bTheOne;
	float m_fTheOneSizeX;

	public GameObject Button_TheOne;			// The One발동가능 버튼

	void Awake ()
	{
		Instance = this;

		// Cached once so resets restore the original width. The gauge width is used to place the
		// gauge effect.
		m_fTheOneSizeX = m_TheOne.transform.localScale.x;
		m_fTheOneGageEffect = m_AniTheOneGage.localSize.x;
	}

	void Update ()
	{
		if (bLeftClick == true)
		{
			// Unscaled time keeps the 0.25 second flash running even when the time scale is
			// slowed.
			fLeftClickTime -= Time.unscaledDeltaTime;

			if (fLeftClickTime <= 0)
			{
				bLeftClick = false;
				m_Effect_Button_Click_Left.SetActive (false);
			}
		}

		if (bRightClick == true)
		{
			fRightClickTime -= Time.unscaledDeltaTime;

			if (fRightClickTime <= 0)
			{
				bRightClick = false;
				m_Effect_Button_Click_Right.SetActive (false);
			}
		}
	}

	public void SetButtonEffect (bool bSet)
	{
		// true flashes the left button and false the right.
		if (bSet == true)
		{
			fLeftClickTime = 0.25f;
			bLeftClick = true;
			m_Effect_Button_Click_Left.SetActive (true);
		}
		else
		{
			fRightClickTime = 0.25f;
			bRightClick = true;
			m_Effect_Button_Click_Right.SetActive (true);
		}
	}

	public void SetTheOne ()
	{
		// Guarded so a ready gauge does not restart its animation on repeated calls.
		if (m_bTheOne == false)
		{
			m_TheOne.transform.localScale = new Vector3 (m_fTheOneSizeX, 1, 1);
			m_AniTheOne.Play ("TheOne_Button_Ani");
			m_AniTheOneGage.fillAmount = 1;
			m_bTheOne = true;

			SetTheOneTouchActive (true);
		}
	}

	public void SetTheOneGage (float fNum)
	{
	    // The gauge only grows while it is not ready, The One is not running, and the game is
	    // outside Dagger, Defender and Bomb rounds and bonus time.
	    if (!m_bTheOne && !SpecialAttackManager.Instance.IsTheOneActive && GameMode.m_Mode != GameMode.eMode.DaggerRound && GameMode.m_Mode != GameMode.eMode.DefenderRound && GameMode.m_Mode != GameMode.eMode.BombRound && !BonusManager.IsActive)
		{
			if (fNum > 0)
			{
				// Each positive call adds 1/30 times the player's factor, so with a factor of 1
				// thirty calls fill the gauge.
				m_AniTheOneGage.fillAmount += 0.033333334f * PlayerInfo.Instance.m_Stat.m_fTheOneGageFactor;
			}
			// The effect follows the filled edge: x is the gauge width times the fill, so half of
			// a 200 wide gauge puts it at 100.
			m_TheOneGageEffect.transform.localPosition = new Vector2(m_fTheOneGageEffect * m_AniTheOneGage.fillAmount, 0);

		    if (m_AniTheOneGage.fillAmount > 0 && m_AniTheOneGage.fillAmount != 1)
		    {
		        m_TheOneGageEffect.SetActive(true);
		    }

			if (m_AniTheOneGage.fillAmount >= 1)
			{
			    m_TheOneGageEffect.SetActive(false);
				SetTheOne ();
			}
		}
	}

	public void ClearTheOneGage ()
	{
		// A ready gauge is kept here, while InitTheOneGage resets unconditionally.
		if (!m_bTheOne)
		{
			InitTheOneGage ();
		}
	}

	public void InitTheOneGage ()
	{
		m_bTheOne = false;
		m_AniTheOneGage.fillAmount = 0;
	    m_TheOneGageEffect.SetActive(false);
        m_TheOneGageEffect.transform.localPosition = new Vector2(0, 0);

		SetTheOneTouchActive (false);
	}

	public void SetTheOneTouchActive (bool bSet)
	{
		m_TheOne_Touch.SetActive (bSet);
	}

	public void SetTheOneActive (bool bSet)
	{
		m_TheOne.SetActive (bSet);
		// Clearing the flag lets SetTheOne run again, so the animation and touch area come back
		// when the button is reshown while ready.
		if (bSet == true && m_bTheOne == true)
		{
			m_bTheOne = false;
			SetTheOne ();
		}

		if( m_AniTheOneGage.fillAmount == 1)
            m_AniTheOne.Play ("TheOne_Button_Ani");
	}

	public void StartTheOne ()
	{
		// 시작시 버튼 연타 방지하는 코드
		if (m_bTheOne == true && !BonusManager.IsActive && GameManager.Instance.m_IsGameStart && !GameManager.Instance.m_Hero.IsDeath && ! GameManager.Instance.GameFinished && ! BrawlController.IsBrawling && ! GameManager.Instance.m_bGlory && ! BonusManager.IsSetup && ! SkillManager.Instance.IsSuper && ! SkillManager.Instance.CheckOccupied( Skill.eActiveType.Super))
		{
			// During an enemy runaway, its setup flag and the iron fist movement are cleared
			// first.
			if (GameManager.Instance.IsEnemyRunaway == true)
			{
				if (GameManager.Instance.IsEnemyRunawaySetup == true)
				{
					GameManager.Instance.IsEnemyRunawaySetup = false;
				}
				if ( GameManager.Instance.IronFistMove > 0.0f || SkillManager.Instance.IronFistTime > 0.0f)
				{
					GameManager.Instance.IronFistMove = 0.0f;
					SkillManager.Instance.IronFistTime = 0.0f;

				}


		
			}

			// Ongoing effects, weapons, skills and slow motion are stopped before The One starts.
			EffectManager.Instance.ClearEffectBackRay ();
			StreamManager.Instance.ClearMovingWeapon ();
            SkillManager.Instance.SkillCancel(null);
            TimeScaleManager.Instance.TimeSlowEnd();
			GameManager.Instance.m_Hero.DropAllWeapon();

			// Clearing the ready flag here is what stops a second press from starting The One
			// again.
			m_bTheOne = false;
			m_AniTheOne.Stop ();
			m_TheOne.transform.localScale = new Vector3 (m_fTheOneSizeX, 1, 1);

			SpecialAttackManager.Instance.StartTheOneActive ();
		}
	}

	public void SetTheOneButtonActive (bool bSet)
	{
		Button_TheOne.SetActive (bSet);
	}
}
