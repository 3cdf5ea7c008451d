using UnityEngine;

/// <summary>
/// Owned artifacts: one row each, then empty rows up to the inventory size and one locked row that
/// buys more room. A row opens the item info (equip and sell, or the enchant pick).
/// </summary>
public class UIInventoryArtifact : MonoBehaviour
{
	public static UIInventoryArtifact Instance;

	public UI_ShopItem_SelectAritifact m_ItemTemplate;	// may carry a UISlot for the look
	public UIGrid m_Grid;

	GameObject m_FirstRow;

	void Awake()
	{
		Instance = this;
	}

	void OnEnable()
	{
		Refresh();
	}

	public void Refresh()
	{
		SetGridClear();
		SetSkillInventoryList();
	}

	public void SetGridClear()
	{
		for (int i = 0; i < m_Grid.transform.childCount; ++i)
		{
			GameObject row = m_Grid.transform.GetChild(i).gameObject;
			if (row != m_ItemTemplate.gameObject) Destroy(row);
		}
		m_FirstRow = null;
	}

	public void SetSkillInventoryList()
	{
		m_ItemTemplate.gameObject.SetActive(false);
		int count = 0;
		foreach (Item item in ItemManager.m_Artifacts.Values)
		{
			AddRow(item, false);
			count++;
		}
		for (; count < PlayerInfo.Instance.m_ArtifactInvenMax; count++) AddRow(null, false);
		AddRow(null, true);
		m_Grid.repositionNow = true;
	}

	void AddRow(Item item, bool bLock)
	{
		GameObject obj = NGUITools.AddChild(m_Grid.gameObject, m_ItemTemplate.gameObject);
		UI_ShopItem_SelectAritifact row = obj.GetComponent<UI_ShopItem_SelectAritifact>();
		row.m_Item = item;
		row.LockItem = bLock;
		UISlot slot = obj.GetComponent<UISlot>();
		if (slot != null)
		{
			slot.Set(item);
			slot.SetLock(bLock);
		}
		obj.SetActive(true);
		if (m_FirstRow == null) m_FirstRow = obj;
	}

	/// <summary>
	/// Confirms, then asks the server for one more inventory place.
	/// </summary>
	public void BuySlot()
	{
		UIManager.PopupDialog.OpenTwoBtnPopup(Locale.Get("BuyConfirm"), (bool isOk) =>
		{
			if (!isOk) return;
			PlayerInfo.Instance.BuyArtifactInven((HttpNetwork.Packet p, bool success) =>
			{
				if (success)
				{
					Refresh();
					UI_SkillStore.Instance.SetHaveCountLable();
				}
				else UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
			});
		});
	}

	/// <summary>
	/// The row the artifact tutorial points at: the first one.
	/// </summary>
	public GameObject GetTut_Obj()
	{
		return m_FirstRow;
	}
}
