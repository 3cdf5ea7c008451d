/*
 * Runs as a camera image effect that redraws each frame with a random light value and two scratch
 * lines, then blits through the material. Each scratch moves to a random spot at random intervals
 * of 0.083 to 1 second, and it shows on a given frame with a 50% chance for the first and 25% for
 * the second. A stutter effect waits a random cooldown of 1 to 5 seconds, then briefly lowers
 * FollowPlayer.m_AddY on the same object. FollowPlayer must be present for the stutter and for
 * OnDisable.
 */
using UnityEngine;
[ExecuteInEditMode]
public class RetroFilmEffect : ImageEffectBase
{
	float m_Scrach1 = 0f;
	float m_Scrach2 = 0f;
	float m_fScrach1Time = 0f;
	float m_fScrach2Time = 0f;
	bool m_bScratch1On = false;
	bool m_bScratch2On = false;

	bool m_bStudder = false;
	float m_fStudderTime = 0f;
	float m_StudderCooldown = 0f;
	
	// Called by camera to apply image effect
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		UpdateEffect();
		// Setting the random noise location between (0, 1).
		material.SetFloat("_Light", Random.Range(0.0f, 1.0f));
		material.SetFloat("_Scratch1", m_bScratch1On ? m_Scrach1 : 0f);
		material.SetFloat("_Scratch2", m_bScratch2On ? m_Scrach2 : 0f);

		// Calling Unity's Blit to apply the image effect with the given material.
		Graphics.Blit(source, destination, material);
	}

	void OnEnable()
	{
		// Zeroed timers make both scratch positions re-roll on the first rendered frame.
		m_fScrach1Time = 0f;
		m_fScrach2Time = 0f;
		m_StudderCooldown = Random.Range(1f, 5f);
	}

	void OnDisable()
	{
		// Clears any stutter offset so the follow position does not stay shifted after the effect
		// is turned off.
		GetComponent<FollowPlayer>().m_AddY = 0f;
	}

	void UpdateEffect () {
		// Snap line
		m_fScrach1Time -= Time.unscaledDeltaTime;
		if(m_fScrach1Time <= 0)
		{
			m_fScrach1Time = Random.Range(0.0833333f, 1f);
			m_Scrach1 = Random.Range(0f, 1f);
		}
		// The integer range 0 to 2 yields 0 or 1, so the first scratch shows about half the
		// frames.
		m_bScratch1On = Random.Range(0, 2) == 0;

		m_fScrach2Time -= Time.unscaledDeltaTime;
		if(m_fScrach2Time <= 0)
		{
			m_fScrach2Time = Random.Range(0.0833333f, 1f);
			m_Scrach2 = Random.Range(0f, 1f);
		}
		// The range 0 to 4 yields 0 to 3, so the second scratch shows about a quarter of the
		// frames.
		m_bScratch2On = Random.Range(0, 4) == 0;

		if(m_bStudder)
		{
			m_fStudderTime -= Time.unscaledDeltaTime;
			if(m_fStudderTime <= 0)
			{
				m_bStudder = false;
				GetComponent<FollowPlayer>().m_AddY = 0f;
				m_StudderCooldown = Random.Range(1f, 5f);
			}
		}
		else
		{
			// The cooldown is frozen while any skill holds the "GreyOut" action, so no stutter
			// starts during it.
			if(!SkillManager.Instance.CheckOccupied("GreyOut"))
			{
				m_StudderCooldown -= Time.unscaledDeltaTime;
				if(m_StudderCooldown <= 0)
				{
					m_bStudder = true;
					// The stutter lasts between 0.017 and 0.167 seconds and shifts m_AddY down by
					// 0.05 to 0.2.
					m_fStudderTime = Random.Range(0.0166666f, 0.166666f);
					GetComponent<FollowPlayer>().m_AddY = Random.Range(-0.2f, -0.05f);
				}
			}
		}
	}
}
