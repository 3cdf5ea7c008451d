using UnityEngine;

/// <summary>
/// Catalogue of every artifact, owned or not; a row opens m_Info_Panel, which carries the
/// UI_ShopItem_BookInfo.
/// </summary>
public class UI_ShopItem_BookList : MonoBehaviour
{
	public static UI_ShopItem_BookList Instance;

	public GameObject m_Info_Panel;
	public UI_ShopItem_SelectAritifact m_ItemTemplate;	// may carry a UISlot for the look
	public UIGrid m_Grid;

	void Awake()
	{
		Instance = this;
	}

	void OnEnable()
	{
		for (int i = 0; i < m_Grid.transform.childCount; ++i)
		{
			GameObject old = m_Grid.transform.GetChild(i).gameObject;
			if (old != m_ItemTemplate.gameObject) Destroy(old);
		}
		m_ItemTemplate.gameObject.SetActive(false);
		foreach (string index in GameInfo.m_ArtifactList)
		{
			GameObject obj = NGUITools.AddChild(m_Grid.gameObject, m_ItemTemplate.gameObject);
			UI_ShopItem_SelectAritifact row = obj.GetComponent<UI_ShopItem_SelectAritifact>();
			row.m_ItemInfo = GameInfo.m_ItemTable[index];
			row.m_UI_ShopItem_BookInfo = m_Info_Panel.GetComponent<UI_ShopItem_BookInfo>();
			// bEquipIcon picks the "owned" text.
			row.bEquipIcon = false;
			foreach (Item item in ItemManager.m_Artifacts.Values)
			{
				if (item.m_Info.index == index) row.bEquipIcon = true;
			}
			UISlot slot = obj.GetComponent<UISlot>();
			if (slot != null) slot.Set(row.m_ItemInfo);
			obj.SetActive(true);
		}
		m_Grid.repositionNow = true;
	}
}
