/*
 * Fills a compact info slot for one item, at its current level or as a preview of the next one.
 * Set stores the item, and Refresh writes the grade, level bar, enchant buttons, a stat line and a
 * comma-joined ability text. A null item goes to Clear, which blanks each widget. Every widget is
 * null-checked, so a prefab may leave any of them unassigned. The click handlers pass the stored
 * item to the item info popup or the skill store.
 */
using UnityEngine;

public class UIItemSubInfo : MonoBehaviour {

	Item m_Item;
	public UILabel m_Grade;
	public UISprite m_LevelBar;
	
	public UILabel m_LabelStat;
	public UILabel m_LabelStatValue;
	public UILabel m_LabelEffect;	
	
	public UILabel m_LabelTotalDesc;
	
	public GameObject m_BtnEnchant;
	public GameObject m_BtnEnchantMax;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Set(Item item, bool bNextInfo = false)
	{
		m_Item = item;
		Refresh(bNextInfo);		
	}
	
	void Refresh(bool bNextInfo)
	{
		if(m_Item != null)
		{
			if(m_Grade != null) m_Grade.text = m_Item.m_Info.grade;
			
			// The preview uses level+1 for both the bar and the values; level 3 with bNextInfo
			// fills (4-1)/7 ≈ 0.43.
			int level = bNextInfo? m_Item.m_UserInfo.level + 1 : m_Item.m_UserInfo.level;						
			if(m_LevelBar != null) m_LevelBar.fillAmount = (level-1)/7f;
			if(m_BtnEnchant != null) m_BtnEnchant.SetActive(!m_Item.IsFullEnchant);
			if(m_BtnEnchantMax != null) m_BtnEnchantMax.SetActive(m_Item.IsFullEnchant);
			
			string statLabel = Locale.Get((m_Item.m_ItemType==eItemType.Stance)? "~HP" :"ActiveCount");
			if(m_LabelStat != null) m_LabelStat.text = statLabel;
			
			Skill passiveSkill = m_Item.GetPassiveSkill("HP");
			// The stat starts as the HP passive value at that level, or empty if the item has no
			// HP passive.
			string statInfo = (passiveSkill == null)? string.Empty : passiveSkill.GetValue(Skill.eEnchantType.Value1, level).ToString();
			string abilityDesc = string.Empty;
			
			bool first = true;
			
			foreach(Skill skill in m_Item.m_AbilityList)
			{
				// Stance items leave their HP, DEF and Dodge abilities out of the list.
				if(m_Item.m_ItemType == eItemType.Stance && 
				   (skill.Info.target == "HP" || skill.Info.target == "DEF" || skill.Info.target == "Dodge")) continue;
				
				if(first)
				{
					first = false;
					// For non-stance items, the Turn value of the first listed ability replaces
					// the stat. The value label is written only when the first listed ability is
					// reached.
					if(m_Item.m_ItemType != eItemType.Stance) statInfo = skill.GetValue(Skill.eEnchantType.Turn, level).ToString();
					if(m_LabelStatValue != null) m_LabelStatValue.text = statInfo;
				}
				else abilityDesc += ", ";
				
				abilityDesc += skill.GetDesc(bNextInfo);
			}
			
			if(m_LabelEffect != null) m_LabelEffect.text = abilityDesc;
			
			if(m_LabelTotalDesc != null) 
				m_LabelTotalDesc.text = (statInfo != "0") ? statLabel + " : " + statInfo + ", " + abilityDesc : abilityDesc;
		}
		else Clear();
	}
	
	public void Clear()
	{
		if(m_Grade != null) m_Grade.text = string.Empty;
		if(m_LevelBar != null) m_LevelBar.fillAmount = 0;
		if(m_LabelStat != null) m_LabelStat.text = string.Empty;
		if(m_LabelStatValue != null) m_LabelStatValue.text = string.Empty;
		if(m_LabelEffect != null) m_LabelEffect.text = string.Empty;	
		if(m_LabelTotalDesc != null) m_LabelTotalDesc.text = string.Empty;
		if(m_BtnEnchant != null) m_BtnEnchant.SetActive(false);
		if(m_BtnEnchantMax != null) m_BtnEnchantMax.SetActive(false);
	}
	
	public void OnClickInfo()
	{
		UIManager.PopupItemInfo.ShowItem(m_Item, true);
	}
	
	public void OnClickEnchant()
	{
		UI_SkillStore.Instance.OpenItemEnchant(m_Item);
	}
	
	public void SetSlotMiniInfo()
	{
		UI_SkillStore.Instance.SetSlotMiniInfo(m_Item, true);
	}
}
