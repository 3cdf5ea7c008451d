/*
 * Store slot for one Mystique item chosen by item index. SetItem searches the player's owned
 * Mystiques for that index; when none matches, it builds a placeholder Item from a new user record
 * so the slot can still draw. Refresh adds equip state and the equip or buy button on top of the
 * equip-slot pass, then applies a purchase lock from the Mystique limit table. Equip and buy send
 * server requests whose callbacks refresh the store UI or show the server's error message. Buying
 * first asks for confirmation and checks the balance, and opens the shop when the balance is
 * short.
 */
using UnityEngine;

public class UISlotMystique : UISlotEquip
{
	public UIInventoryMystique m_ParentUI = null;
	public GameObject m_BtnEquip = null;
	public UILabel m_LableEquip = null;
	public UISprite m_SpriteEquip = null;

	string m_ItemIndex = string.Empty;
	/// <summary>
	/// GetMyItem sets this flag, and it must be current before Refresh runs because Refresh
	/// branches on it.
	/// </summary>
	bool m_bHave = false;
	bool m_bEquiped = false;
	
	GameInfo.StancePriceInfo m_BuyItemInfo;
	GameInfo.PriceType currPriceType;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	protected override void Refresh ()
	{
		base.Refresh ();

		if (m_ItemInfo != null)
		{
			if (m_BtnEquip != null) m_BtnEquip.SetActive (m_bHave);
			if (m_BtnBuy != null) m_BtnBuy.SetActive (!m_bHave);

			if (m_bHave)
			{
				// Equipped state depends on whether the owned item's id is in the player's
				// equipped Mystique list. Equipped items get a disabled equip button and the
				// selected sprite.
				m_bEquiped = PlayerInfo.Instance.m_EquipedMystiques.Contains(m_Item.m_UserInfo.id);
				if (m_EquipMark != null) m_EquipMark.SetActive (m_bEquiped);
				if (m_BtnEquip != null) m_BtnEquip.GetComponent<UIButton>().isEnabled = !m_bEquiped;
				if (m_LableEquip != null) m_LableEquip.text = (m_bEquiped ? Locale.Get("Equiped") : Locale.Get("Equip"));
				if (m_bEquiped && m_SpriteEquip != null)
				{
					m_SpriteEquip.spriteName = "02_Store__Kungfu_Btn_Select";
				}
				else if (m_SpriteEquip != null)
				{
					m_SpriteEquip.spriteName = "02_Store__Kungfu_Btn_Select_No";
				}
			}

			// This call resolves to this class's own CheckLock, which hides the equip-slot version
			// and checks item purchase limits instead of slot counts.
			CheckLock();
		}
	}

	public void RefreshItem ()
	{
		GetMyItem (m_ItemIndex);
	}

	private void GetMyItem (string itemIndex)
	{
		m_bHave = false;

		foreach (var item in ItemManager.m_Mystiques.Values)
		{
			if (item.m_Info.index == itemIndex)
			{
				m_bHave = true;
				// Set runs Refresh, which reads m_bHave, so the flag is raised before this call.
				Set (item);
				break;
			}
		}
	}
	
	public void SetItem (string itemIndex)
	{
		m_ItemIndex = itemIndex;
		GetMyItem (itemIndex);

		if (m_bHave == false)
		{
			// An unowned index gets a placeholder Item so that its info and price can still be
			// drawn; m_bHave stays false.
			m_Item = new Item(PlayerInfo.Instance.NewItem (m_ItemIndex));
		}
		
		// For an owned item this redraws a second time, because GetMyItem already called Set.
		Set (m_Item);

		// When the item index is "100" and the Mystique tutorial is not finished, the equip button
		// is registered with the tutorial.
		if(m_Item.m_Info.index == "100" && !PlayerInfo.Instance.m_Tutorial_Mystique)
		{
			TutorialUICustom.Instance.m_Tutorial_TempBtn = m_BtnEquip;
		}
	}
	
