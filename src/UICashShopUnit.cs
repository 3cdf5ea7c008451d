/*
 * Shows one row in the cash shop. Set fills the icon, name, price and bonus badge from a shop
 * entry, and OnClick picks the way to buy by product type. Packages open the package popup, and
 * Cash products go to IABManager with productID. All other types ask for confirmation first, then
 * call PlayerInfo.BuyShopItem with itemID.
 */
using UnityEngine;

public class UICashShopUnit : MonoBehaviour {

	GameInfo.ShopInfo m_Info;

	public UISprite m_SpriteEvent;
	public UISprite m_SpriteIcon;
	public UILabel m_LabelName;
	public GameObject m_Event;
	public UILabel m_LabelEvent;
	public UILabel m_LabelPrice;
	public UISprite m_LabelPrice_Icon;
	
	public UICashPackagePopup m_PackagePopup;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Set(GameInfo.ShopInfo info){
		this.m_Info = info;

		bool bIsPackage = m_Info.productType == "Package";

		// Packages show the event-style sprite and other products the plain icon. Both sprites get
		// the same icon name, so whichever one is visible is correct.
		m_SpriteIcon.gameObject.SetActive( bIsPackage == false );
		m_SpriteEvent.gameObject.SetActive( bIsPackage == true);

		m_SpriteEvent.spriteName = m_Info.iconName;
		m_SpriteIcon.spriteName = m_Info.iconName;

		string strName = string.Empty;
		// Currency rows use fixed locale keys. Only packages use the entry's own name, and they
		// also skip the amount suffix added below.
		switch(m_Info.productType){
			case "Cash":
				strName = Locale.Get("금화");
				break;
			case "Money":
				strName = Locale.Get("은화");
				break;
			case "Stamina":
				strName = Locale.Get("국수");
				break;
			case "Package":
				strName = Locale.Get(m_Info.name);
				break;
		}
		m_LabelName.text = strName;
		if(m_Info.productType != "Package"){
			m_LabelName.text += " " + m_Info.amount;
		}
		SetButtonInfo(m_Info.productType, m_Info.priceKr);

		// The bonus badge appears only when morePercent is positive, though its label is filled
		// either way.
		m_Event.SetActive(m_Info.morePercent > 0);
		m_LabelEvent.text = Locale.Get("~ShopBonus", m_Info.morePercent);
	}

	public void SetButtonInfo(string Type, string price){
		// Cash rows show the localized buy text with no price icon; other rows show priceKr next
		// to the icon.
		m_LabelPrice.text = Type != "Cash" ? price : Locale.Get("~Buy");
		m_LabelPrice_Icon.enabled = Type != "Cash" ? true : false;
	}

	public void OnClick(){
		
		if(m_Info.productType == "Package"){
			OpenPackagePopup();
		}else if(m_Info.productType == "Cash"){
			IABManager.PurchaseProduct( m_Info.productID, null );
		}else{
			string message = Locale.Get("BuyConfirm");//구매하시겠어요?
			UIManager.PopupDialog.OpenTwoBtnPopup(
				strMessage: message,
				callback: delegate(bool isOk) {
					if(isOk){
						PlayerInfo.Instance.BuyShopItem(
							m_Info.itemID,
							delegate(HttpNetwork.Packet p, bool success) {
								if (p.ERROR == 0) {
									UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("BuyOk"), null);
								} else {
									UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
								}}
							);
					}
				}
			);
		}
	}

	void OpenPackagePopup(){
		m_PackagePopup.gameObject.SetActive(true);
		m_PackagePopup.Set(m_Info);
	}
}
