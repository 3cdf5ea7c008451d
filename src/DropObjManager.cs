using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The props that fall into the street (a new set every few seconds). An enemy on its last life
/// standing by one can be finished against it (the hero's environment kill).
/// </summary>
public class DropObjManager : MonoBehaviour
{
	public static DropObjManager Instance;

	const float m_fSpread = 6.4f, m_fReach = 0.96f;

	List<float> m_DropObjs = new List<float>();		// x of each prop

	void Awake()
	{
		Instance = this;
	}

	public void SetObjectArraylist(bool bSmash)
	{
		m_DropObjs.Clear();
	}

	public void Add(int count, bool bSmash)
	{
		float x = GameManager.Instance.m_Hero.Position.x;
		for (int i = 0; i < count; i++)
			m_DropObjs.Add(x + Random.Range(-m_fSpread, m_fSpread));
	}

	public bool IsDropObjDeath(Transform enemy, bool bUse)
	{
		return m_DropObjs.Exists(x => Mathf.Abs(x - enemy.position.x) < m_fReach);
	}

	public void Clear_DropObj()
	{
		m_DropObjs.Clear();
	}

	/// <summary>Frozen enemies keep no props here, so there is nothing to let go.</summary>
	public void ClearFreezDeathList() { }
}
