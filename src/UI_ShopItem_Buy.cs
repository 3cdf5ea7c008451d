/*
 * Runs the random artifact draw screen. On enable it fills the labels and the two buy buttons,
 * then sorts mystique and artifact indices from the item table into per-grade lists. A buy button
 * picks coupon or currency payment. BuyItem checks for inventory room and asks for confirmation,
 * then BuyItem_Packet starts the box effect and sends the request. The network callback stores the
 * drawn item and raises m_bResultOK, which ResultWait polls before showing the item and opening
 * the result panel. PlayerInfo.Instance.BuyID links draws: the buy buttons reset it to zero, a
 * successful reply sets it, and a nonzero value discounts the next currency draw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_ShopItem_Buy : MonoBehaviour {
	#region 구매 / 인챈트
	/// <summary>
	/// Assigned in Start, so it stays null until this component's first Start has run.
	/// </summary>
	public static UI_ShopItem_Buy Instance;

	public UILabel m_TitleLable;

	public UILabel m_NormalItemTitleLable;
	public UILabel m_RareItemTitleLable;

	public UILabel m_NormalItemInfoLable;
	public UILabel	m_RareItemInfoLable;

	public UISprite m_NormalItemIconSprite;
	public UISprite m_RareItemIconSprite;

	public UILabel	m_ItemBookListLable;

	public UISprite m_NormalItemIcon;
	public UILabel	m_NormalItemPrice;

	public UISprite m_RareItemIcon;
	public UILabel	m_RareItemPrice;

	public GameObject m_NormalItemBuyButton;
	public GameObject m_RareItemBuyButton;

	public GameObject m_UIItemBookList;

	public GameObject m_ResultEffect;
	public GameObject m_Normaleffect;
	public GameObject m_RareEffect;

	public UISlot m_NormalEffectSlot;
	public UISlot m_RareEffectSlot;

	/// <summary>
	/// Chosen by ShowEffect for the drawn grade and read later by ResultWait, so ShowEffect must
	/// run before that coroutine.
	/// </summary>
	private GameObject m_CurEffect;
	private UISlot m_CurSlot;

    public UI_ShopItem_BuyResult m_UIBuyResult;

    // 유저가 선택한 돈타입
    private GameInfo.PriceType currPriceType;

	// 구매 타입
	public enum eBuyType
	{
		Normal,			//돈 보통
		Cash,			//캐시 보통
		LotteryCoupon,	//뽑기 쿠폰
		LotteryHighCoupon, // 뽑기 고급 쿠폰
	};
	
	/// <summary>
	/// Remembers the last payment kind, so RetryBuyItem repeats it and the result panel can pick
	/// which rebuy price to show.
	/// </summary>
	public eBuyType m_BuyType;
	GameInfo.ItemInfo m_ResultItemInfo;
	/// <summary>
	/// False from the moment a request is sent until a successful reply arrives; ResultWait waits
	/// on it.
	/// </summary>
	bool	m_bResultOK 	= false;
	#endregion
	
	#region 미스틱 등급
	public enum eItemGrade
	{
		A,
		B,
		C,
	}
	
	/// <summary>
	/// Filled by LoadItemList; an item whose grade is not exactly "A", "B" or "C" goes into no
	/// list.
	/// </summary>
	private List<string> MystiqueGrade_C = new List<string>();
	private List<string> MystiqueGrade_B = new List<string>();
	private List<string> MystiqueGrade_A = new List<string>();
	
	private List<string> ArtifactGrade_C = new List<string>();
	private List<string> ArtifactGrade_B = new List<string>();
	private List<string> ArtifactGrade_A = new List<string>();
	#endregion
	
	private void Start ()
	{
		Instance = this;
	}
	
	void Update () 
	{
	}
	
	void OnEnable()
	{
		m_ResultEffect.SetActive( false);
		SetSkillInventoryList();
		LoadItemList();
	}
	
	#region 아이템 목록 불러오기
	public void LoadItemList()
	{
		List<string> aItemList = null;
		
		// 미스틱
		aItemList = GameInfo.m_MystiqueList;
		foreach( string sIndex in aItemList)
		{
			// Stores info.index rather than the list entry sIndex, so the lists hold whatever
			// index the table entry carries.
			GameInfo.ItemInfo info = GameInfo.m_ItemTable[ sIndex];
			switch( info.grade)
			{
			case "A" :
				MystiqueGrade_A.Add( info.index);
				break;
			case "B" :
				MystiqueGrade_B.Add( info.index);
				break;
			case "C" :
				MystiqueGrade_C.Add( info.index);
				break;
			}
		}
		
		// 아티팩트
		aItemList = GameInfo.m_ArtifactList;
		foreach( string sIndex in aItemList)
		{
			GameInfo.ItemInfo info = GameInfo.m_ItemTable[ sIndex];
			switch( info.grade)
			{
			case "A" :
				ArtifactGrade_A.Add( info.index);
				break;
			case "B" :
				ArtifactGrade_B.Add( info.index);
				break;
			case "C" :
				ArtifactGrade_C.Add( info.index);
				break;
			}
		}
	}
	#endregion

	public void SetSkillInventoryList()
	{
		
		m_TitleLable.text = Locale.Get( "BuyRandomArtifact");
		
		m_NormalItemTitleLable.text = Locale.Get( "BuyRandomNormalArtifact");
		m_RareItemTitleLable.text = Locale.Get( "BuyRandomRareArtifact");
		
		m_NormalItemInfoLable.text = Locale.Get( "BuyRandomNormalArtifactInfo");
		m_RareItemInfoLable.text = Locale.Get( "BuyRandomRareArtifactInfo");
		
		m_ItemBookListLable.text = Locale.Get( "ArtifactBookList");
		
		SetBtn();
	}
	
	/// <summary>
	/// Each button shows the player's coupon count with a ticket icon while at least one coupon is
	/// held; otherwise it shows the configured price with a money or cash icon.
	/// </summary>
	public void SetBtn()
	{
		// 보통
		if( PlayerInfo.Instance.m_lotteryCoupon > 0)
		{
			UIAtlasManager.Instance.SetIconName( m_NormalItemIcon, UIAtlasManager.eType.Ticket, 0);
			m_NormalItemPrice.text = PlayerInfo.Instance.m_lotteryCoupon.ToString();
		}
		else
		{
			UIAtlasManager.Instance.SetIconName( m_NormalItemIcon, UIAtlasManager.eType.Money, 0);
			m_NormalItemPrice.text = Config.Instance.normalArtifactBuyPrice.ToString();
		}
		
		// 고급
		if( PlayerInfo.Instance.m_lotteryHighCoupon > 0)
		{
			UIAtlasManager.Instance.SetIconName( m_RareItemIcon, UIAtlasManager.eType.HighTicket, 0);
			m_RareItemPrice.text = PlayerInfo.Instance.m_lotteryHighCoupon.ToString();
		}
		else
		{
			UIAtlasManager.Instance.SetIconName( m_RareItemIcon, UIAtlasManager.eType.Cash, 0);
			m_RareItemPrice.text = Config.Instance.rareArtifactBuyPrice.ToString();
		}
	}
	
	public void OpenBookObj()
	{
		m_UIItemBookList.SetActive( true);
	}
	
	#region 구매 버튼
	public void NomalBuyItem()
	{
		// A fresh draw from the main buttons clears BuyID, so it never gets the rebuy discount;
		// only RetryBuyItem keeps the BuyID from the last successful draw.
		PlayerInfo.Instance.BuyID = 0;
		
		// 쿠폰이 있으면
		if( PlayerInfo.Instance.m_lotteryCoupon > 0)
		{
			m_BuyType = eBuyType.LotteryCoupon;
			BuyItem( eBuyType.LotteryCoupon);
		}
		else
		{
			m_BuyType = eBuyType.Normal;
			BuyItem( eBuyType.Normal);
		}
	}
	
	public void RareBuyItem()
	{
		PlayerInfo.Instance.BuyID = 0;
		
		// 쿠폰이 있으면
		if( PlayerInfo.Instance.m_lotteryHighCoupon > 0)
		{
			m_BuyType = eBuyType.LotteryHighCoupon;
			BuyItem( eBuyType.LotteryHighCoupon);
		}
		else
		{
			m_BuyType = eBuyType.Cash;
			BuyItem( eBuyType.Cash);
		}
	}
	
	public void RetryBuyItem()
	{
		BuyItem( m_BuyType);
	}
	
	/// <summary>
	/// Currency draws cost the configured price, and coupon draws cost 1 coupon. Example: a normal
	/// price of 1000 with a nonzero BuyID gives 800, and 999 gives 799 because the cast truncates
	/// 799.2.
	/// </summary>
	public int GetBuyMoney( eBuyType eType)
	{
		float fBuyMoney = 0;
		if( eType == eBuyType.Normal)
			fBuyMoney = Config.Instance.normalArtifactBuyPrice;
		else if( eType == eBuyType.Cash)
			fBuyMoney = Config.Instance.rareArtifactBuyPrice;
		else
			fBuyMoney = 1;
		
		// 재구매시 할인 20%
		if( eType == eBuyType.Normal || eType == eBuyType.Cash)
		{
			if( PlayerInfo.Instance.BuyID != 0)
			{
				fBuyMoney *= 0.8f;
			}
		}
		
		return (int) fBuyMoney;
	}
	
	
	/// <summary>
	/// The effect starts before the request, so the animation runs while the server answers. On
	/// failure the wait and the effect end.
	/// </summary>
	public void BuyItem_Packet( int iGrade)
	{
		m_bResultOK = false;
		// The effect starts before the request, so the box animation plays while the server is
		// answering.
		ShowEffect( iGrade);
		
		PlayerInfo.Instance.BuyArtifact ( iGrade, delegate( HttpNetwork.Packet p, bool success) 
		                                 {
			if( success) 
			{ 
				CustomNetwork.GATCHA ret = (CustomNetwork.GATCHA) p;
				PlayerInfo.Instance.BuyID = ret.buyID;
				
				// The reply's original item id, turned into a string, is the key into the item
				// table.
				m_ResultItemInfo = GameInfo.m_ItemTable[ret.itemOriginalID.ToString()];
				
				m_bResultOK = true;
				MissionManager.Instance.CheckOutGameMission(MissionManager.eMissionType2.Buy , m_ResultItemInfo );
				AchieveManager.AddAchievementStep(AchieveManager.eType.Lottery, 1,false);
				// Refreshes the buttons so a spent coupon shows at once.
				SetBtn();
				
			} 
			else
			{ 
				// Stops ResultWait. That coroutine waits only on m_bResultOK, which stays false
				// after a failed reply.
				StopAllCoroutines();
				m_ResultEffect.SetActive( false);
                UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
			}
		});
	}
	public void BuyItem( eBuyType eType)
	{
		// A draw is offered only while the artifact count is below the inventory maximum.
		if( ItemManager.m_Artifacts.Count < PlayerInfo.Instance.m_ArtifactInvenMax )
		{
			// Normal and LotteryCoupon draw grade 1, while Cash and LotteryHighCoupon draw grade
			// 2.
			int iGrade = ( eType == eBuyType.Normal || eType == eBuyType.LotteryCoupon) ? 1 : 2;		// 뽑기 1,2 등급 
			
			int iPrice = GetBuyMoney( eType);
			
			long iCurMoney = 0;
			if( eType == eBuyType.Normal || eType == eBuyType.Cash)
			{
				iCurMoney = ( iGrade == 1) ? PlayerInfo.Instance.m_Money : PlayerInfo.Instance.m_Cash;
				
			}
			else
			{
				// For coupon draws the balance is the coupon count, compared against the price of
				// 1 from GetBuyMoney.
				iCurMoney = ( iGrade == 1) ? PlayerInfo.Instance.m_lotteryCoupon : PlayerInfo.Instance.m_lotteryHighCoupon;
			}

            // Grade 1 points the shop at Money even when the draw would have used a coupon.
            if (iGrade == 1)
            {
                currPriceType = GameInfo.PriceType.Money;
            }
            else
            {
                currPriceType = GameInfo.PriceType.Cash;
            }
            
			string msg = Locale.Get( "BuyRandomGearCaution");//"뽑기를 진행하시겠습니까?";
			UIManager.PopupDialog.OpenTwoBtnPopup(msg,  delegate( bool isOk )
			{
				if(isOk)
				{
					// iCurMoney and iPrice are captured when the popup opens, not read again when
					// the player confirms.
					if( iCurMoney >= iPrice)
					{
						BuyItem_Packet( iGrade);
					}
					else
					{
						// Too little balance opens the shop instead of sending a request.
						UIManager.Instance.Open_GoldShop(currPriceType);
					}
				}
			
			});
		}
		else
		{
			string msg = Locale.Get( "ArtifactMaxCountCaution");
			UIManager.PopupDialog.OpenOneBtnPopup(msg, null);
		}
	}
	
	/// <summary>
	/// Grade 1 shows the normal box and any other grade shows the rare box.
	/// </summary>
	void ShowEffect( int iGrade)
	{
		m_ResultEffect.SetActive( true);
		
		m_Normaleffect.SetActive( iGrade == 1);
		m_RareEffect.SetActive( iGrade != 1);
		
		m_CurEffect = ( iGrade == 1) ? m_Normaleffect : m_RareEffect;
		m_CurSlot = ( iGrade == 1) ? m_NormalEffectSlot : m_RareEffectSlot;
		
		m_CurEffect.animation.Stop();
		m_CurEffect.animation.Play( "Box_Ani_Loop");
		
		StartCoroutine( ResultWait( 2.0f));
	}
	
	/// <summary>
	/// The loop animation plays for at least fTime seconds, and longer if the reply is late. The
	/// result animation then plays for 2 seconds before the result panel opens.
	/// </summary>
	IEnumerator ResultWait( float fTime)
	{
		yield return new WaitForSeconds( fTime);
		
		while( !m_bResultOK )
		{
			yield return new WaitForFixedUpdate();
		}
		
		m_CurSlot.Set( m_ResultItemInfo);
		m_CurEffect.animation.Play( "Box_Ani_Result");
		
		yield return new WaitForSeconds( 2.0f);
		
		// The result panel uses whether BuyID is zero to choose between the money rebuy view and
		// the coupon view.
		m_UIBuyResult.OpenResult( m_ResultItemInfo, PlayerInfo.Instance.BuyID);
	}
	#endregion
}
