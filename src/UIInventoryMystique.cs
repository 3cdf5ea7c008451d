using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Store list of every mystique, one UISlotMystique row each (buy or equip).
/// </summary>
public class UIInventoryMystique : MonoBehaviour
{
	public static UIInventoryMystique Instance;

	public UISlotMystique m_SlotTemplate;
	public UIGrid m_Grid;

	List<UISlotMystique> m_Rows = new List<UISlotMystique>();

	void Awake()
	{
		Instance = this;
	}

	// Every open sets the rows again, which also hands the tutorial its button (UISlotMystique.SetItem).
	void OnEnable()
	{
		m_SlotTemplate.gameObject.SetActive(false);
		for (int i = 0; i < GameInfo.m_MystiqueList.Count; i++)
		{
			if (i == m_Rows.Count)
			{
				GameObject obj = NGUITools.AddChild(m_Grid.gameObject, m_SlotTemplate.gameObject);
				m_Rows.Add(obj.GetComponent<UISlotMystique>());
			}
			m_Rows[i].m_ParentUI = this;
			m_Rows[i].SetItem(GameInfo.m_MystiqueList[i]);
			m_Rows[i].gameObject.SetActive(true);
		}
		m_Grid.repositionNow = true;
	}

	public void RefreshUI()
	{
		foreach (UISlotMystique row in m_Rows)
		{
			row.RefreshItem();
		}
		UI_SkillStore.Instance.SetHaveCountLable();
	}
}
