/*
 * Shows one reward slot on the attendance board: it sets the icon and value label from a reward
 * type string and shows or hides the stamp for the slot's state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAttendReward : MonoBehaviour {

	public UISprite m_SpriteIcon;
	public UILabel m_LabelValue;
	public Animator m_StampAnimator;

	public enum eStempState{
		NotYet,
		Active,
		Done,
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Set(string type, int iValue, eStempState eState){
		string strResult;
		string strInfoCount;
		// A booster type ends in a digit that gives the booster number, e.g. a type ending in 2
		// picks booster 2. The value label shows the amount.
		if(type.Contains("Booster") == true){
			int iBoosterNum = int.Parse(type.Substring(type.Length-1,1));
			UIAtlasManager.Instance.SetBoosterIcon(m_SpriteIcon, iBoosterNum);
			strResult = GameInfo.m_SuvivalItemTable[iBoosterNum].name;
			strInfoCount = iValue+string.Empty;
		} else {
			// Any other type must match an eType name exactly for Enum.Parse. A non-empty result
			// from SetIconName means an Item, where iValue was the item id, so no count is shown.
			// Other kinds show iValue as the count.
			UIAtlasManager.eType _Type = (UIAtlasManager.eType)System.Enum.Parse(typeof(UIAtlasManager.eType), type);
			strResult = UIAtlasManager.Instance.SetIconName(m_SpriteIcon, _Type, iValue);
			if(string.IsNullOrEmpty(strResult) == true){
				strInfoCount = iValue+string.Empty;
			} else {
				strResult = Locale.Get(type);
				strInfoCount = string.Empty;
			}
		}
		m_LabelValue.text = strInfoCount;

		if(eState == eStempState.Done){
			m_StampAnimator.enabled = false;
		}

		// Active shows the stamp half a second later through ActiveStamp. Done shows it at once
		// with its animator off, and NotYet hides it.
		if(eState == eStempState.Active){
			StartCoroutine(ActiveStamp());
		} else{
			m_StampAnimator.gameObject.SetActive( eState != eStempState.NotYet);
		}
	}

	IEnumerator ActiveStamp(){
		yield return new WaitForSeconds(0.5f);

		m_StampAnimator.gameObject.SetActive(true);
	}

}
