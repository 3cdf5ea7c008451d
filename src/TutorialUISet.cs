using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of TutorialUICustom: raises the tutorial's target above the dimmed overlay and adds or
/// removes the click hook (TutorialButtonClick) that advances the tutorial. Uses no Unity message,
/// because TutorialUICustom declares its own Start and Update.
/// </summary>
public class TutorialUISet : MonoBehaviour
{
	const int m_iRaiseDepth = 1000;	// above any overlay depth

	GameObject m_SetObj;
	TutorialButtonClick m_SetClick;
	Dictionary<UIWidget, int> m_OldDepths = new Dictionary<UIWidget, int>();

	/// <summary>
	/// Makes obj the current target; with bClick a click on it advances the tutorial.
	/// </summary>
	public void SetButton(GameObject obj, bool bClick)
	{
		ReSetObj();
		m_SetObj = obj;
		SetBtnDepth(obj);
		if (bClick) m_SetClick = obj.AddComponent<TutorialButtonClick>();
	}

	/// <summary>
	/// Undoes the last SetButton, its click hook included; does nothing without a target.
	/// </summary>
	public void ReSetObj()
	{
		if (m_SetObj == null) return;
		ReSetBtnDepth(m_SetObj);
		if (m_SetClick != null) Destroy(m_SetClick);
		m_SetObj = null;
		m_SetClick = null;
	}

	protected void RemoveAll(GameObject obj)
	{
		foreach (TutorialButtonClick click in obj.GetComponents<TutorialButtonClick>())
		{
			Destroy(click);
		}
	}

	protected void SetBtnDepth(GameObject obj)
	{
		foreach (UIWidget widget in obj.GetComponentsInChildren<UIWidget>(true))
		{
			if (m_OldDepths.ContainsKey(widget)) continue;
			m_OldDepths[widget] = widget.depth;
			widget.depth += m_iRaiseDepth;
		}
	}

	protected void ReSetBtnDepth(GameObject obj)
	{
		foreach (UIWidget widget in obj.GetComponentsInChildren<UIWidget>(true))
		{
			int depth;
			if (m_OldDepths.TryGetValue(widget, out depth))
			{
				widget.depth = depth;
				m_OldDepths.Remove(widget);
			}
		}
	}
}
