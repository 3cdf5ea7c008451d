using System.Collections.Generic;

/// <summary>
/// The player's inventory as Items (built from PlayerInfo's items), and the equipped ones put into
/// the SkillManager as skills, with an equipped hat artifact worn by the hero.
/// </summary>
public static class ItemManager
{
	public static Dictionary<string, Item> m_Stances = new Dictionary<string, Item>();	// by item index
	public static Dictionary<int, Item> m_Mystiques = new Dictionary<int, Item>();		// by user item id
	public static Dictionary<int, Item> m_Artifacts = new Dictionary<int, Item>();		// by user item id

	public static void CreateInven()
	{
		m_Stances.Clear();
		m_Mystiques.Clear();
		m_Artifacts.Clear();
		foreach (PlayerInfo.ItemUserInfo info in PlayerInfo.Instance.m_Items)
		{
			Item item = new Item(info);
			if (item.m_ItemType == eItemType.Stance)
				m_Stances[info.itemIndex] = item;
			else if (item.m_ItemType == eItemType.Mystique)
				m_Mystiques[info.id] = item;
			else
				m_Artifacts[info.id] = item;
		}
		if (SkillManager.Instance != null && SkillManager.IsLoaded())
		{
			SkillManager.Instance.Clear();
			if (GameManager.Instance != null)
				GameManager.Instance.ClearHeroHat();
			InitEquipItems();
		}
	}

	/// <summary>Equips the skills of the equipped stance, mystiques and artifacts.</summary>
	public static void InitEquipItems()
	{
		PlayerInfo player = PlayerInfo.Instance;
		List<Item> items = new List<Item>();
		Item stance;
		if (player.m_EquipedStance != null && m_Stances.TryGetValue(player.m_EquipedStance, out stance))
			items.Add(stance);
		foreach (int id in player.m_EquipedMystiques)
			if (m_Mystiques.ContainsKey(id)) items.Add(m_Mystiques[id]);
		foreach (int id in player.m_EquipedArtifacts)
			if (m_Artifacts.ContainsKey(id)) items.Add(m_Artifacts[id]);

		foreach (Item item in items)
		{
			if (item.IsHat && GameManager.Instance != null)
				GameManager.Instance.SetHeroHat(item.m_Info.classType);
			foreach (Skill skill in item.m_AbilityList)
				SkillManager.Instance.EquipSkill(skill);
		}
		SkillManager.Instance.CheckhaveSkill();
	}

	public static Item GetItem(int id)
	{
		Item item;
		if (m_Mystiques.TryGetValue(id, out item) || m_Artifacts.TryGetValue(id, out item))
			return item;
		foreach (Item stance in m_Stances.Values)
			if (stance.m_UserInfo.id == id) return stance;
		return null;
	}

	/// <summary>True when a hat is equipped in another artifact slot than slot (0-based).</summary>
	public static bool CheckAleadyEquipedHat(int slot)
	{
		PlayerInfo player = PlayerInfo.Instance;
		for (int i = 0; i < player.m_EquipedArtifacts.Count; i++)
		{
			Item item;
			if (player.m_EquipedArtifactsSlot[i] != slot && m_Artifacts.TryGetValue(player.m_EquipedArtifacts[i], out item) && item.IsHat)
				return true;
		}
		return false;
	}
}
