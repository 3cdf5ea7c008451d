/*
 * Runs as a camera image effect that alternates random waits of 3 to 6 seconds with lightning
 * bursts lasting 3 / 4.5 ≈ 0.667 seconds. During a burst, _Lightning flips randomly between 0 and
 * 1 on each frame, and after 0.5 seconds "thunder" plays once. OnEnable shows the rain object and
 * parents it to the UI camera, and OnDisable hides it.
 */
using UnityEngine;
[ExecuteInEditMode]
public class StormEffect : ImageEffectBase
{
	public GameObject m_EffectRain = null;
	/// <summary>
	/// Starting at zero means the first burst begins on the first rendered frame.
	/// </summary>
	float m_fLightningDelay = 0f;
	float m_fLightningTime = 0f;
	int m_iLightning = 0;
	bool m_bSoundPlayed = false;
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		UpdateEffect();
		material.SetInt("_Lightning", m_iLightning);

		Graphics.Blit(source, destination, material);
	}

	void OnEnable()
	{
		m_iLightning = 0;
		m_EffectRain.SetActive(true);
		m_EffectRain.transform.parent = UICamera.mainCamera.transform;
	}

	void OnDisable()
	{
		m_EffectRain.SetActive(false);
	}

	void UpdateEffect () {
		if(m_fLightningDelay > 0)
		{
			m_fLightningDelay -= Time.unscaledDeltaTime;
		}
		else if(m_fLightningTime < 3f / 4.5f)
		{
			m_fLightningTime += Time.unscaledDeltaTime;
			// The integer range 0 to 2 gives 0 or 1, so the flash flickers on and off frame by
			// frame.
			m_iLightning = Random.Range(0, 2);
			if(m_fLightningTime > 0.5f && !m_bSoundPlayed)
			{
				m_bSoundPlayed = true;
				if(SoundManager.Instance != null)
					SoundManager.Instance.SoundPlay("thunder");
			}
			if(m_fLightningTime >= (3f / 4.5f))
			{
				// Ending the burst turns the light off and clears the sound flag, so the next
				// burst plays thunder again.
				m_iLightning = 0;
				m_bSoundPlayed = false;
				m_fLightningTime = 0;
				m_fLightningDelay = Random.Range(3f, 6f);
			}
		}
	}

}
