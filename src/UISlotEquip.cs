/*
 * Equipment slot that adds a grade label, a stat label and a slot lock to the base slot. The Set
 * overload that takes a slot index records the index and whether it is a Mystique slot, then calls
 * the base Set. After that, CheckLock compares the index with the player's owned slot count and
 * shows either the open-inventory button or a buy button with its price.
 */
using UnityEngine;

public class UISlotEquip : UISlot
{
	public UILabel m_LabelGrade = null;
	public UILabel m_LabelStatValue = null;
	public GameObject m_BtnOpenInven = null;
	public GameObject m_BtnBuy = null;
	public UILabel m_LabelPrice = null;
	public UISprite m_SpritePrice = null;
	
	private bool m_bIsMystique = true;
	private int m_Index;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	protected override void Reset ()
	{
		base.Reset ();
		
		if (m_LabelGrade != null) m_LabelGrade.text = string.Empty;
		if (m_LabelStatValue != null) m_LabelStatValue.text = string.Empty;
	}

	protected override void Refresh ()
	{
		base.Refresh ();
		
		if (m_ItemInfo != null)
		{
			if (m_LabelGrade != null)
				m_LabelGrade.text = m_ItemInfo.grade;
			
			if (m_LabelStatValue != null)
			{
				string s = string.Empty;
				
				// Non-Mystique items show the localized Passive text. Mystique items show the
				// first ability's ValueTurn, or nothing when there is no Item.
				if(m_ItemInfo.itemType != "Mystique")
					s = Locale.Get("Passive");
				else
					s = m_Item != null ? m_Item.m_AbilityList[0].ValueTurn.ToString () : string.Empty;
				
				m_LabelStatValue.text = s;
			}
		}
	}
	
	public void Set(Item item, int iSlot, bool bMystique = false)
	{
		m_Index = iSlot;
		m_bIsMystique = bMystique;
		
		Set(item);
		CheckLock();
		
		m_InfoObj.SetActive(item != null);
	}
	
	protected virtual void CheckLock()
	{
		int mySlotSize = (m_bIsMystique ? PlayerInfo.Instance.m_MystiqueSlot : PlayerInfo.Instance.m_ArtifactSlot);
		// Indices above the owned count are locked. With 3 owned slots, index 3 is open and index
		// 4 is locked.
		bool isLocked = (m_Index > mySlotSize);
		
		if (m_BtnOpenInven != null) m_BtnOpenInven.SetActive(!isLocked);
		if (m_BtnBuy != null) m_BtnBuy.SetActive(isLocked);
		
		if (isLocked == true)
		{
			GameInfo.StancePriceInfo priceInfo = (m_bIsMystique ? GameInfo.m_MystiqueSlotLimitTable[m_Index] : GameInfo.m_ArtifactSlotLimitTable[m_Index]);
			
			switch (priceInfo.limitType)
			{
			case "Cash":
				SetLimitButton(priceInfo.limitBuyValue, true);
				SetLock(true, Locale.Get("LockSlotInfoCash", priceInfo.limitBuyValue));
				break;
			case "Level":
				// A Level limit the player has reached unlocks the slot and prices it at buyValue
				// in money. Otherwise the cash limitBuyValue is shown with the level requirement.
				// Cash limits always show the cash price and the lock.
				if(priceInfo.limitValue <= PlayerInfo.Instance.m_Level)
				{
					SetLimitButton(priceInfo.buyValue, false);
					SetLock(false);
				}
				else
				{
					SetLimitButton(priceInfo.limitBuyValue, true);
					SetLock(true, Locale.Get("LockSlotInfoLevel", priceInfo.limitValue));
				}
				break;
			}
		}
		else
		{
			SetLock(false);
		}
	}
	
	private void SetLimitButton (int iPrice, bool bLock)
	{
		if (m_SpritePrice != null)
		{
			// A locked price uses the cash icon, and an unlocked one uses the money icon.
			UIAtlasManager.Instance.SetIconName (m_SpritePrice, (bLock ? UIAtlasManager.eType.Cash : UIAtlasManager.eType.Money));
		}
		
		if (m_LabelPrice != null)
		{
			m_LabelPrice.text = iPrice.ToString();
		}
	}
}
