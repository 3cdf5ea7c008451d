/*
 * Skill selection panel whose Start runs AddItem and then SetDotActive, empties the Arr_num list
 * and makes its own GameObject active.
 */
using UnityEngine;
using System.Collections;

public class UISkill : MonoBehaviour {
	
	public GameObject m_Item;
	public GameObject m_Item_Panel;

	public UISprite[] m_Select_Count_Dot;
	UISprite[] Arr_sprite;

	private int m_iSelectSkillNum;

	ArrayList Arr_num = new ArrayList();

	UISprite[] m_Tot;

	private UIGrid grid;

	public UILabel m_Skill_name;
	public UILabel m_Skill_desc;
	public UILabel m_Skill_active;

	void Start () 
	{
		AddItem();	
		SetDotActive();

		// Arr_num is cleared after both setup calls, so nothing they add to it survives Start.
		Arr_num.Clear();
		
		gameObject.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void AddItem()
	{
	}
	

	public void SelectSkill(GameObject obj)
	{
	}

	public void SetDotActive()
	{
	}

	public void SelectSkillNum()
	{
	}

	public void Skill_Info(GameObject obj)
	{
	}
}
