using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Survival boosters: a survival run uses one of each booster the player owns (PlayerInfo's
/// m_BoosterItems; values from GameInfo.m_SuvivalItemTable). The life booster revives the hero once.
/// </summary>
public class StoreItemManager : MonoBehaviour
{
	// Booster numbers of the booster table.
	public enum eItemType { None, Revival, Fever, Score, Exp, Weapon, Money }

	public static StoreItemManager Instance;

	public List<int> m_UseingItem = new List<int>();
	public bool m_bHpUpItemUse;
	public float m_fHpUpValue;
	float m_fRevival;

	void Awake()
	{
		Instance = this;
	}

	public void CheckStartItem()
	{
		m_UseingItem.Clear();
		if (GameMode.IsSuvival)
		{
			foreach (KeyValuePair<int, int> booster in new List<KeyValuePair<int, int>>(PlayerInfo.Instance.m_BoosterItems))
			{
				if (booster.Key > 0 && booster.Value > 0)
				{
					m_UseingItem.Add(booster.Key);
					PlayerInfo.Instance.AddBoosterItem(booster.Key, -1);
				}
			}
		}
		m_fRevival = m_UseingItem.Contains((int)eItemType.Revival) ? GameInfo.m_SuvivalItemTable[(int)eItemType.Revival].value : 0f;
	}

	/// <summary>The booster's value in this run, 0 when unused. Revival is the life rate, once.</summary>
	public float GetItemValue(eItemType type)
	{
		if (type == eItemType.Revival)
			return m_fRevival;
		return m_UseingItem.Contains((int)type) ? GameInfo.m_SuvivalItemTable[(int)type].value : 0f;
	}

	public void SetRevivalValue(float fValue)
	{
		m_fRevival = fValue;
	}
}
