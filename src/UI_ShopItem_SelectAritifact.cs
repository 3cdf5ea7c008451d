using UnityEngine;

/// <summary>
/// Book or inventory entry; opens item details or, for a locked slot, the slot purchase.
/// </summary>
public class UI_ShopItem_SelectAritifact : MonoBehaviour {
	public GameInfo.ItemInfo m_ItemInfo;
	public UI_ShopItem_BookInfo m_UI_ShopItem_BookInfo;
	public Item	m_Item;
	
	public bool bEquipIcon = false;	// 강화창에서 호출했는지
	
	public bool LockItem = false;	// 잠긴 인벤토리 여부
	
	void Start ()
	{
	}
	
	void Update () 
	{
	}
	
	// 정보창 열기
	public void OpenInfoPanel()
	{
		
		if( m_ItemInfo != null )
		{
			m_UI_ShopItem_BookInfo.m_ItemInfo = m_ItemInfo;
			
			if( bEquipIcon)
			{
				m_UI_ShopItem_BookInfo.EquipString = Locale.Get( "보유중");
			}
			else
			{
				m_UI_ShopItem_BookInfo.EquipString = Locale.Get( "미보유");
			}
			UI_ShopItem_BookList.Instance.m_Info_Panel.SetActive( true);
		}
	}
	
	// 아이템 정보창 열기
	public void Open_Control_Panel()
	{
		if( m_Item != null )
		{
			// The second argument is true while the inventory was opened to pick an item to enchant.
			UIManager.PopupItemInfo.ShowItem( m_Item, UI_SkillStore.Instance.iSoltNum == (int) UI_SkillStore.eSkill.Artifact );
		}
		
		// Runs even when m_Item is set, so a locked entry can open both the item info and the slot
		// purchase.
		if( LockItem)
		{
			UIInventoryArtifact.Instance.BuySlot();
		}
	}
}
