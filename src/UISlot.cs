/*
 * Base item slot view. One of the Set overloads, or Clear, stores an Item, its per-player user
 * record and its static table info, then Refresh redraws every assigned widget from them. Refresh
 * draws only when table info exists and otherwise calls Reset to blank the widgets; both are
 * virtual, so subclasses run the base pass and then add their own widgets. GetDesc builds the
 * description from the Item itself or, when there is no Item, from the skills listed in the table
 * info. The click handlers open item info, the enchant screen or a slot purchase, depending on
 * which fields are set.
 */
using UnityEngine;

public class UISlot : MonoBehaviour
{
	/// <summary>
	/// Which of these three is non-null depends on the overload used: Set(Item) fills all three
	/// from the item, Set(ItemInfo) fills only m_ItemInfo, and Set(ItemUserInfo) fills the user
	/// record and table info but leaves no Item.
	/// </summary>
	protected Item m_Item;
	protected PlayerInfo.ItemUserInfo m_ItemUserInfo;
	protected GameInfo.ItemInfo m_ItemInfo;

	public GameObject m_InfoObj;
	public UISprite m_SpriteIcon;
	public UISprite m_SpriteFrame;
	public UISprite m_SpriteFrameBG;
	public UILabel m_LabelEnchant;
	public UILabel m_LableName;
	
	public GameObject m_EquipMark;
	
	public GameObject m_LockObj;
	public UILabel m_LableLockLevel;
	
	public UISprite m_LevelBar;
	public UIButton m_BtnLevelBar;
	public GameObject m_LevelBarMax;
	public UILabel m_LabelDesc;
	public UILabel m_LabelTurnDesc;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public virtual void Set(Item item = null)
	{
		m_Item = item;
		m_ItemUserInfo = (item != null ? item.m_UserInfo : null);
		m_ItemInfo = (item != null ? item.m_Info : null);

		Refresh();
	}
	
	public void Set(GameInfo.ItemInfo Info)
	{
		m_Item = null;
		m_ItemUserInfo = null;
		m_ItemInfo = Info;
		
		Refresh();
	}

	public void Set(PlayerInfo.ItemUserInfo itemUserInfo)
	{
		m_Item = null;
		m_ItemUserInfo = itemUserInfo;
		// Table info is looked up by the user record's itemIndex. A slot set this way has no Item,
		// so the info and enchant clicks do nothing for it.
		m_ItemInfo = GameInfo.m_ItemTable[itemUserInfo.itemIndex];
		
		Refresh();
	}
	
	public void Clear ()
	{
		m_Item = null;
		m_ItemUserInfo = null;
		m_ItemInfo = null;
		
		Refresh();
	}
	
	protected virtual void Reset()
	{
		if (m_SpriteIcon != null) m_SpriteIcon.spriteName = string.Empty;
		if (m_SpriteFrame != null) m_SpriteFrame.spriteName = string.Empty;
		if (m_SpriteFrameBG != null) m_SpriteFrameBG.spriteName = string.Empty;
		if (m_LabelEnchant != null) m_LabelEnchant.text = string.Empty;
		if (m_LableName != null) m_LableName.text = string.Empty;
		if (m_EquipMark != null) m_EquipMark.SetActive(false);
		if (m_LockObj != null) m_LockObj.SetActive(false);
		if (m_LevelBar != null) m_LevelBar.fillAmount = 0;
		if (m_LabelDesc != null) m_LabelDesc.text = string.Empty;
		if (m_LabelTurnDesc != null) m_LabelTurnDesc.text = string.Empty;
		if (m_BtnLevelBar != null) m_BtnLevelBar.gameObject.SetActive(false);
	}
	
