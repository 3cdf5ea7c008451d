/*
 * Shows the attendance stamp board. Show records today's attend count and the remaining days,
 * credits a booster reward locally when today's entry is one, and activates the object. Activation
 * triggers OnEnable, which fills the slots from the attendance table. Show must set the fields
 * before SetActive(true), because OnEnable reads them.
 */
using UnityEngine;

public class UIAttendCheck : MonoBehaviour {

	public UIAttendReward[] m_Slots;
	public UILabel m_LabelRemainDay;
	int m_iAttendCount;
	int m_iRemainedDay;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable(){
		// Slot i reads table entry i by position, while its state compares that entry's own index
		// with the attend count: lower is Done, equal is Active, higher is NotYet. The table needs
		// at least as many entries as there are slots.
		for(int i = 0; i < m_Slots.Length; i++){
			GameInfo.AttendRewardInfo info = GameInfo.m_AttendTable[i];
			UIAttendReward.eStempState eState = UIAttendReward.eStempState.NotYet;
			if(info.index < m_iAttendCount){
				eState = UIAttendReward.eStempState.Done;
			} else if(info.index == m_iAttendCount){
				eState = UIAttendReward.eStempState.Active;
			} else if(info.index > m_iAttendCount){
				eState = UIAttendReward.eStempState.NotYet;
			}
			m_Slots[i].Set(info.type, info.value, eState);
		}
		m_LabelRemainDay.text = Locale.Get("~xDay", new object[]{m_iRemainedDay});
	}

	public void Show(int iAttendCount, int iRemainedDay){
		// The player flag makes this run once per attendance event, and it is cleared before
		// anything else happens.
		if(PlayerInfo.Instance.m_Attend == true){
			PlayerInfo.Instance.m_Attend = false;
			m_iAttendCount = iAttendCount;
			m_iRemainedDay = iRemainedDay;
			// The server stamps the day; a booster day's booster is kept on the phone.
			GameInfo.AttendRewardInfo today = System.Array.Find(GameInfo.m_AttendTable, info => info.index == iAttendCount);
			if (today != null && today.type.Contains("Booster"))
				PlayerInfo.Instance.AddBoosterItem(int.Parse(today.type.Substring(today.type.Length - 1, 1)), today.value);
			gameObject.SetActive(true);
		}
	}
}
