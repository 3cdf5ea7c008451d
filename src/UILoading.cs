/*
 * Shows one random grade A artifact with a nonzero gatcha rate in a slot each time the loading
 * screen is enabled. Awake starts GetData, which waits for GameInfo to load, builds the candidate
 * list once and sets m_bDataReady. Until then, OnEnable hides the slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UILoading : MonoBehaviour {
	
	public GameObject m_InfoObj;
	public GameObject m_OnlyLoadingObj;
	
	public UISlot m_Slot;
	
	bool m_bDataReady = false;
	List<GameInfo.ItemInfo> m_List = new List<GameInfo.ItemInfo>();
	
	void Awake()
	{
		StartCoroutine(GetData());
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	IEnumerator GetData()
	{
		while(GameInfo.IsLoaded == false) yield return new WaitForFixedUpdate();
		
		foreach(string index in GameInfo.m_ArtifactList)
		{
			if(GameInfo.m_ItemTable[index].grade == "A" && GameInfo.m_ItemTable[index].gatchaRate != 0)
			{
				m_List.Add(GameInfo.m_ItemTable[index]);
			}		
		}
		
		m_bDataReady = true;
	}
	
	void OnEnable()
	{	
		if(m_bDataReady)
		{
			m_Slot.gameObject.SetActive(true);
			// The int overload of Random.Range excludes its max, so the index stays below Count.
			m_Slot.Set(m_List[Random.Range(0, m_List.Count)]);		
		}
		else 
		{
			m_Slot.gameObject.SetActive(false);
		}
	}
}
