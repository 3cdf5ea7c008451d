using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// In-game row of the equipped mystique and artifact icons: the player's own, or the friend's while
/// the friend plays.
/// </summary>
public class UIInGame_SlotManager : MonoBehaviour
{
	public static UIInGame_SlotManager Instance;

	public UISlot[] m_MystiqueSlots;
	public UISlot[] m_ArtifactSlots;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Shows the player's own equipped items (bInit at game start; the row holds no other state).
	/// </summary>
	public void SetUIInSlot(bool bInit = false)
	{
		Set(GetItems(PlayerInfo.Instance.m_EquipedMystiques, ItemManager.m_Mystiques), GetItems(PlayerInfo.Instance.m_EquipedArtifacts, ItemManager.m_Artifacts));
	}

	List<Item> GetItems(List<int> ids, Dictionary<int, Item> items)
	{
		return ids.ConvertAll((int id) => items[id]);
	}

	public void Set(List<Item> mystiques, List<Item> artifacts)
	{
		SetSlots(m_MystiqueSlots, mystiques);
		SetSlots(m_ArtifactSlots, artifacts);
	}

	void SetSlots(UISlot[] slots, List<Item> items)
	{
		for (int i = 0; i < slots.Length; i++)
		{
			Item item = i < items.Count ? items[i] : null;
			slots[i].Set(item);
		}
	}

	public void SetSlotActive(bool bActive)
	{
		gameObject.SetActive(bActive);
	}
}
