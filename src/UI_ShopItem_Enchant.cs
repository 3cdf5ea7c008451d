/*
 * Enchant panel for one chosen mystique or artifact. SetItem shows the next-level description and
 * both costs. MoneyEnchant and CashEnchant first check that no wait or result overlay is showing,
 * then EnchantArtifac checks funds, asks for confirmation and sends the upgrade request. The reply
 * sets m_bResponseOK and m_bSuccess. When the wait overlay is disabled, UI_ShopItem_EnchantWait
 * calls EnchantUIResult, whose coroutine waits for the reply and then shows success or failure.
 * OnDisable clears the flags and overlays.
 */
using UnityEngine;
using System.Collections;

public class UI_ShopItem_Enchant : MonoBehaviour {
	
	public static UI_ShopItem_Enchant Instance;
	public UISlot	m_Slot;
	public UILabel	m_NextSkillInfo;
	public UILabel	m_NormalEnchantLable;
	public UILabel	m_CashEnchantLable;

	public Item		m_Item;
	
	public GameObject	m_NormalEnchantButton;
	public GameObject	m_CashEnchantButton;
	public GameObject	m_MaxEnchantButton;

	public GameObject	m_EnchantSuccess;
	public GameObject	m_EnchantFail;

	public GameObject	m_EnchantWait;
	
	public BoxCollider	m_ExitButton;

	/// <summary>
	/// Set by UpdateEnchantInfo; when the item is past the price table, the previous values stay.
	/// </summary>
	int	enchantPrice;
	int enchantCashPrice;
	
	/// <summary>
	/// m_bResponseOK is raised by any reply, while m_bSuccess is true only when the server's
	/// upgrade field equals 1.
	/// </summary>
	bool	m_bResponseOK = false;
	bool	m_bSuccess = false;

    // 유저가 선택한 돈타입
    private GameInfo.PriceType currPriceType;

	public enum eEnchantType
	{
		Money			,			//일반
		Cash			,			//몽땅
	};
	
	public eEnchantType m_eEnchantType;
	
	void Start ()
	{
		Instance = this;
	}
	
	void Update () 
	{
	}
	void OnEnable()
	{
		SetStart();
	}
	void OnDisable()
	{
		SetButton();
	}
	
	/// <summary>
	/// Clears the reply flags, hides both result overlays and re-enables the exit button.
	/// </summary>
	public void SetButton()
	{
		m_bResponseOK = false;
		m_bSuccess = false;
		
		m_ExitButton.enabled = true;;
		m_EnchantSuccess.SetActive( false);
		m_EnchantFail.SetActive( false);
	}

	// 아이템 선택전 기본으로 셋팅해야되는것들
	public void SetStart()
	{
		m_NextSkillInfo.gameObject.SetActive (true);
		m_NormalEnchantLable.text = "0";
		m_CashEnchantLable.text = "0";

		// With no item, EnchantArtifac only shows a warning.
		m_Item = null;
		SetEnchantButton( false);
	}
	
	//아이템 설정하기
	public void SetItem( Item item)
	{
		m_Item = item;
		SetEnchantItemInfo();
	}
	
	// 아이템 선택
	public void SelectArtifacts()
	{
		UI_SkillStore.Instance.OpenInventory_Change( UI_SkillStore.eControlType.Change, (int) UI_SkillStore.eSkill.Artifact );
	}
		
	// 아이템 설정
	public void SetEnchantItemInfo()
	{
		m_Slot.Set( m_Item);
		UpdateEnchantInfo();
	}
	
	// 강화 실시간 업데이트용
	public void UpdateEnchantInfo()
	{
		// A level up to the table length still shows costs. For a table of length 10, level 10
		// shows prices and level 11 shows only the max button.
		if( m_Item.m_UserInfo.level <= GameInfo.m_EnchantPriceTable.Length)
		{
			string strInfoMsg = string.Empty; 
			// The active count is prefixed only when GetTurn returns a positive number.
			int iTurn = m_Item.GetTurn( true);
			if( iTurn > 0)
			{
				strInfoMsg = Locale.Get( "ActiveCount") + " : " + iTurn.ToString() + ", ";
			}
			
			m_NextSkillInfo.text = strInfoMsg + m_Item.GetDesc( true);
			
			// 강화 비용 세팅
			enchantPrice = m_Item.EnchantPrice;
			enchantCashPrice = m_Item.CashPrice;

			m_NormalEnchantLable.text = enchantPrice.ToString();
			m_CashEnchantLable.text = enchantCashPrice.ToString();
			
			SetEnchantButton( false);
		}
		else
		{
			m_NextSkillInfo.gameObject.SetActive (false);
			SetEnchantButton( true);	
		}
	}
	
	public void SetEnchantButton( bool bSet)
	{
		m_NormalEnchantButton.SetActive( !bSet);
		m_CashEnchantButton.SetActive( !bSet);
		m_MaxEnchantButton.SetActive( bSet);
	}
	
	// 일반강화 
	public void MoneyEnchant()
	{	
		if( IsPossibility())
		{
			EnchantArtifac( eEnchantType.Money);
		}
	}
	
