/*
 * Shows the item won by a draw and offers a rebuy. OpenResult stores the item and activates the
 * panel, and activation runs SetResultItem through OnEnable. SetResultItem fills in the name,
 * icon, grade frame and both rebuy prices, and the BuyID chooses which draw widgets are visible.
 */
using UnityEngine;

public class UI_ShopItem_BuyResult : MonoBehaviour {

	
	public UI_ShopItem_BookInfo m_Info_Panel;
	public UI_ShopItem_Buy m_UI_ShopItem_Buy;

	public UILabel m_ItemName;
	public UISprite m_ItemIcon;
	public UISprite m_ItemIconFrame;
	public UISprite m_ItemIconBG;

    public UISprite m_ReBuyIcon;
    public UISprite m_ReBuyIcon_Default;
	public UILabel	m_ReBuyPrice;
    public UILabel m_ReBuyPrice_Default;
	public GameObject	m_Money_Draw;
	public GameObject	m_Coupon_Draw;
	
	GameInfo.ItemInfo m_Info;
	
	void Start ()
	{
	}
	
	void Update () 
	{
	}
	
	void OnEnable()
	{
		SetResultItem();
	}
	
	public void OpenResult( GameInfo.ItemInfo info, int iBuyId) 
	{
		// Set before SetActive so that OnEnable, which runs during activation, already sees the
		// new item.
		m_Info = info;
		gameObject.SetActive( true);

		m_Money_Draw.SetActive( iBuyId != 0);
		m_Coupon_Draw.SetActive( iBuyId == 0);
	}
	
	public void SetResultItem()
	{
		if( m_Info != null)
		{
			m_ItemName.text = Locale.Get( m_Info.name);
			m_ItemIcon.spriteName = m_Info.icon;
			// The sprite names are built from the grade; for grade "A" they are "Frame_A" and
			// "Frame_ABG".
			m_ItemIconFrame.spriteName = "Frame_" + m_Info.grade;
			m_ItemIconBG.spriteName = "Frame_" + m_Info.grade + "BG";
			
			int iIconType;
			// Every buy type other than Normal, coupons included, shows the cash prices.
			if( m_UI_ShopItem_Buy.m_BuyType == UI_ShopItem_Buy.eBuyType.Normal)
			{
				iIconType = (int) UIAtlasManager.eType.Money;
				// The same truncated price that GetBuyMoney charges, e.g. 999 * 0.8 shows 799.
				m_ReBuyPrice.text = ((int)( Config.Instance.normalArtifactBuyPrice * 0.8f)).ToString();
                m_ReBuyPrice_Default.text = Config.Instance.normalArtifactBuyPrice.ToString();
			}
			else
			{
				iIconType = (int) UIAtlasManager.eType.Cash;
				m_ReBuyPrice.text = ((int)( Config.Instance.rareArtifactBuyPrice * 0.8f)).ToString();
                m_ReBuyPrice_Default.text = Config.Instance.rareArtifactBuyPrice.ToString();
			}
            UIAtlasManager.Instance.SetIconName(m_ReBuyIcon, (UIAtlasManager.eType)iIconType, 0);
            UIAtlasManager.Instance.SetIconName(m_ReBuyIcon_Default, (UIAtlasManager.eType)iIconType, 0);
		}
	}
	
	public void OpenInfo()
	{
		m_Info_Panel.OpenItemInfo( m_Info);
	}
	
	public void RetryBuy()
	{
		gameObject.SetActive( false);	// the next result opens it again (OnEnable shows that item)
		m_UI_ShopItem_Buy.RetryBuyItem();
	}
}
