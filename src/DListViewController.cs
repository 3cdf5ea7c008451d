using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// List view: one row a model, cloned from the template row under the grid and reused on the next
/// call. Nothing is set up in Start or OnEnable, because the subclasses have their own.
/// </summary>
public class DListViewController : MonoBehaviour
{
	public UIUserInfoPanel m_ItemTemplate;	// row template; the screen's row button control sits beside it
	public UIGrid m_Grid;

	List<MVController> m_Rows = new List<MVController>();

	public void SetArrayModel(object[] models)
	{
		m_ItemTemplate.gameObject.SetActive(false);
		for (int i = 0; i < models.Length; i++)
		{
			if (i == m_Rows.Count)
			{
				GameObject obj = NGUITools.AddChild(m_Grid.gameObject, m_ItemTemplate.gameObject);
				m_Rows.Add(obj.GetComponent<MVController>());
			}
			// The model is set while the row is hidden: row controls read it in their OnEnable.
			m_Rows[i].gameObject.SetActive(false);
			m_Rows[i].SetModel(models[i]);
			m_Rows[i].gameObject.SetActive(true);
		}
		for (int i = models.Length; i < m_Rows.Count; i++)
		{
			m_Rows[i].gameObject.SetActive(false);
		}
		m_Grid.repositionNow = true;
	}

	public void ResetPosition()
	{
		UIManager.Instance.UIGridResetPosition(m_Grid);
	}
}
