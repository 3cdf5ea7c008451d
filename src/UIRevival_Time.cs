using UnityEngine;

/// <summary>
/// Ten-second countdown for buying a revival; when it reaches zero it cancels the popup.
/// </summary>
public class UIRevival_Time : MonoBehaviour {

	public UI_Popup m_UI_Popup;
	public UILabel m_Time_Lable;

	bool m_bTimeCheck;
	float m_fMaxTime = 10;
	bool m_bOnce = true;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_bTimeCheck)
		{
			m_fMaxTime -= Time.deltaTime;

			if(m_fMaxTime > 0)
			{
				// The value is truncated, so 9.7 seconds left shows as 9.
				m_Time_Lable.text = ((int)m_fMaxTime).ToString();
			}
			else
			{
				// Cancel is called on every frame once the time runs out, until Stop clears
				// m_bTimeCheck.
				m_UI_Popup.OnClickCancel();
			}
		}
	}

	public void Stop()
	{
		m_bOnce = false;
		m_bTimeCheck = false;
	}

	public void Continue()
	{
		m_bOnce = true;
		m_fMaxTime = 10;
		m_bTimeCheck = true;
		m_Time_Lable.text = Locale.Get("~RevivalRemainTime",m_fMaxTime);//남은 시간 10초\n "10초내로 구입 하지 않을 시 강제 종료"
	}

	/// <summary>
	/// m_bOnce makes Init start the countdown only once; Stop blocks it until Continue or Clear
	/// sets the flag again.
	/// </summary>
	public void Init()
	{
		if(m_bOnce)
		{
			m_bOnce = false;
			m_bTimeCheck = true;
			m_fMaxTime = 10;
		}
	}

	public void Clear()
	{
		m_bOnce = true;
	}
}
