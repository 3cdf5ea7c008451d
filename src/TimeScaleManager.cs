using UnityEngine;

/// <summary>
/// Owns Time.timeScale: slow motion (1/rate for keep real seconds after delay) and pause. Also the
/// camera's shake (through FollowPlayer) and its zoom size for fatalities and assaults.
/// </summary>
public class TimeScaleManager : MonoBehaviour
{
	public static TimeScaleManager Instance;

	const float m_fDefaultRate = 5f;
	const float m_fDefaultCameraSize = 3.6f;
	public float m_fFatalityDefault_CameraSize = 2.4f;

	float m_fRate = 1f, m_fKeep, m_fDelay;
	bool m_bPause;
	float m_fCameraSize = m_fDefaultCameraSize;
	float m_fShake;
	Vector2 m_vShakeAmp;
	FollowPlayer m_Follow;

	public bool IsGamePause { get { return m_bPause; } set { m_bPause = value; Apply(); } }
	/// <summary>The camera's current size (below 2.5 while zoomed in).</summary>
	public float IsCameraSizeChange { get { return m_fCameraSize; } }

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		float dt = Time.unscaledDeltaTime;
		if (m_fDelay > 0f)
			m_fDelay -= dt;
		else if (m_fKeep > 0f)
			m_fKeep -= dt;
		Apply();

		if (m_fShake > 0f)
		{
			m_fShake -= dt;
			if (m_Follow == null)
			{
				GameObject cam = GameObject.Find("Main Camera");
				m_Follow = cam != null ? cam.GetComponent<FollowPlayer>() : null;
			}
			if (m_Follow != null)
				m_Follow.m_vShake = m_fShake > 0f ? new Vector3(Random.Range(-1f, 1f) * m_vShakeAmp.x, Random.Range(-1f, 1f) * m_vShakeAmp.y, 0f) : Vector3.zero;
		}
	}

	void Apply()
	{
		Time.timeScale = m_bPause ? 0f : (m_fDelay <= 0f && m_fKeep > 0f ? 1f / m_fRate : 1f);
	}

	public void TimeSlow(float fKeep) { TimeSlow(m_fDefaultRate, fKeep, 0f); }

	public void TimeSlow(float fRate, float fKeep, float fDelay)
	{
		m_fRate = Mathf.Max(1f, fRate);
		m_fKeep = fKeep;
		m_fDelay = fDelay;
		Apply();
	}

	public void TimeSlowEnd()
	{
		m_fKeep = m_fDelay = 0f;
		Apply();
	}

	public void TimeSlowKeepTimeReset()
	{
		m_fKeep = 0f;
		Apply();
	}

	public void SetShake(float fTime, Vector2 vAmp)
	{
		m_fShake = fTime;
		m_vShakeAmp = vAmp;
	}

	public void SetCameraTilt(float fTilt) { SetShake(fTilt, new Vector2(0.1f, 0f)); }

	/// <summary>bSet zooms in (to fFrom times the normal size when given); false restores it.</summary>
	public void SetZoomEffect(bool bSet, float fFrom, float fTo)
	{
		m_fCameraSize = bSet && fFrom > 0f ? m_fDefaultCameraSize * fFrom : m_fDefaultCameraSize;
	}

	public void SetZoomForAssault(float fRate) { m_fCameraSize = m_fDefaultCameraSize * fRate; }
	public void SetZoomForFatality(float fSize) { m_fCameraSize = fSize; }
}
