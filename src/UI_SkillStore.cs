/*
 * Runs the store panel where the player equips Mystique or Artifact items into three slots and
 * pays to unlock more slots. SetInit chooses the category and clears the lobby's new-item flag for
 * it. It then fills the title, the owned/capacity count and the slot widgets. A slot unlock goes
 * from OpenSlot, which picks the price and currency from the slot limit table, to OpenSlotResult,
 * which asks for confirmation, checks the balance and calls the PlayerInfo purchase. On success it
 * refreshes the labels and slots. The change and enchant buttons store a control type and slot
 * index in public fields, then activate the inventory panel.
 */
using UnityEngine;

public class UI_SkillStore : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so each newly awakened store overwrites it and other panels reach the store
	/// through this static.
	/// </summary>
	public static UI_SkillStore Instance;

	public GameObject m_SlotInfo_Obj;
	public UISlot m_SlotInfo;

	public enum eSelectType
	{
		Mystique = 0,
		Artifact,
	}

	public enum eSkill { Slot1, Slot2, Slot3, Artifact }	// iSoltNum: equip slots 0-2, 3 = pick an item to enchant

	public enum eControlType
	{
		Sell = 0,
		Change,
	}
	
	public eSelectType m_SelectType;
	public eControlType m_ControlType;

    public UISprite m_TitleIcon;
    public UILabel m_PanelLable;
    public UILabel m_PlayerBookLable;
    public UILabel m_PlayerBookCountLable;
	public UISlotEquip[] m_Slots;
	public UILabel m_BookButtonLable;
    public GameObject m_BookButton;
    public GameObject m_ArtifactBuyButton;

	public GameObject m_UIBookList;
	public GameObject m_UIInventoryMystique;
	public GameObject m_UIInventoryArtifact;
	public GameObject m_UIItemBuy;
	public UI_ShopItem_Enchant m_UIItemEnchant;	
	
	public int iSoltNum;
	public GameObject m_UIStartPanel;

	public GameObject m_Tutorial_MystiqueBtn;
	
	#region Unity Calls
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	void Awake()
	{
		Instance = this;
	}
	
	/// <summary>
	/// Each time the panel is enabled, everything under the centre anchor is hidden and only the
	/// start panel is shown, whatever state the panel was left in.
	/// </summary>
	void OnEnable()
	{
		Util.SetAllVisible(gameObject.transform.FindChild("01_Anchor_Center"), false);
		m_UIStartPanel.SetActive(true);
	}
	
	void OnDisable()
	{
        // Closing the store refreshes the lobby character's item slots, so equip changes made here
        // appear there.
        UI_OPMainLobby_Character.Instance.SetItemSlot();
	}
	
	#endregion

	/// <summary>
	/// Set by OpenSlot before the confirmation popup opens. The popup callback reads it to open the
	/// gold shop for the right currency when the balance is short.
	/// </summary>
	GameInfo.PriceType currPriceType;

	public void SetInit(eSelectType etype)
	{
		m_SelectType = etype;

        if (m_SelectType == eSelectType.Mystique)
            UI_OPMainLobby_Character.Instance.m_bNewMystique = false;
        else
            UI_OPMainLobby_Character.Instance.m_bNewAritfact = false;

		SetStartLable();
		
		SetSkillSlot();
	}

	public void SetHaveCountLable()
	{
		int invenKeep = 0;
		System.Collections.Generic.Dictionary<int, Item> dicList = null;
		switch (m_SelectType)
		{
		case eSelectType.Artifact:
			dicList = ItemManager.m_Artifacts;
			invenKeep = PlayerInfo.Instance.m_ArtifactInvenMax;
			break;
		case eSelectType.Mystique:
			dicList = ItemManager.m_Mystiques;
			invenKeep = GameInfo.m_MystiqueList.Count;
			break;
		}

		// Shows owned over capacity. For example, 4 owned artifacts with an inventory max of 10
		// gives "4/10". For Mystique the capacity is the size of GameInfo.m_MystiqueList.
		m_PlayerBookCountLable.text = dicList.Count + "/" + invenKeep.ToString();
	}

	public void SetStartLable()
	{
        // Both buttons are hidden first and only the Artifact case shows them again, so switching
        // to Mystique leaves them hidden.
        m_ArtifactBuyButton.SetActive(false);
        m_BookButton.SetActive(false);
		
		switch (m_SelectType)
		{
		case eSelectType.Artifact:
            m_TitleIcon.spriteName = "01_Store_Title_Treasure";
            m_PanelLable.text = Locale.Get("EquipArtifact");
            m_PlayerBookLable.text = Locale.Get("Artifact");
			m_BookButtonLable.text = Locale.Get("ArtifactBookList");

            m_ArtifactBuyButton.SetActive(true);
            m_BookButton.SetActive(true);
			break;
		case eSelectType.Mystique:
            m_TitleIcon.spriteName = "01_Store_Title_Skill";
			m_PanelLable.text = Locale.Get("EquipMystique");
            m_PlayerBookLable.text = Locale.Get("Mystique");
			break;
		}

		SetHaveCountLable();
	}
	
	public void SetSkillSlot()
	{
		bool isSelectMystique = m_SelectType == eSelectType.Mystique;
		
		Item eItem = null;
		int count = isSelectMystique ? PlayerInfo.Instance.m_EquipedMystiques.Count : PlayerInfo.Instance.m_EquipedArtifacts.Count;
		System.Collections.Generic.List<int> listEquiped = isSelectMystique ? PlayerInfo.Instance.m_EquipedMystiques : PlayerInfo.Instance.m_EquipedArtifacts;
		System.Collections.Generic.List<int> listSetSlotNum = isSelectMystique ? PlayerInfo.Instance.m_EquipedMystiquesSlot : PlayerInfo.Instance.m_EquipedArtifactsSlot;
		System.Collections.Generic.Dictionary<int, Item> dicMystique = isSelectMystique ? ItemManager.m_Mystiques : ItemManager.m_Artifacts;
        // All three slots are first reset to empty with 1-based numbers, then the equipped ones
        // are filled. Without the reset, a slot whose item was unequipped would keep showing it.
        for (int i = 0; i < 3; i++)
        {
            eItem = null;
            m_Slots[i].Set(eItem, i + 1, isSelectMystique);
        }
        for (int i = 0; i < listEquiped.Count; i++)
        {
            eItem = null;
            eItem = dicMystique[listEquiped[i]];
            // The equipped-id list and slot-number list are parallel. For example, ids [501] with
            // slots [2] put item 501 into m_Slots[2], labelled 3. Each equipped id must be a key
            // of the owned dictionary, or the indexer throws.
            m_Slots[listSetSlotNum[i]].Set(eItem, listSetSlotNum[i] + 1, isSelectMystique);
        }
	}
	
	public void OpenBookObj()
	{
		m_UIBookList.SetActive(true);
	}
	
	public int GetOpenValue(int iKey)
	{
		int returnValue = 0;
		switch (m_SelectType)
		{
		case eSelectType.Mystique:
			returnValue = GameInfo.m_MystiqueSlotLimitTable[iKey].limitBuyValue;
			break;
		case eSelectType.Artifact:
			returnValue = GameInfo.m_ArtifactSlotLimitTable[iKey].limitBuyValue;
			break;
		}
		return returnValue;
	}
	
	public void BuyResultPopUp(string str)
	{
		UIManager.PopupDialog.OpenOneBtnPopup(str, null);
	}
	
	public void OpenSlotResult(int _PayValue, string _Mes, long _UserMoney)
	{
		// The message is the price followed by the localized caution text, for example 100 plus
		// the money caution.
		string str = _PayValue.ToString() + Locale.Get(_Mes);
		UIManager.PopupDialog.OpenTwoBtnPopup(str, (bool isOk) =>
		{
			if (isOk)
			{
				// Compares against the balance captured when OpenSlot ran, not the balance at the
				// time of the click.
				if (_UserMoney >= _PayValue)
				{
					PlayerInfo.OnResult result = delegate(HttpNetwork.Packet p, bool success)
					{
						if (success)
						{
							SetStartLable();
							SetSkillSlot();
							BuyResultPopUp(Locale.Get("SlotOpenOk"));
						}
						else
						{
							UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
						}
					};
					
					if (m_SelectType == eSelectType.Mystique)
					{
						PlayerInfo.Instance.BuyMysticqueSlot(result);
					}
					else
					{
						PlayerInfo.Instance.BuyArtifactSlot(result);
					}
				}
				else
				{
					// When the balance is too low, the gold shop opens for the currency chosen in
					// OpenSlot.
					UIManager.Instance.Open_GoldShop(currPriceType);
				}
			}
		});
	}
	
	//슬롯열기(스토어에서)
	public void OpenSlot1()
	{
		OpenSlot(2);
	}
	
	
	//슬롯열기
	public void OpenSlot2()
	{
		OpenSlot(3);
	}
	
	//슬롯열기
	public void OpenSlot(int OpenNum)
	{
		int openPrice = 0;
		string str = string.Empty;
		long userMoney = 0;
		
		// Row OpenNum of the category's slot limit table. The buttons use rows 2 and 3.
		GameInfo.StancePriceInfo stancePriceInfo = (m_SelectType == eSelectType.Mystique) ? GameInfo.m_MystiqueSlotLimitTable[OpenNum] : GameInfo.m_ArtifactSlotLimitTable[OpenNum];

		bool isSlotLocked = false;
		// StageClear stays locked until the cleared-stage count reaches the total number of
		// stages. Cash is always locked. Level is locked while the player's level is below
		// limitValue. Any other type leaves the slot unlocked.
		switch (stancePriceInfo.limitType)
		{
		case "StageClear":
			isSlotLocked = !(PlayerInfo.Instance.m_ClearedStages.Count >= Config.m_Stages.Length);
			break;
		case "Cash":
			isSlotLocked = true;
			break;
		case "Level":
			isSlotLocked = !(stancePriceInfo.limitValue <= PlayerInfo.Instance.m_Level);
			break;
		}
		
		// A locked slot charges limitBuyType/limitBuyValue, an unlocked one buyType/buyValue. For
		// example, a Level row with limitValue 20 and player level 15 is locked, so it charges
		// limitBuyValue.
		string buyType = isSlotLocked ? stancePriceInfo.limitBuyType : stancePriceInfo.buyType;
		openPrice = isSlotLocked ? stancePriceInfo.limitBuyValue : stancePriceInfo.buyValue;

		// Any buy type other than "Cash" is treated as in-game money, for the currency, caution
		// text and balance alike.
		if (buyType == "Cash")
		{
			currPriceType = GameInfo.PriceType.Cash;
		}
		else
		{
			currPriceType = GameInfo.PriceType.Money;
		}
		
		str = buyType == "Cash" ? "SlotOpenCashCaution" : "SlotOpenMoneyCaution";

		userMoney = buyType == "Cash" ? PlayerInfo.Instance.m_Cash : PlayerInfo.Instance.m_Money;
		
		int iMySlotNum = (m_SelectType == eSelectType.Mystique ) ? PlayerInfo.Instance.m_MystiqueSlot : PlayerInfo.Instance.m_ArtifactSlot;
		
		// Row 2 can always be offered. Row 3 is offered only once the player owns at least 2 slots
		// of this category; otherwise a condition popup is shown.
		if (OpenNum == 2)
		{
			OpenSlotResult(openPrice , str, userMoney);
		}
		else
		{
			if (iMySlotNum >= 2)
			{
				OpenSlotResult(openPrice , str, userMoney);
			}
			else
			{
				UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("SlotOpenCondition"), null);
			}
		}
	}
	
	public void OpenInventory_Change1()
	{
		OpenInventory_Change(eControlType.Change, 0);
	}
	public void OpenInventory_Change2()
	{
		OpenInventory_Change(eControlType.Change, 1);
	}
	public void OpenInventory_Change3()
	{
		OpenInventory_Change(eControlType.Change, 2);
	}
	
	/// <summary>
	/// The type and index are left in public fields before the category's inventory panel is
	/// activated.
	/// </summary>
	public void OpenInventory_Change(eControlType cType, int iNum = 0)
	{
		m_ControlType = cType;
		iSoltNum = iNum;
		
		if (m_SelectType == eSelectType.Mystique)
		{
			m_UIInventoryMystique.SetActive(true);
		} 
		else if(m_SelectType == eSelectType.Artifact)
		{
			m_UIInventoryArtifact.SetActive(true);
		}
	}
	
	public void SetUIInventoryActive(bool bSet)
	{
		// Only the artifact inventory is toggled, whatever the selected category.
		m_UIInventoryArtifact.SetActive(bSet);
	}
	
	public void OpenItemBuy()
	{
		m_UIItemBuy.SetActive(true);
	}
	
	public void CloseItemBuy()
	{
		m_UIItemBuy.SetActive(false);
	}
	
	public void OnClickEnchant()
	{
		OpenInventory_Change(eControlType.Change, 3);
	}
	
	public void OpenItemEnchant(Item item)
	{
		m_UIItemEnchant.gameObject.SetActive(true);
		m_UIItemEnchant.SetItem(item);
	}

	/// <summary>
	/// Joins each ability's enchantValue with ", ". For example, values 5, 10, 15 give "5, 10, 15".
	/// A null item or an empty ability list gives an empty string.
	/// </summary>
	public string GetEnchantValue(Item _item = null)
	{
		string strText = string.Empty;
		if (_item != null)
		{
			for (int iItem = 0; iItem < _item.m_AbilityList.Count; iItem++)
			{
				strText += _item.m_AbilityList[iItem].Info.enchantValue.ToString();
				// Count minus index equals 1 only for the last entry, so no separator trails it.
				if (_item.m_AbilityList.Count - iItem != 1)
				{
					strText += ", ";
				}
			}
		}

		return strText;
	}

	public void SetSlotMiniInfo(Item _item, bool bSet)
	{
		// A null item leaves the mini info panel untouched, even when bSet is false.
		if (_item != null)
		{
			m_SlotInfo_Obj.SetActive(bSet);
			m_SlotInfo.Set(_item);
		}
		
	}
}
