/*
 * Shows the detail popup for one item and runs its enchant, equip and sell actions. ShowItem or
 * Set stores the item and calls Refresh, which picks the visible buttons from ownership, the
 * enchant flag and the item type, then calls SetLeftInfo to fill the labels and sprites. Stance
 * items show the fist panel with HP and DEF values and next-level previews. Other items show the
 * skill panel with grade and ability text. Button handlers send PlayerInfo requests and, on
 * success, refresh other singleton UIs and close this popup; FistEnchant charges the price cached
 * by UpdateEnchantPrice.
 */
using UnityEngine;

public class UIItemInfo : MonoBehaviour {

	public enum eState
	{
		Equip,		
		Enchant,
	}
	
	public UILabel m_LabelName;
		
	public GameObject m_FistInfos;
	public UISprite m_SpriteFistIcon;
	public UISprite m_SpriteFistSimbol;

	public UILabel m_LabelHP;	
	public UILabel m_LabelNextHP;
	
	public UILabel m_LabelDef;
	public UILabel m_LabelNextDef;
	
	public GameObject m_FistUnionEffect;
	public UILabel m_LabelUnionEffect;
	
	public GameObject m_SkillInfos;
	public UISprite m_SpriteFrame;
	public UISprite m_SpriteGrade;
	public UISprite m_SpriteIcon;
	public UILabel m_LabelEnchant;
	public UILabel m_LabelGrade;
	
	public UILabel m_LabelActiveCount;
	
	public UILabel m_LabelEffectDesc;
	public UILabel m_LabelDesc;
	
	public UISprite m_LevelBar;
	public GameObject m_BtnLevel;
	public GameObject m_BtnLevelMax;
	public GameObject m_BtnLevelGroup;
	public UIGrid m_Grid;
	
	public GameObject m_BtnEnchantFist;
	public UILabel m_LabelEnchantPrice;
	
	public GameObject m_BtnEnchant;
	public GameObject m_BtnSell;
	public GameObject m_BtnEquip;
	public GameObject m_BtnNotHave;	
	public GameObject m_BtnComplete;
	
	/// <summary>
	/// The item being shown. Set assigns it, a successful stance upgrade replaces it, and every
	/// click handler reads it.
	/// </summary>
	Item m_Item;
	/// <summary>
	/// Cached by UpdateEnchantPrice; FistEnchant reads it for the money check and the confirm text.
	/// </summary>
	int m_EnchantPrice;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Activates the popup before filling it; a null item leaves the popup as it was.
	/// </summary>
	public void ShowItem(Item item, bool bEnchant = false)
	{
		if(item != null)
		{	
			gameObject.SetActive(true);			
			Set(item, bEnchant);
		}
	}
	
	/// <summary>
	/// Fills the popup without changing whether it is active; a null item is ignored, so the
	/// previous item stays shown.
	/// </summary>
	public void Set(Item item, bool bEnchant = false)
	{
		if(item != null)
		{
			m_Item = item;
			Refresh(bEnchant);			
		}
	}
	
	void Refresh(bool bEnchant)
	{
		// Ownership, bEnchant and full enchant set the buttons. Owned in enchant mode shows an
		// enchant button until the item is full, then the complete button. Owned outside enchant
		// mode shows sell and equip. Not owned shows only the not-have button.
		bool exist = PlayerInfo.Instance.IsHaveItem(m_Item);
		bool btnEquipInfo = exist && bEnchant && !m_Item.IsFullEnchant;
		bool btnEnchantInfo = exist && !bEnchant;
		bool btnLevelMaxInfo = bEnchant && exist && m_Item.IsFullEnchant;
		
		bool IsStance = (m_Item.m_ItemType == eItemType.Stance);
		
		m_FistInfos.SetActive(IsStance);
		m_FistUnionEffect.SetActive(IsStance);
		m_SkillInfos.SetActive(IsStance == false);
		
		// Stance items get the fist enchant button, which is paid with money here; other items get
		// the plain enchant button, which opens the store's enchant screen.
		m_BtnEnchantFist.SetActive(btnEquipInfo && IsStance);
		m_BtnEnchant.SetActive(btnEquipInfo && IsStance==false);
		m_BtnSell.SetActive(btnEnchantInfo);
		m_BtnEquip.SetActive(btnEnchantInfo);
		m_BtnNotHave.SetActive(!exist);
		m_BtnComplete.SetActive(btnLevelMaxInfo);		
		m_BtnLevelGroup.SetActive(m_Item.m_ItemType == eItemType.Artifact);
		
		// Re-lays out the grid after the toggles above change which buttons are active.
		m_Grid.Reposition();
		
		// The price is fetched only in enchant mode, only for stance items, and only when the
		// completed state is not shown.
		if(bEnchant && IsStance && !btnLevelMaxInfo)
			UpdateEnchantPrice();
		
		SetLeftInfo(IsStance);	
	}
	
