/*
 * Colors a three-part input guide. The center, left and right sprites reflect a Normal, Miss or
 * Hit state, and left or right presses tint their side only while in Normal. The most recent
 * instance to start is exposed through a static field.
 */
using UnityEngine;

public class UITempGuide : MonoBehaviour 
{
	public static UITempGuide Instance;

	public enum eGuideState
	{
		Normal = 0,
		Miss,
		Hit,
	}

	public UISprite m_Center;
	public UISprite m_Left;
	public UISprite m_Right;
	public GameObject	m_Miss;

	eGuideState m_State = eGuideState.Normal;
	Color m_NormalColor = new Color(0.38f, 0.38f, 0.38f);
	Color m_LeftOnColor = new Color(0.38f, 0.38f, 1.00f);
	Color m_RightOnColor = new Color(1.00f, 0.38f, 0.38f);

	// Use this for initialization
	void Start () 
	{
		Instance = this;	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SetVisible(bool bShow)
	{
		this.gameObject.SetActive(bShow);
	}

	public void SetGuideState( eGuideState eState)
	{
		switch( eState)
		{
			case eGuideState.Normal :
			{
				m_Center.color = Color.white;
				m_Left.color = m_NormalColor;
				m_Right.color = m_NormalColor;
				m_Miss.SetActive( false);
			}
			break;

			case eGuideState.Miss :
			{
				// Miss leaves the center color unchanged, and Hit likewise leaves the miss marker
				// as it was.
				m_Left.color = Color.black;
				m_Right.color = Color.black;
				m_Miss.SetActive( true);
			}
			break;
			
			case eGuideState.Hit :
			{
				m_Center.color = Color.red;
				m_Left.color = Color.black;
				m_Right.color = Color.black;
			}
			break;
		}

		m_State = eState;
	}

	public void SetLeftOn( bool bActive)
	{
		// Outside Normal, presses are ignored, so the Miss or Hit colors stay until SetGuideState
		// is called with Normal.
		if( m_State == eGuideState.Normal)
		{
			m_Left.color = bActive ? m_LeftOnColor : m_NormalColor;
		}
	}

	public void SetRightOn( bool bActive)
	{
		if( m_State == eGuideState.Normal)
		{
			m_Right.color = bActive ? m_RightOnColor : m_NormalColor;
		}
	}
}