	// 곱강화
	public void CashEnchant()
	{
		if( IsPossibility())
		{
			EnchantArtifac( eEnchantType.Cash);
		}
	}
	
	
	public void EnchantArtifac( eEnchantType type)
	{
		// 1 stands for money and 2 for cash; this value goes to the server and also picks the shop
		// tab and the confirm message.
		int 	iPriceType 	= (type == eEnchantType.Money) ? 1 : 2;
		long 	iCurMoney 	= (type == eEnchantType.Cash) ? PlayerInfo.Instance.m_Cash : PlayerInfo.Instance.m_Money;
		int		iPrice 		= (type == eEnchantType.Cash) ? enchantCashPrice : enchantPrice;
		
		if( m_Item == null)
		{
			string strWarning = Locale.Get("SelectArtifactCaution");
			UIManager.PopupDialog.OpenOneBtnPopup(strWarning, null);
			return;
		}
		
		// With too little balance the shop opens straight away, with no confirmation and no
		// request.
		if( iCurMoney < iPrice)
		{
            if (iPriceType == 1)
            {
                currPriceType = GameInfo.PriceType.Money;
            }
            else
            {
                currPriceType = GameInfo.PriceType.Cash;
            }
            UIManager.Instance.Open_GoldShop(currPriceType);
			return;
		}
		
		string strMsg = ( iPriceType == 1) ? Locale.Get( "EnchantPriceMoney", iPrice) : Locale.Get( "EnchantPriceCash", iPrice);
		
		UIManager.PopupDialog.OpenTwoBtnPopup(strMsg, delegate( bool isOk ){
			if(isOk)
			{
				// The exit button stays disabled until the Result coroutine ends.
				m_ExitButton.enabled = false;;
				m_EnchantWait.SetActive( true);
				
				m_bResponseOK = false;
				m_bSuccess = false;
				
				PlayerInfo.OnResult onResult = delegate( HttpNetwork.Packet p, bool success) 
				{
					if( success) 
					{
	 					CustomNetwork.UPGRADEITEM  ret =  (CustomNetwork.UPGRADEITEM)p;	
						m_bResponseOK = true;
						m_bSuccess = ( ret.upgrade == 1);
						AchieveManager.AddAchievementStep(AchieveManager.eType.Enchant, 1,false);
					} 
					else
					{
                        // On failure the answer counts as an enchant that failed, so Result ends
                        // and the exit button comes back.
                        m_bResponseOK = true;
                        UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
					}
				};
					
				// Only Mystique and Artifact items send a request; any other type sends nothing.
				if ( m_Item.m_ItemType== eItemType.Mystique)
						PlayerInfo.Instance.UpgradeMyticqe( (int)m_Item.m_UserInfo.id, iPriceType, onResult );
				else if ( m_Item.m_ItemType == eItemType.Artifact)
					PlayerInfo.Instance.UpgradeArtifact( (int)m_Item.m_UserInfo.id, iPriceType, onResult );
				
				// Runs right after the request is sent, before any reply and whatever the outcome.
				MissionManager.Instance.CheckOutGameMission( MissionManager.eMissionType2.Enchant, m_Item.m_Info );
			}

		});
	}
	
	public void EnchantUIResult()
	{
		StartCoroutine( Result());
	}
	
	/// <summary>
	/// Checks the reply flag once per fixed update until a reply has arrived.
	/// </summary>
	IEnumerator Result()
	{
		while( true)
		{
			if( m_bResponseOK)
			{
				break;
			}
			yield return new WaitForFixedUpdate();
		}

		if( m_bSuccess)
		{
			// 현재 아티팩트 업데이트
			SetItem( ItemManager.GetItem( m_Item.m_UserInfo.id));
            // m_Item has just been reloaded, so this compares the level after the enchant.
            if (m_Item.m_UserInfo.level == 8)
            {
                UI_OPMainLobby_Character.Instance.SendCheckCountInfo();
            }
			
			m_EnchantSuccess.SetActive( true);
			if( m_Item.m_ItemType == eItemType.Mystique)
			{
				if( UIInventoryMystique.Instance != null)
				{
					UIInventoryMystique.Instance.RefreshUI();
				}
			}
			else
			{
				if( UIInventoryArtifact.Instance != null)
				{
					UIInventoryArtifact.Instance.Refresh(); //강화
				}
			}
			UI_OPMainLobby_Character.Instance.SetItemSlot();		// 대기실 슬롯 업데이트 
			UI_SkillStore.Instance.SetSkillSlot();			// 구매 슬롯 업데이트 
		}
		else
		{
			m_EnchantFail.SetActive( true);
		}
		
		// 결과값 돌아오면 다시가능하게
		m_bResponseOK = false;
		m_bSuccess = false;
		
		m_ExitButton.enabled = true;;
	}
	
	/// <summary>
	/// True only when the wait, success and fail overlays are all inactive, which blocks a second
	/// enchant while one is pending or its result is shown.
	/// </summary>
	public bool IsPossibility()
	{
		bool bPossible = false;
		
		if( !m_EnchantWait.activeInHierarchy &&
		    !m_EnchantSuccess.activeInHierarchy &&
		    !m_EnchantFail.activeInHierarchy)
		{
			bPossible = true;
		}

		return bPossible;
	}
}