	private void CheckLock()
	{
		if (m_bHave == false)
		{
			m_BuyItemInfo = GameInfo.m_MystiqueLimitTable[m_ItemIndex];
			// For a Level limit that has been reached, the slot is unlocked and priced at buyValue
			// in money. Below that level, the lock shows the limit type and level, and the price
			// is limitBuyValue in cash.
			switch(m_BuyItemInfo.limitType)
			{
			case "Level": 
				if(m_BuyItemInfo.limitValue <= PlayerInfo.Instance.m_Level)
				{
					SetLock(false);
					UIAtlasManager.Instance.SetIconName (m_SpritePrice, UIAtlasManager.eType.Money);
					m_LabelPrice.text = m_BuyItemInfo.buyValue.ToString();
				}
				else
				{
					SetLock(true, m_BuyItemInfo.limitType + " " + m_BuyItemInfo.limitValue.ToString());
					UIAtlasManager.Instance.SetIconName(m_SpritePrice, UIAtlasManager.eType.Cash);
					m_LabelPrice.text = m_BuyItemInfo.limitBuyValue.ToString();
				}
				break;
			}
		}
		else
		{
			SetLock(false);
		}
	}
	
	public void OnClickEquip ()
	{	
		if (m_bEquiped == false)
		{
			// The equip request targets the slot after the store's current slot count, so an
			// iSoltNum of 2 sends slot 3.
			int slotLength = UI_SkillStore.Instance.iSoltNum;
			PlayerInfo.Instance.EquipMyticqe( m_Item.m_UserInfo.id, slotLength + 1, delegate(HttpNetwork.Packet p, bool success)
			{
				if (success)
				{
					if (m_ParentUI != null)
						m_ParentUI.gameObject.SetActive (false);

					UI_OPMainLobby_Character.Instance.SetItemSlot();
					UI_SkillStore.Instance.BuyResultPopUp( Locale.Get("EquipOK") );
					UI_SkillStore.Instance.SetSkillSlot();
				}
				else
				{
					UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
				}
			});
		}
		else
		{
			// An item that is already equipped only shows a message and sends no request.
			UI_SkillStore.Instance.BuyResultPopUp( Locale.Get("UniqueNumDiff") );
		}
	}

	public void OnClickBuy ()
	{
		string desc = Locale.Get("BuyConfirm");
		UIManager.PopupDialog.OpenTwoBtnPopup(desc,(bool isOk) =>
		{
			if (isOk)
			{				
				if(CheckPrice())
				{
					PlayerInfo.Instance.BuyMysticque(m_ItemIndex, delegate(HttpNetwork.Packet p, bool success)
					{
						if (success)
						{
							MissionManager.Instance.CheckOutGameMission(MissionManager.eMissionType2.Buy, GameInfo.m_ItemTable[m_ItemIndex]);
							//UI	갱신
							if(m_ParentUI != null)
								m_ParentUI.RefreshUI();
						}
						else
						{
							UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
						}
					});
				}
				else
				{
					UIManager.Instance.Open_GoldShop(currPriceType);
				}
			}
		});
	}
	
	private bool CheckPrice()
	{
		long price = 0;
		int myPrice = 0;
		
		// The currency follows the lock. A hidden lock compares money with buyValue, a shown lock
		// compares cash with limitBuyValue, and currPriceType records which one so that a
		// shortfall opens the matching shop.
		if(m_LockObj.activeInHierarchy == false)
		{
			price = PlayerInfo.Instance.m_Money;
			myPrice = m_BuyItemInfo.buyValue;
			currPriceType = GameInfo.PriceType.Money;
		}
		else
		{
			price = PlayerInfo.Instance.m_Cash;
			myPrice = m_BuyItemInfo.limitBuyValue;
			currPriceType = GameInfo.PriceType.Cash;
		}
		
		// An equal balance counts as enough, so 500 money against a price of 500 passes.
		return (price >= myPrice);
	}
}
