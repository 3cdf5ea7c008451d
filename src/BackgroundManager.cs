using UnityEngine;

/// <summary>
/// The street behind the fight: which of the 7 backgrounds shows, the fade to black, the x-ray look
/// of fatalities and the light-up circle of the Range skill.
/// </summary>
public class BackgroundManager : MonoBehaviour
{
	public static BackgroundManager Instance;

	public int m_iBackground;
	public float m_fFadeBlack;		// 0 clear .. 1 black
	public bool m_bXray;
	public float m_fLightUpRange;

	public bool IsShowLightUpEffect { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	public void SetBackground(int index) { m_iBackground = index; }

	/// <summary>Fades from fFrom to fTo over fTime seconds of game time.</summary>
	public void SetFadeBlack(float fFrom, float fTo, float fTime, bool bDark)
	{
		StopAllCoroutines();
		if (gameObject.activeInHierarchy)
			StartCoroutine(Fade(fFrom, fTo, fTime));
	}

	System.Collections.IEnumerator Fade(float fFrom, float fTo, float fTime)
	{
		for (float t = 0f; t < fTime; t += Time.deltaTime)
		{
			m_fFadeBlack = Mathf.Lerp(fFrom, fTo, t / fTime);
			yield return null;
		}
		m_fFadeBlack = fTo;
	}

	public void SetLightUpEffect(bool bSet, float fRange)
	{
		IsShowLightUpEffect = bSet;
		m_fLightUpRange = fRange;
	}

	public void SetXrayBackGround(bool bSet) { m_bXray = bSet; }

	public void Set_Background_Clear()
	{
		StopAllCoroutines();
		m_fFadeBlack = 0f;
		m_bXray = false;
		SetLightUpEffect(false, 0f);
	}

	/// <summary>Survival keeps the first street; stages walk through the seven.</summary>
	public void Set_mapchange(bool bSurvival)
	{
		SetBackground(bSurvival ? 0 : Config.Instance.wave % 7);
	}
}
