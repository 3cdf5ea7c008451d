/*
 * Runs the smash timing minigame. StartSmash shows two target images and plays the guide
 * animation. ClickSmash grades the click by the first target's x scale, shows the grade label,
 * stores a strength in m_fSmashVector and starts a one-second countdown. Update runs that
 * countdown in unscaled time, so it continues when the time scale is zero. On expiry it calls
 * SpecialAttackManager.SmashAttack and then SmashClear, which hides the targets and zeroes the
 * strength.
 */
using UnityEngine;

public class UIGuide_Smash : MonoBehaviour {
	public static UIGuide_Smash Instance;

	public GameObject 	m_Guide_Smash;
	public Animator		m_Guide_SmashAni;
	public GameObject 	m_TargetImg1;
	public GameObject 	m_TargetImg2;
	public GameObject	m_TargetClickEffect;
	
	public Animation	m_LabelAni;
	public UILabel		m_ClickLabel;

	public float		m_fSmashVector;
	private float		m_fSmashWaitTime = 0.0f;
	void Start()
	{
		Instance = this;
		// Replaces the assigned Animation with the first Animation found on it or its children.
		m_LabelAni = m_LabelAni.GetComponentInChildren<Animation>();
	}

	// Update is called once per frame
	void Update () 
	{
		if(m_fSmashWaitTime > 0.0f)
		{
			m_fSmashWaitTime -= Time.unscaledDeltaTime;
			if(m_fSmashWaitTime <= 0.0f)	
			{
				// The attack first, since SmashClear resets m_fSmashVector to 0.
				SpecialAttackManager.Instance.SmashAttack();
				SmashClear();
			}
		}
	}

	public void SmashClear()
	{
		m_TargetImg1.SetActive(false);
		m_TargetImg2.SetActive(false);
		m_TargetClickEffect.SetActive(false);
		m_ClickLabel.text = string.Empty;
		m_fSmashVector = 0.0f;
	}

	public void StartSmash()
	{
		m_TargetImg1.SetActive(true);
		m_TargetImg2.SetActive(true);
		m_Guide_SmashAni.Play("Guide_Smash");
	}

	public void ClickSmash()
	{
		m_TargetImg1.SetActive(false);
		m_TargetImg2.SetActive(false);
		m_TargetClickEffect.SetActive(true);

		// Scale 0.45 to 0.55 is PERFECT at 1.0; further away drops to GOOD 0.5 and NORMAL 0.3, and
		// 0.9 to 1.0 is BAD 0.1. A scale of 0.6 gives GOOD. Scales above 1.0 match no branch and
		// leave an empty label and zero strength.
		float fTargetScale = m_TargetImg1.transform.localScale.x;
		string strLabel = string.Empty;
		float fVector = 0;

		if (fTargetScale <= 1.0f && fTargetScale >= 0.9f)
		{
			strLabel = "BAD";
			fVector = 0.1f;
		}
		else if (fTargetScale < 0.9f && fTargetScale >= 0.7f)
		{
			strLabel = "NORMAL";
			fVector = 0.3f;
		}
		else if (fTargetScale < 0.7f && fTargetScale >= 0.55f)
		{
			strLabel = "GOOD";
			fVector = 0.5f;
		}
		else if (fTargetScale < 0.55f && fTargetScale >= 0.45f)
		{
			strLabel = "PERFECT";
			fVector = 1.0f;
		}
		else if (fTargetScale < 0.45f && fTargetScale >= 0.3f)
		{
			strLabel = "GOOD";
			fVector = 0.5f;
		}
		else if (fTargetScale < 0.3f)
		{
			strLabel = "NORMAL";
			fVector = 0.3f;
		}

		m_fSmashVector = fVector;
		m_ClickLabel.text = strLabel;
		
		m_LabelAni.Play("Smash_Label");
		
		m_fSmashWaitTime = 1.0f;
	}
}
