using UnityEngine;

/// <summary>
/// Detail panel of one item of the catalogue ("book"). Callers set m_ItemInfo and EquipString and
/// then show the panel, so it redraws whenever it is enabled.
/// </summary>
public class UI_ShopItem_BookInfo : MonoBehaviour
{
	public GameInfo.ItemInfo m_ItemInfo;
	public string EquipString = string.Empty;

	public UISlot m_Slot;	// icon, grade frames, name and abilities
	public UILabel m_LabelGrade;
	public UILabel m_LabelDesc;
	public UILabel m_LabelEquip;

	void OnEnable()
	{
		if (m_ItemInfo != null) Redraw();
	}

	public void OpenItemInfo(GameInfo.ItemInfo info)
	{
		m_ItemInfo = info;
		EquipString = string.Empty;
		gameObject.SetActive(true);
		Redraw();
	}

	void Redraw()
	{
		m_Slot.Set(m_ItemInfo);
		m_LabelGrade.text = m_ItemInfo.grade;
		m_LabelDesc.text = Locale.Get(m_ItemInfo.desc);
		m_LabelEquip.text = EquipString;
	}
}