	void SetLeftInfo(bool bIsStance)
	{
		m_LabelName.text = Locale.Get(m_Item.m_Info.name);		
		int level = m_Item.m_UserInfo.level;	
		// Maps the level to the bar fill: level 1 gives 0, level 4 gives 3/7 ≈ 0.43, and level 8
		// gives 1.
		if(m_LevelBar != null) m_LevelBar.fillAmount = (level-1)/7f;
		if(m_BtnLevel != null) m_BtnLevel.SetActive(!m_Item.IsFullEnchant);
		if(m_BtnLevelMax != null) m_BtnLevelMax.SetActive(m_Item.IsFullEnchant);
		
		if(bIsStance)		
		{
			m_SpriteFistIcon.spriteName = "Fist_" + m_Item.m_Info.classType;
			m_SpriteFistSimbol.spriteName = m_Item.m_Info.icon;
			
			// The skill values are cast to int, so any fraction is truncated.
			int hp = (int)m_Item.GetSkillValue("HP");
			int def = (int)m_Item.GetSkillValue("DEF");
			
			m_LabelHP.text = hp.ToString();
			m_LabelDef.text = def.ToString();
			
			// The next-level labels are hidden first. Each is shown again only if the item is not
			// full and its passive skill grows with enchant (enchantValue > 0).
			m_LabelNextHP.gameObject.SetActive(false);
			m_LabelNextDef.gameObject.SetActive(false);
			
			if(m_Item.IsFullEnchant == false)
			{
				Skill passiveSkill = m_Item.GetPassiveSkill("HP");
				if(passiveSkill != null && passiveSkill.Info.enchantValue>0)
				{
					m_LabelNextHP.gameObject.SetActive(true);
					// The value at level+1 previews what the next enchant gives.
					m_LabelNextHP.text = passiveSkill.GetValue(Skill.eEnchantType.Value1, m_Item.m_UserInfo.level+1).ToString();
				}
				
				passiveSkill = m_Item.GetPassiveSkill("DEF");
				if(passiveSkill != null && passiveSkill.Info.enchantValue>0)
				{
					m_LabelNextDef.gameObject.SetActive(true);
					m_LabelNextDef.text = passiveSkill.GetValue(Skill.eEnchantType.Value1, m_Item.m_UserInfo.level+1).ToString();
				}
			}
			
			// Without a union skill, the whole union effect panel is hidden, overriding the
			// activation done in Refresh.
			Skill activeSkill = m_Item.GetUnionSkill();			
			if(activeSkill != null)
			{
				m_LabelUnionEffect.text = activeSkill.GetDesc();
			}
			else
			{
				m_FistUnionEffect.SetActive(false);
			}
		}
		else
		{
			m_SpriteIcon.spriteName = m_Item.m_Info.icon;
			m_SpriteFrame.spriteName = "Frame_" + m_Item.m_Info.grade;
			m_SpriteGrade.spriteName = "Frame_" + m_Item.m_Info.grade + "BG";
			m_LabelGrade.text = m_Item.m_Info.grade;			
			// Mystique items show the turn value of their first ability, so they need at least one
			// ability; other items show the localized "Passive" text.
			m_LabelActiveCount.text = (m_Item.m_ItemType == eItemType.Mystique)? m_Item.m_AbilityList[0].ValueTurn.ToString() : Locale.Get("Passive");
			
			string abilityDesc = string.Empty;
			bool first = true;
			
			// The first flag keeps a newline from leading the text; two skills A and B give
			// "A\nB".
			foreach(Skill skill in m_Item.m_AbilityList)
			{
				if(first) first = false;
				else abilityDesc += "\n";
				abilityDesc += skill.GetDesc();
			}
			
			// The whole joined text goes through Locale.Get as one key.
			m_LabelEffectDesc.text = Locale.Get(abilityDesc);
		}
				
		m_LabelDesc.text = Locale.Get(m_Item.m_Info.desc);
	}
	
	void UpdateEnchantPrice()
	{
		m_EnchantPrice = m_Item.EnchantPrice;
		m_LabelEnchantPrice.text = m_EnchantPrice.ToString();
	}
	
	/// <summary>
	/// Stance items are enchanted in place; other items close this popup and open the store's
	/// enchant screen.
	/// </summary>
	public void OnClickEnchant()
	{
		if(m_Item.m_ItemType == eItemType.Stance)
		{
			FistEnchant();
		}
		else
		{			
			gameObject.SetActive(false);
			UI_SkillStore.Instance.OpenItemEnchant(m_Item);
		}
	}
	
