/*
 * One box in the reward draw. Init shows the closed face; Open swaps to the result face, sets the
 * icon and amount text from m_Item, and asks PlayerInfo to refresh data for that reward type.
 */
using UnityEngine;
using static CustomNetwork;

public class UIPanel_RewardBoxResult : MonoBehaviour {

	public UISprite m_ItemIcon;
	public UILabel m_ItemAmount;
	
	public GameInfo.GamblingInfo m_Item;

	public GameObject m_Result;
	public GameObject m_ResultEffect;
	public GameObject m_OpenBG;

	public bool bResult;

	void Start () {
	
	}

	void Update () {
	
	}

	void OnEnable () {

	}

	public void Init() {
		m_OpenBG.SetActive (true);
		m_Result.SetActive (false);
	}

	public void Open () {
		m_OpenBG.SetActive (false);
		m_Result.SetActive (true);
		m_ResultEffect.SetActive (true);

		int type = 0;
		string stt = string.Empty;

		// The effect was just activated and is now set to bResult, so only the chosen box keeps
		// it.
		m_ResultEffect.SetActive (bResult);

        type = UIAtlasManager.Instance.GetTypeNum(m_Item.type);
        stt = UIAtlasManager.Instance.SetIconName(m_ItemIcon, (UIAtlasManager.eType)type, m_Item.itemIndex);
		
		// For types from Item through temp2 the text returned by SetIconName stands alone; other
		// types get the count appended.
		if(type >= (int)UIAtlasManager.eType.Item && type <= (int)UIAtlasManager.eType.temp2){
			m_ItemAmount.text = stt;
		}else{
			m_ItemAmount.text = stt + m_Item.count.ToString ();
		}
        PlayerInfo.Instance.RefreshInfo((UIAtlasManager.eType)type);


		if(type >= (int)UIAtlasManager.eType.Item && type <= (int)UIAtlasManager.eType.temp2){
			m_ItemAmount.text = stt;
		}
	}
}
