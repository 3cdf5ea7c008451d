/*
 * Drives one slot of the stance store. Given a slot index it loads the player's owned stance or a
 * preview item, then shows one of three states: for sale with a price and level lock, owned with a
 * Select button and enchant bar, or equipped. SetStance picks the item and UpdateUI chooses the
 * state. UpdateCurrentPrice stores the price and currency that BuyStance and CanBuy later read, so
 * a purchase relies on UpdateUI having run for a not-bought slot. Buying and equipping go through
 * server callbacks, and on success the parent store is refreshed.
 */
using UnityEngine;

public class UIStance : MonoBehaviour
{
	public UI_FistStore m_FistStoreUI;

	public GameObject lockGo;
	public UISprite m_SpriteCharacter;
	public UILabel m_LabelName;
	public UILabel lockLabel;
	public UILabel hpLabel;
	public UILabel defLabel;
	public UILabel dodgeLabel;
	public UISprite stanceSprite;
	public UISprite moneyIconSprite;
	public UILabel priceLabel;
	public GameObject buyButtonGo;
	public GameObject equipButtonGo;
	public GameObject equippedMarkGo;
	public GameObject fistEnchantBarGo;
	public GameObject fistEnchantPlusButtonGo;
	public GameObject fistEnchantMaxButtonGo;
	public GameObject SetTutorialBtn;
	public UISprite fistEnchantBarSprite;
	public UISprite selectBgSprite;
	public UILabel equipLabel;
	public UIButton equipButton;
	public UILabel m_SimpleDesc;

	/// <summary>
	/// mItem is the owned stance once bought and otherwise a preview item. mIndex is zero-based,
	/// while stance keys are one-based strings.
	/// </summary>
	Item mItem;
	int mIndex;

	/// <summary>
	/// Set only by UpdateCurrentPrice; BuyStance, CanBuy and UpdateUIBuyStance read them.
	/// </summary>
	GameInfo.PriceType currPriceType;
	int currPrice;

	void Start()
	{

	}

	public void OpenStanceInfo()
	{
		
		UIManager.PopupItemInfo.ShowItem(this.mItem, true);
	}

	public void SetStance(int idx)
	{
		mIndex = idx;
		// Stance keys are one-based strings, so slot 0 looks up "1".
		string itemIdx = string.Empty + (idx + 1);
		if (PlayerInfo.Instance.IsBoughtStance(itemIdx))
		{
			mItem = ItemManager.m_Stances[itemIdx];
		}
		else
		{
			// A not-bought stance has no owned entry, so a fresh item is built from the catalog
			// just to show its stats, icon and price.
			mItem = new Item(PlayerInfo.Instance.NewItem(itemIdx));
		}

		UpdateUI();

		// Only the first slot, and only while the tutorial state is below 2, hands its button to
		// the tutorial.
		if ( idx == 0 && PlayerInfo.Instance.m_TutorialState < 2)
		{
			TutorialUICustom.Instance.m_Tutorial_TempBtn = SetTutorialBtn;
		}

	}
	
	void UpdateUI()
	{
		int hp = 0;
		int def = 0;
		int misspower = 0;

		// Skill values are cast to int, so any fractions are dropped from the shown stats.
		hp += (int) mItem.GetSkillValue("HP");
		def += (int) mItem.GetSkillValue("DEF");
		misspower += (int) mItem.GetSkillValue("Dodge");

		m_LabelName.text = Locale.Get(mItem.m_Info.name);
		hpLabel.text = hp.ToString();
		defLabel.text = def.ToString();
		dodgeLabel.text = misspower.ToString();
		
		stanceSprite.spriteName = mItem.m_Info.icon;
		m_SpriteCharacter.spriteName = "Fist_" + mItem.m_Info.classType;

		m_SimpleDesc.text = Locale.Get(mItem.m_Info.miniDesc);
		// Not bought shows the price and lock, bought and equipped shows the selected look, and
		// bought but not equipped shows the Select button.
		if (!PlayerInfo.Instance.IsBoughtStance((mIndex + 1).ToString()))
		{
			UpdateCurrentPrice();
		}
		else if (PlayerInfo.Instance.IsEquipedItem(mItem))
		{
			UpdateUISelectedStance();
		}
		else
		{
			UpdateUIBoughtStance();
		}

	}

