/*
 * Runs the package purchase popup: Set stores a shop entry and Refrash lays out its bundle, then
 * OnClickBuy either sends the player to the gold shop or buys through PlayerInfo. The entry's
 * amount is a comma-separated list of "Type id" entries, and its desc is a matching
 * comma-separated list of labels. The two lists are read in step, so the nth listed item gets the
 * nth label. Refrash writes the localized, unquoted strings back into the ShopInfo it was given.
 */
using UnityEngine;

public class UICashPackagePopup : MonoBehaviour {

	GameInfo.ShopInfo m_Info = null;

	public UILabel m_LabelName;

	public UISprite[] m_SpriteItem;
	public UILabel[] m_LabelItem;
	public UIGrid m_GridItem;
	public UIGrid m_GridPlus;

	public GameObject[] m_Items;
	public GameObject[] m_Pluss;

	public UILabel m_LabelDesc;
	public UILabel m_LabelPrice;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Set(GameInfo.ShopInfo info){
		m_Info = info;
		Refrash();
	}

	void Refrash(){
		if(m_Info != null){
			
			m_LabelName.text = Locale.Get(m_Info.name);
			
			// desc is replaced by its localized text, so the Split below works on the translated
			// list.
			m_Info.desc = Locale.Get(m_Info.desc);

			// Replace removes every quote character in the string, not only the leading one.
			if( m_Info.amount.StartsWith("\"") ){
				m_Info.amount = m_Info.amount.Replace("\"", string.Empty);
			}

			if( m_Info.desc.StartsWith("\"") ){
				m_Info.desc = m_Info.desc.Replace("\"", string.Empty);
			}

			string[] amounts = m_Info.amount.Split(',');
			string[] itemDesc = m_Info.desc.Split(',');



			// Shows one item slot per amount entry and one plus sign between each pair, e.g. three
			// entries show three items and two pluses.
			for(int i = 0; i < m_Items.Length; i++){
				m_Items[i].SetActive(i < amounts.Length);
			}
			for(int i = 0; i < m_Pluss.Length; i++){
				m_Pluss[i].SetActive(i < amounts.Length-1);
			}

			m_GridItem.repositionNow = true;
			m_GridItem.Reposition();

			m_GridPlus.repositionNow = true;
			m_GridPlus.Reposition();

			int i_sprite = 0;
			int count = 0;
			// Item 301 gets a fixed first slot, so the listed items start at slot 1.
			if(m_Info.itemID == 301){ //모든 체력 회복
				m_SpriteItem[0].spriteName = "05_Store_Event_Icon_01";
				m_LabelItem[0].text = Locale.Get("~AllStance");
				i_sprite = 1;
			}
			foreach(string s in amounts){
				if( !string.IsNullOrEmpty(s) ){
					// For 301, Item entries are not drawn but count still advances, which keeps
					// later labels aligned with their own desc entry.
					if(m_Info.itemID == 301 && s.Contains("Item")){
						count++;
						continue;
					}
					string[] count_sprite = s.Split(' ');
					UIAtlasManager.eType type = 0;
					// A Booster entry carries the booster number as the last character of its
					// type. Other entries need a second token, which is parsed as the item id for
					// SetPackageIcon.
					if(count_sprite[0].Contains("Booster") == true){
						UIAtlasManager.Instance.SetBoosterIcon(m_SpriteItem[i_sprite], int.Parse(count_sprite[0].Substring(count_sprite[0].Length-1,1)));
					} else {
						type = (UIAtlasManager.eType)System.Enum.Parse(typeof(UIAtlasManager.eType), count_sprite[0]);
						UIAtlasManager.Instance.SetPackageIcon(m_SpriteItem[i_sprite], type, int.Parse(count_sprite[1]));
					}
					// count indexes desc apart from i_sprite, because a skipped entry uses up a
					// label but no slot.
					m_LabelItem[i_sprite].text = itemDesc[count++];
					i_sprite++;
				}
			}
			
			m_LabelDesc.text = Locale.Get("~BuyThis", Locale.Get(m_Info.name));
			
			m_LabelPrice.text = m_Info.priceKr;
			
		}
		
		
	}

	public void OnClickBuy(){
		// priceKr must parse as an integer. When it is more than the player's cash, the popup
		// closes and the gold shop opens for Cash.
		if(int.Parse(m_Info.priceKr) > PlayerInfo.Instance.m_Cash){
			gameObject.SetActive(false);
			UIManager.Instance.Open_GoldShop(GameInfo.PriceType.Cash);
		} else {
			PlayerInfo.Instance.BuyShopItem(m_Info.itemID,
			                                delegate(HttpNetwork.Packet p, bool success) {
					                            if (p.ERROR == 0) {
					                                // After a successful buy, Item and both temp kinds
					                                // are refreshed. On an error, the popup stays open
					                                // behind the error dialog.
					                                PlayerInfo.Instance.RefreshInfo(UIAtlasManager.eType.Item);
					                                PlayerInfo.Instance.RefreshInfo(UIAtlasManager.eType.temp1);
					                                PlayerInfo.Instance.RefreshInfo(UIAtlasManager.eType.temp2);
					                                
					                                UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("BuyOk"), null);
					                                
					                                gameObject.SetActive(false);
					                            } else {
					                                UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
					                            }
					                            return;
			}
			 );
		}
	}
}
