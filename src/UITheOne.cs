/*
 * Shows the arrow and countdown bar for a timed skill. The bar starts either with a fixed duration
 * or with a Skill, whose remaining time then drives the bar each frame. Update stops the countdown
 * and refills the bar when the time reaches zero.
 */
using UnityEngine;

public class UITheOne : MonoBehaviour
{
	public static UITheOne Instance = null;

	public GameObject m_TheOneArrow;
	public GameObject m_TheOneArrow_Top;
	public UISprite m_TheOneArrow_Bar;
	bool bStartSkill = false;
	float m_fSkillTime;
	float m_fSkillStartTime;
	Skill m_Skill;

	void Start ()
	{
		Instance = this;	
	}
	
	void Update ()
	{
		if (bStartSkill == true)
		{
			// Without a skill, the stored time is reduced by Util.SafeRealTime each frame. With a
			// skill, that value is replaced by the skill's remaining time.
			m_fSkillTime -= Util.SafeRealTime ();

			if (m_Skill != null)
			{
				m_fSkillTime = m_Skill.GetRemainTime;
			}

			// Fill is remaining time over starting time, so 2 of 4 seconds gives 0.5.
			m_TheOneArrow_Bar.fillAmount = m_fSkillTime/m_fSkillStartTime;
			if (m_fSkillTime <= 0)
			{
				bStartSkill = false;
				Clear_UITheOne ();
			}
		}
	}

	public void Clear_UITheOne ()
	{
		m_TheOneArrow_Bar.fillAmount = 1;
	}
	public void SetTheOneArrowobj (bool bRight)
	{
		m_TheOneArrow.SetActive (true);

		float xPos = bRight ? 150.0f : -150.0f;
		// Only x changes; the local y stays.
		m_TheOneArrow.transform.localPosition = new Vector2 (xPos, m_TheOneArrow.transform.localPosition.y);

		// A 180 degree rotation about Y mirrors the arrow for the left side.
		xPos = bRight ? 0.0f : 180.0f;
		m_TheOneArrow.transform.rotation = Quaternion.Euler(0, xPos, 0);

	}

	public void SetTheOneArrowobjActive(bool bAct)
	{
		m_TheOneArrow.SetActive(bAct);
	}

	public void SetTheOneProgress_Bar (bool bAct)
	{
		m_TheOneArrow_Top.SetActive (bAct);
	}

	public void Init_Bar ()
	{
		SetTheOneProgress_Bar (true);
		m_TheOneArrow_Bar.fillAmount = 1;
		bStartSkill = true;
	}

	public void SetTheOneProgress_Bar (float fTime)
	{
		Init_Bar ();
		// Clearing the skill makes Update count down the fixed time instead.
		m_Skill = null;
		m_fSkillTime = fTime;
		m_fSkillStartTime = fTime;
	}

	public void SetSkillBar (Skill skill)
	{
		Init_Bar ();
		m_Skill = skill;
		// The start time is the skill's remaining time at this call, so the bar begins full.
		m_fSkillStartTime = m_Skill.GetRemainTime;
	}
}