	void UpdateCurrentPrice()
	{
		GameInfo.StancePriceInfo priceInfo = GameInfo.m_StancePriceTable[mItem.m_Info.classType];

		// The normal price applies when there is no limit or the player's level reaches
		// limitValue. Below that level the limit price is used: with limitValue 10, a level 7
		// player gets limitBuyValue and limitBuyType. The type strings must name a PriceType
		// member, or Enum.Parse throws.
		if (priceInfo.limitType == "None" || PlayerInfo.Instance.m_Level >= priceInfo.limitValue)
		{
			currPrice = priceInfo.buyValue;
			currPriceType = (GameInfo.PriceType)System.Enum.Parse(typeof(GameInfo.PriceType), priceInfo.buyType);
		}
		else
		{
			currPrice = priceInfo.limitBuyValue;
			currPriceType = (GameInfo.PriceType)System.Enum.Parse(typeof(GameInfo.PriceType), priceInfo.limitBuyType);
		}

		UpdateUIBuyStance();
	}

	void SetEquipButtonTouchable(bool touchable)
	{
		equipButton.isEnabled = touchable;
	}

	public void BuyStance()
	{		
		// Every price type other than Money uses the cash wording.
		string typeText = currPriceType == GameInfo.PriceType.Money ? "FistBuyMoney" : "FistBuyCash";
		string msg = Locale.Get(typeText, Locale.Get(mItem.m_Info.name), currPrice);
		
		UIManager.PopupDialog.OpenTwoBtnPopup(msg, (bool isOk) =>
        {
            if (isOk)
            {
                // After confirmation the stored price is checked against the balance. If the
                // balance is short, the shop for that currency opens instead of sending the
                // purchase.
                if (CanBuy())
                {
                    PlayerInfo.Instance.BuyStance((mIndex + 1).ToString(), (HttpNetwork.Packet p, bool success) =>
                    {
                        if (success)
                        {
                            // The store refresh rebuilds the slots from the new ownership, so this
                            // slot moves from the buy state to the owned state.
                            m_FistStoreUI.RefreshStanceInfo();
                            string msgComplete = Locale.Get("FistBuySuccess", Locale.Get(mItem.m_Info.name));
                            UIManager.PopupDialog.OpenOneBtnPopup(msgComplete, null);
                            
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

	public void EquipStance()
	{

		// Uses the owned item's user id, so this only works on a bought stance.
		PlayerInfo.Instance.EquipStance(mItem.m_UserInfo.id, (HttpNetwork.Packet p, bool success) =>
        {
            if (success)
            {
                m_FistStoreUI.RefreshStanceInfo();
                string msg = Locale.Get("FistSelected", Locale.Get(mItem.m_Info.name));
                UIManager.PopupDialog.OpenOneBtnPopup(msg, null);

                // After the store refresh, the lobby character's stance effect is updated to match
                // the new equip.
                UI_OPMainLobby_Character.Instance.SetStanceEffect();
            }
            else
            {
				UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);				
            }
        });
	}

	void ConsumeMoney()
	{
		if (currPriceType == GameInfo.PriceType.Cash)
		{
			PlayerInfo.Instance.PayCash(currPrice);	
		}
		else if (currPriceType == GameInfo.PriceType.Money)
		{
			PlayerInfo.Instance.PayMoney(currPrice);
		}
	}

	bool CanBuy()
	{
		bool result = false;
		Debug.Log("currPriceType :" + currPriceType);
		Debug.Log("currPrice : " + currPrice);
		// Only Cash and Money are compared against a balance. Any other price type leaves result
		// false, which sends BuyStance to the shop.
		if (currPriceType == GameInfo.PriceType.Cash)
		{
			if (currPrice <= PlayerInfo.Instance.m_Cash)
			{
				result = true;
			}
			else
			{
				result = false;
			}
		}
		else if (currPriceType == GameInfo.PriceType.Money)
		{
			if(currPrice <= PlayerInfo.Instance.m_Money)
			{
				result = true;
			}
			else
			{
				result = false;
			}
		}

		return result;
	}

	public void ResetUI()
	{
		// Only owned stances are reset, to the not-equipped Select state; for-sale slots are left
		// unchanged.
		if (PlayerInfo.Instance.IsBoughtStance((mIndex + 1).ToString()))
		{
			UpdateUIBoughtStance();
		}
	}

	void UpdateUIBoughtStance()
	{
		buyButtonGo.SetActive(false);
		equipButtonGo.SetActive(true);
		equippedMarkGo.SetActive(false);

		equipLabel.text = Locale.Get("Select");	
		// UpdateUISelectedStance disables the button, so it is turned back on when a slot leaves
		// the equipped state.
		if (equipButton.isEnabled == false)
		{
			equipButton.isEnabled = true;
		}
		selectBgSprite.spriteName = "02_Store__Kungfu_Btn_Select_No";
		//Unlock
		if (lockGo.activeInHierarchy)
		{
			lockGo.SetActive(false);
		}
		// The plus button is shown by default here; ChangeEnchantBar swaps it for the max button
		// at the top level.
		fistEnchantPlusButtonGo.SetActive(true);
		fistEnchantMaxButtonGo.SetActive(false);
		ChangeEnchantBar();
	}
	
	void UpdateUIBuyStance()
	{
		buyButtonGo.SetActive(true);
		equipButtonGo.SetActive(false);
		fistEnchantBarGo.SetActive(false);
		fistEnchantPlusButtonGo.SetActive(false);
		fistEnchantMaxButtonGo.SetActive(false);

		// Money maps to icon type 0 and every other currency to 1.
		int moneyIdx = currPriceType == GameInfo.PriceType.Money ? 0 : 1;
		UIAtlasManager.Instance.SetIconName(moneyIconSprite, (UIAtlasManager.eType)moneyIdx, 0);
		priceLabel.text = currPrice.ToString();

		
		SetLock();
	}

	void SetLock()
	{
		GameInfo.StancePriceInfo priceInfo = GameInfo.m_StancePriceTable[mItem.m_Info.classType];
		
		// The lock compares only the level with limitValue; limitType is not checked here.
		if (PlayerInfo.Instance.m_Level >= priceInfo.limitValue)
		{
			lockGo.SetActive(false);
		}
		else
		{
			lockGo.SetActive(true);
			lockLabel.text = Locale.Get("~StanceLockInfoLevel",priceInfo.limitValue);
		}
	}

	public void Refresh()
	{
		UpdateUI();
		if (PlayerInfo.Instance.IsBoughtStance(string.Empty + (mIndex + 1)))
		{
			ChangeEnchantBar();
		}
	}

	void UpdateUISelectedStance()
	{
		buyButtonGo.SetActive(false);
		equipButtonGo.SetActive(true);
		equippedMarkGo.SetActive(true);
		equipButton.isEnabled = false;
		equipLabel.text = Locale.Get("Selected");	
		selectBgSprite.spriteName = "02_Store__Kungfu_Btn_Select";		
		ChangeEnchantBar();
	}
	
	void ChangeEnchantBar()
	{
		if (!fistEnchantBarGo.activeInHierarchy)
		{
			fistEnchantBarGo.SetActive(true);
		}
		string itemIdx = string.Empty + (mIndex + 1);
		// Looks the stance up among owned stances, so callers reach this only for bought slots.
		Item equipedStance = ItemManager.m_Stances[itemIdx];
		
		// Enchant levels 1 to 8 map to a fill of 0 to 1 in sevenths. For example, level 3 gives
		// 2/7, about 0.29.
		float fillAmount = (equipedStance.m_UserInfo.level - 1) / 7.0f;
		fistEnchantBarSprite.fillAmount = fillAmount;
		if (equipedStance.m_UserInfo.level == 8)
		{
			fistEnchantPlusButtonGo.SetActive(false);
			fistEnchantMaxButtonGo.SetActive(true);
		}
	}

	public void RefreshInfo()
	{
		// Rebuilds from the stored index, so a newly bought stance is reloaded from the owned list
		// instead of the preview item.
		SetStance(this.mIndex);
	}
}