	protected virtual void Refresh()
	{
		if (m_ItemInfo != null)
		{
			if (m_SpriteIcon != null) m_SpriteIcon.spriteName = m_ItemInfo.icon;
			if (m_SpriteFrame != null) m_SpriteFrame.spriteName = "Frame_" + m_ItemInfo.grade;
			if (m_SpriteFrameBG != null) m_SpriteFrameBG.spriteName = "Frame_" + m_ItemInfo.grade + "BG";
			if (m_LableName != null) m_LableName.text = Locale.Get(m_ItemInfo.name);
			// The equip mark appears only when there is an actual Item whose user record id is in
			// the player's equipped artifact list.
			if (m_EquipMark != null) m_EquipMark.SetActive(m_Item != null && PlayerInfo.Instance.m_EquipedArtifacts.Contains(m_ItemUserInfo.id));
			// Level 1 fills 0 and each level adds 1/7. For example, level 4 gives (4-1)/7 ≈ 0.43
			// and level 8 fills the bar.
			if (m_LevelBar != null) m_LevelBar.fillAmount = (m_ItemUserInfo != null ? (m_ItemUserInfo.level - 1f)/7f : 0);
			if (m_LabelDesc != null) m_LabelDesc.text = GetDesc();
			if (m_LabelTurnDesc != null) m_LabelTurnDesc.text = GetDesc( true );
			
			if (m_LabelEnchant != null)
			{
				string s = string.Empty;
				// Level 1 shows no enchant text and higher levels show +(level-1), so level 3
				// gives +2. A record reporting full enchant shows a colored Max tag instead.
				if (m_ItemUserInfo != null && m_ItemUserInfo.level > 1)
				{
					if (m_ItemUserInfo.IsFullEnchant)
						s = "[FFD34A]Max[-]";
					else
						s = "+" + (m_ItemUserInfo.level - 1).ToString();
				}
				
				m_LabelEnchant.text = s;
			}
			
			if (m_BtnLevelBar != null)
			{
				if (m_ItemUserInfo != null)
				{
					m_BtnLevelBar.gameObject.SetActive(true);
					// At full enchant the button stays visible but is disabled, and the max marker
					// is shown.
					m_BtnLevelBar.enabled = !m_ItemUserInfo.IsFullEnchant;
					m_LevelBarMax.SetActive(m_ItemUserInfo.IsFullEnchant);
				}
				else
					m_BtnLevelBar.gameObject.SetActive(false);
			}
		}
		else
		{
			Reset();
		}
	}
	
	private string GetDesc (bool bAddTurn = false, bool bNext = false)
	{
		string desc = string.Empty;
		string temp = string.Empty;
		int iTurn = 0;

		// With no Item, the table's ability string is split by Util.SplitForParsing and each entry
		// is used as a skill key. Descriptions are joined with newlines, with none before the
		// first.
		if (m_Item == null)
		{
			string abilities = m_ItemInfo.abiliity;
			string [] skills = Util.SplitForParsing (abilities);
			
			bool needRC = true;
			foreach (var skill in skills)
			{
				if (needRC)
					needRC = false;
				else
					temp += "\n";
				
				var skillInfo = GameInfo.m_SkillTable[skill];
				
				// Turn and None use the plain localized text. Value1, Value2 and Time pass that
				// skill field as the format argument, and any other type passes 0.
				if (skillInfo.enchantType != "Turn" && skillInfo.enchantType != "None")
				{
					float val = 0;
					if (skillInfo.enchantType == "Value1") val = skillInfo.value1;
					else if (skillInfo.enchantType == "Value2") val = skillInfo.value2;
					else if (skillInfo.enchantType == "Time") val = skillInfo.time;
					
					temp += Locale.Get(skillInfo.desc, val);
				}
				else
				{
					temp += Locale.Get(skillInfo.desc);
				}
				
				// With bAddTurn the largest activeCount among the skills is kept, so counts 2 and
				// 5 give 5.
				if (bAddTurn)
				{
					if (skillInfo.activeCount > iTurn)
						iTurn = skillInfo.activeCount;
				}
			}
		}
		else
		{
			if (bAddTurn) iTurn = m_Item.GetTurn(false);
			temp = m_Item.GetDesc(false);
		}

		// A positive turn count is put before the description as the localized ActiveCount text, "
		// : ", the number and a comma. Zero adds no prefix.
		if (iTurn > 0)
			desc = Locale.Get("ActiveCount") + " : " + iTurn + ", ";
		
		return desc + temp;
	}

	public void SetLock(bool bLock, string LockDesc = "")
	{
		if (m_LockObj != null)
			m_LockObj.SetActive(bLock);

		// The lock label is written only when locking, so unlocking leaves its old text behind the
		// hidden lock object.
		if (m_LableLockLevel != null && bLock)
			m_LableLockLevel.text = LockDesc;
	}

	public void OnClickOpenInfo()
	{
		if (m_Item != null)
		{
			UIManager.PopupItemInfo.ShowItem (m_Item, true);
		}
	}
	
	public void OnClickEnchant()
	{
		if (m_Item != null) {
			if (PlayerInfo.Instance.IsHaveItem(m_Item))
				UI_SkillStore.Instance.OpenItemEnchant( m_Item );
		}
	}

	public void OnClickArtifactInvenSlot ()
	{
		if (m_Item != null)
		{
			UIManager.PopupItemInfo.ShowItem (m_Item, false);
		}

		// A tap on a slot whose lock object is showing starts a slot purchase, whether or not an
		// item is shown.
		if (m_LockObj.activeSelf == true)
		{
			UIInventoryArtifact.Instance.BuySlot();
		}
	}
}
