/*
 * Sets up one world-map stage button from its 0-based index: number label, mode background, lock
 * state, clear mark, clear-level fill and a moving effect on the current stage. Clicking opens the
 * shop for that index. The effect is turned off whenever the button is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Stage_Button : MonoBehaviour
{
	public UISprite bgSprite;
	public UISprite specialStageSprite;
	public UILabel stageNumLabel;
	public UISprite lockSprite;
	public UISprite m_ClearLevel;
	public GameObject m_MoveEffect;
	public GameObject m_ClearMark;
	public GameObject m_PerfectMark;
	
	private int m_Index;


	#region unity calls
	
	void Start()
	{
		
	}
	
	void OnDisable()
	{
		m_MoveEffect.SetActive(false);
	}
	
	#endregion
	
	#region public methods
	
	public void Init(int index)
	{
		m_Index = index;
		if (stageNumLabel != null)
		{
			stageNumLabel.text = (index + 1).ToString();
		}
		
		GameMode.eMode eMode = Config.m_Stages[m_Index].GetGameMode();

		bgSprite.spriteName = UIWorldMap.Instance.SetSprite(eMode);
		UIButton btn = gameObject.GetComponent<UIButton>();
		btn.normalSprite = bgSprite.spriteName;
		
		// Index 0 is always enterable. Other stages ask CanEnter with the 1-based number.
		bool isEnterable = (m_Index == 0) || PlayerInfo.Instance.CanEnter(m_Index + 1);
		
		lockSprite.enabled = !isEnterable;
		
		GetComponent<UIButton>().isEnabled = isEnterable;
		
		
		
		List<int> listClaer = new System.Collections.Generic.List<int>();
		listClaer = PlayerInfo.Instance.GetClaerStageInfo(m_Index + 1);
		int iClaerFrame = 0;
		if (listClaer.Count > 0)
		{
			iClaerFrame = listClaer[0];
		}

		m_ClearMark.SetActive(listClaer.Count > 0);
		
		specialStageSprite.enabled = eMode != GameMode.eMode.MobRound;

		// A clear frame of 3, 2 or 1 fills the bar to 1, 0.7 or 0.3. Anything else, including no
		// record, leaves it empty.
		switch (iClaerFrame)
		{
		case 3:
			m_ClearLevel.fillAmount = 1f;
			break;
		case 2:
			m_ClearLevel.fillAmount = 0.7f;
			break;
		case 1:
			m_ClearLevel.fillAmount = 0.3f;
			break;
		default:
			m_ClearLevel.fillAmount = 0f;
			break;
			
		}

		// With no marked stage (0), the current index is the number of cleared stages, for example
		// 5 cleared gives index 5. A marked index is 1-based, so 3 gives index 2.
		int iCurrStageIndex = PlayerInfo.Instance.m_iMarkedStageIndex == 0 ? PlayerInfo.Instance.m_ClearedStages.Count : PlayerInfo.Instance.m_iMarkedStageIndex - 1;
		
		if (iCurrStageIndex == m_Index)
		{
			m_MoveEffect.SetActive(true);

			// On the current stage the clear mark is hidden even when a clear record exists.
			if (m_ClearMark.activeInHierarchy)
			{
				m_ClearMark.SetActive(false);
			}
		}
		else
		{
			m_MoveEffect.SetActive(false);
		}
	}
	
	public void SelectStage()
	{
		Util.DebugLog("Selected Stage : " + m_Index);
		UIManager.Instance.OpenShop(false, m_Index);
	}



	#endregion
}