	public void OnClickEquip()
	{
		// Only artifacts that are not equipped go on to the checks below; any other item gets the
		// UniqueNumDiff message.
		if(m_Item.m_ItemType == eItemType.Artifact && !PlayerInfo.Instance.IsEquipedItem(m_Item))
		{
			// 이미 모자를 장비하고 있	는지 체크하고 있으면 장비 실패
			if(m_Item.IsHat && ItemManager.CheckAleadyEquipedHat(UI_SkillStore.Instance.iSoltNum))
			{
				UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("~AleadyEquipedHat"));
			}
			else if(m_Item.IsHaveType)
			{
				UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("~CannotEquipHaveItem"));
			}
			else
			{				
				// The slot number is sent as iSoltNum+1. On success, the lobby item slot and the
				// store slots are refreshed, this popup and the artifact inventory close, and a
				// confirmation is shown.
				PlayerInfo.Instance.EquipArtifact(m_Item.m_UserInfo.id, UI_SkillStore.Instance.iSoltNum+1, (p, success)=>{
					if(success)
					{
						UI_OPMainLobby_Character.Instance.SetItemSlot();
						UI_SkillStore.Instance.SetSkillSlot();
						this.gameObject.SetActive(false);
						UIInventoryArtifact.Instance.gameObject.SetActive(false);						
						UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("EquipOK"));
					}
					else  UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
				});
			}
		}
		else
		{
			UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("UniqueNumDiff"));			
		}
	}
	
	public void OnClickSell()
	{
		// Only artifacts that are not equipped can be sold, and the sale waits for a confirm popup
		// that shows the sell price.
		if(m_Item.m_ItemType == eItemType.Artifact && !PlayerInfo.Instance.IsEquipedItem(m_Item))
		{						
			string info = Locale.Get("SellArtifactCaution", m_Item.m_Info.sellPrice);			
			UIManager.PopupDialog.OpenTwoBtnPopup(info, (isOk)=>{
				if(isOk)
				{
					PlayerInfo.Instance.SellArtifact(m_Item.m_UserInfo.id, (p, success)=>{						
						if(success) 
						{
							// After the sale, the owned count is updated and the inventory grid is
							// cleared and rebuilt.
							UI_SkillStore.Instance.SetHaveCountLable();
							UIInventoryArtifact.Instance.SetGridClear();
							UIInventoryArtifact.Instance.SetSkillInventoryList();
							this.gameObject.SetActive(false);						
							UIManager.Instance.OpenCompletePopUp(Locale.Get("SellOk"));
						}						
						else UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
					});
				}
			});
		}
		else
		{
			UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("SellEquipItemFail"));
		}
	}

	/// <summary>
	/// If the player has less money than the cached price, the money shop opens and this popup
	/// closes without asking. Otherwise the player must confirm before the stance upgrade is sent.
	/// </summary>
	public void FistEnchant()
	{
		if(PlayerInfo.Instance.m_Money < m_EnchantPrice)
		{
			UIManager.Instance.Open_GoldShop(GameInfo.PriceType.Money);
			this.gameObject.SetActive(false);
			return;
		}
		
		string info = Locale.Get("EnchantPriceMoney", m_EnchantPrice);
		
		UIManager.PopupDialog.OpenTwoBtnPopup(info, (isOk)=>{
			if(isOk)
			{
				PlayerInfo.Instance.UpgradeStance(m_Item.m_UserInfo.id, (p, success)=>{
						if(success) 
						{							
							// Reloads the item from ItemManager.m_Stances by its itemIndex.
							// ShowItem in enchant mode then redraws the upgraded values, the
							// buttons and the next price.
							m_Item = ItemManager.m_Stances[m_Item.m_UserInfo.itemIndex];
							ShowItem(m_Item, true);
							UI_FistStore.Instance.RefreshStanceInfo();
							
							string getString = Locale.Get("EnchantSuccess", Locale.Get(m_Item.m_Info.name));
							UIManager.PopupDialog.OpenOneBtnPopup(getString);	
							
							UI_OPMainLobby_Character.Instance.SetStanceEffect();
							// Reaching level 8 also sends the count info and runs the five master
							// achievement checks.
							if(m_Item.m_UserInfo.level == 8)
							{
								UI_OPMainLobby_Character.Instance.SendCheckCountInfo();
								AchieveManager.CheckAchievements(AchieveManager.eType.MantisMaster, false);
								AchieveManager.CheckAchievements(AchieveManager.eType.DrunkenMaster, false);
								AchieveManager.CheckAchievements(AchieveManager.eType.CraneMaster, false);
								AchieveManager.CheckAchievements(AchieveManager.eType.EagleMaster, false);
								AchieveManager.CheckAchievements(AchieveManager.eType.TigerMaster, false);
							}
						}
						else UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);	
					});
			}
		});
	}
}
