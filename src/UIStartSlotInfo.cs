/*
 * Fills a start slot from a type string and a value. The "Item" type shows the item's icon, grade
 * frame and name from the item table, keyed by value; any other type shows an icon with value as a
 * count.
 */
using UnityEngine;

public class UIStartSlotInfo : MonoBehaviour {

	public GameObject m_Item;
	public GameObject m_NoItem;
	
	public UISprite m_IconSprite;
	public UISprite m_FrameSprite;
	public UISprite m_FrameBGSprite;
	public UILabel m_LableName;


	public UISprite m_NoItemIcon;
	public UILabel m_NoItemCount;


	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}


	public void Set(string type, int value)
	{
		// Both views are hidden first so exactly one is shown after the branch.
		m_Item.SetActive(false);
		m_NoItem.SetActive(false);
		
		if(type == "Item")
		{
			m_Item.SetActive(true);
			string itemNumber = value.ToString();
			m_IconSprite.spriteName = GameInfo.m_ItemTable[itemNumber].icon;
			m_FrameSprite.spriteName = "Frame_" + GameInfo.m_ItemTable[itemNumber].grade;
			m_FrameBGSprite.spriteName = "Frame_" + GameInfo.m_ItemTable[itemNumber].grade + "BG";
			m_LableName.text = Locale.Get(GameInfo.m_ItemTable[itemNumber].name);
		}
		else
		{
			m_NoItem.SetActive(true);
			if (type.Contains("Booster"))
			{
				// Takes the single character after "Booster" as the booster number, so "Booster2"
				// gives 2. Only one digit is read.
				string boosterType = type.Substring(7,1);

				UIAtlasManager.Instance.SetBoosterIcon(m_NoItemIcon, System.Int32.Parse(boosterType));
				m_NoItemCount.text = value.ToString();
			}
			else
			{
				// "Gold" is renamed to "Money" before parsing. The type must name a
				// UIAtlasManager.eType member, or Enum.Parse throws.
				if (type == "Gold")
				{
					type = "Money";
				}
				UIAtlasManager.eType typeSprite = (UIAtlasManager.eType) System.Enum.Parse(typeof(UIAtlasManager.eType),type) ;

				UIAtlasManager.Instance.SetPackageIcon(m_NoItemIcon, typeSprite, 0);
				m_NoItemCount.text = value.ToString();
			}
		}
	}	

}
