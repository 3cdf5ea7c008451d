using UnityEngine;

/// <summary>
/// A view that shows one model object; SetModel stores it and redraws.
/// </summary>
public abstract class MVController : MonoBehaviour
{
	protected object m_model;

	public void SetModel(object model)
	{
		m_model = model;
		RefreshUI();
	}

	protected abstract void RefreshUI();
}
