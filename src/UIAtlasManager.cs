/*
 * Maps reward and currency kinds to sprite names in the icon atlas and sets those icons on sprites
 * for the shop, attendance and mission screens, which reach it through the static Instance.
 * Instance is assigned in Start, so a caller that runs before that sees null. SetIconName does the
 * main work: it points a sprite at m_06_Icon and picks its name. SetBoosterIcon and SetPackageIcon
 * route some cases to it. The string helpers turn reward type names into sprite names, or into the
 * 0–5 reward codes that GetGamblingNum reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAtlasManager : MonoBehaviour {

	public static UIAtlasManager Instance = null;

	public UIAtlas m_02_OPStore = null;
    public UIAtlas m_06_Icon = null;

	public string m_ResultInfoCount = null;

	public int iListKeyNum = -1;

	/// <summary>
	/// Other screens parse these members by name from table strings with Enum.Parse, so a renamed
	/// member stops matching its table text. SetIconName treats temp1 and temp2 as Item.
	/// </summary>
	public enum eType{
		Money,
		Cash,
		Stamina,
		Item,
        temp1,
        temp2,

        PresentPoint,
        ExpPoint,
		InstantItem,

		HighTicket,
		Ticket,
	}
	public eType m_Type;

	void Start () {
		Instance = this;
		m_ResultInfoCount = string.Empty;
	}	
	
	// Update is called once per frame
	void Update () {
	
	}

	public UIAtlas GetAtlas(){
		UIAtlas atlas = null;
		atlas = m_06_Icon;
		
		return atlas;
	}

	/// <summary>
	/// Sets the sprite's atlas and name for a reward kind. It returns the localized item name only
	/// for Item, after first turning temp1 and temp2 into Item, and an empty string for every other
	/// kind; callers use that empty result to tell items from other rewards. For Item, iItemId is
	/// the key into m_ItemTable as a string, e.g. 12 looks up "12".
	/// </summary>
	public string SetIconName(UISprite _sprite, UIAtlasManager.eType _Type, int iItemId = 0){

		string strResultInfoCount = string.Empty;
		_sprite.atlas = m_06_Icon;
		if(_Type == UIAtlasManager.eType.temp1 || _Type == UIAtlasManager.eType.temp2){
			_Type = UIAtlasManager.eType.Item;
		}
		switch(_Type){
			case UIAtlasManager.eType.Money:
				_sprite.spriteName = "Main_Top_Icon_01";
				break;
			case UIAtlasManager.eType.Cash:
				_sprite.spriteName = "Main_Top_Icon_02";
				break;
			case UIAtlasManager.eType.Stamina:
				_sprite.spriteName = "Main_Top_Icon_03";
				break;
			case UIAtlasManager.eType.Item:
				GameInfo.ItemInfo itemInfo = GameInfo.m_ItemTable[iItemId.ToString()];
				_sprite.spriteName = itemInfo.icon;
				strResultInfoCount += Locale.Get(itemInfo.name);
				break;
			case UIAtlasManager.eType.PresentPoint:
				_sprite.spriteName = "11_Mission_06_PresentPoint";
				break;
			case UIAtlasManager.eType.ExpPoint:
				_sprite.spriteName = "11_Mission_08_ExpPoint";
				break;
			// The id is appended to a fixed prefix, so 3 becomes 01_Game_Mode_Icon_03; ids of 10
			// or more end up with three digits after the underscore.
			case UIAtlasManager.eType.InstantItem:
				_sprite.spriteName = "01_Game_Mode_Icon_0" + iItemId.ToString();
				break;
			case UIAtlasManager.eType.Ticket:
				_sprite.spriteName = "Event_Icon_07";
				break;
			case UIAtlasManager.eType.HighTicket:
				_sprite.spriteName = "Event_Icon_06";
				break;
		}

		return strResultInfoCount;
	}

	/// <summary>
	/// Booster numbers 4 and 6 reuse the ExpPoint and Money icons. Any other number picks the
	/// game-mode icon with that digit, the same naming InstantItem uses in SetIconName.
	/// </summary>
	public void SetBoosterIcon(UISprite _sprite, int iNum){

		if(iNum == 4){
			SetIconName(_sprite, UIAtlasManager.eType.ExpPoint);
		} else if(iNum == 6){
			SetIconName(_sprite, UIAtlasManager.eType.Money);
		} else {
			_sprite.atlas = m_06_Icon;
			_sprite.spriteName = "01_Game_Mode_Icon_0" + iNum.ToString();
		}
	}

	/// <summary>
	/// Money and Stamina get package-only sprite names and leave the atlas as it is, so the sprite
	/// keeps whatever atlas it already had. Every other kind goes through SetIconName, which also
	/// sets m_06_Icon.
	/// </summary>
	public void SetPackageIcon(UISprite _sprite, UIAtlasManager.eType _Type, int iItemId = 0){
		
		switch(_Type){
		case UIAtlasManager.eType.Money:
			_sprite.spriteName = "Silver_Icon_03";
			break;
		case UIAtlasManager.eType.Stamina:
			_sprite.spriteName = "Noodles_Icon_02";
			break;
		default:
			SetIconName(_sprite, _Type, iItemId);
			break;
		}
	}

	/// <summary>
	/// Builds a three-entry gambling result. It first takes the first entry whose type name and
	/// count match the reward, if one exists, then adds random distinct indices until it holds
	/// three. iRewardType uses the same 0–5 codes that GetTypeNum returns, e.g. 1 with amount 50
	/// looks for type "Cash" and count 50. list must hold at least three entries, or the filling
	/// loop can never reach three distinct indices.
	/// </summary>
	public List<GameInfo.GamblingInfo> GetGamblingNum(List<GameInfo.GamblingInfo> list, int iRewardType, int iRewardAmount){
		List<int> listInt = new List<int>();
		string strTemp = string.Empty;
		// A code outside 0–5 leaves strTemp empty, so the match below looks for an empty type
		// name.
		switch(iRewardType){
		case 0:
			strTemp = "Money";
			break;
		case 1:
			strTemp = "Cash";
			break;
		case 2:
			strTemp = "Stamina";
			break;
		case 3:
			strTemp = "Mystique";
			break;
		case 4:
			strTemp = "Stance";
			break;
		case 5:
			strTemp = "Artifact";
			break;
		}

		//당첨 숫자 먼저 넣음
		for(int i = 0; i<list.Count; i++){
			GameInfo.GamblingInfo gamblingInfo = list[i];
			if(gamblingInfo.type == strTemp && gamblingInfo.count == iRewardAmount){
				listInt.Add(i);
				break;
			}
		}

		//꽝인 건 3개만 랜덤으로
		int iTemp = 0;
		bool bLoop = true;
		// Random.Range with int bounds excludes the upper bound, so every index is inside the
		// list. Contains rejects repeats, including the winning index added above.
		while(bLoop == true){
			iTemp = Random.Range(0,list.Count);
			if(listInt.Contains(iTemp) == false){
				listInt.Add(iTemp);
				if(listInt.Count == 3){
					bLoop = false;
				}
			}
		}

		List<GameInfo.GamblingInfo> listResult = new List<GameInfo.GamblingInfo>();
		// When a winning entry was found, it is always first in the result.
		listResult.Add(list[listInt[0]]);
		listResult.Add(list[listInt[1]]);
		listResult.Add(list[listInt[2]]);

		return listResult;
	}

	/// <summary>
	/// An unknown mission type falls through and is returned unchanged as the sprite name.
	/// </summary>
	public string GetMissionIcon(string type){
		string strResult = type;
		switch(type){
		case "Survivor":
			strResult = "11_Mission_Icon_05_Survival";
			break;
		case "Stage":
			strResult = "11_Mission_Icon_06_Stage";
			break;
		case "Shop":
			strResult = "11_Mission_Icon_02_Store";
			break;
		case "Event":
			strResult = "11_Mission_Icon_01_Attendance";
			break;
		}
		return strResult;
	}
	
	/// <summary>
	/// An unknown reward type returns an empty sprite name.
	/// </summary>
	public string GetMissionIconReward(string type){
		string strResult = string.Empty;
		switch(type){
		case "Money":
			strResult = "Main_Top_Icon_01";
			break;
		case "Cash":
			strResult = "Main_Top_Icon_02";
			break;
		case "Stamina":
			strResult = "Main_Top_Icon_03";
			break;
		case "Stance":
			strResult = "11_Mission_03_Stance";
			break;
		case "Mystique":
			strResult = "11_Mission_04_Mystique";
			break;
		case "Artifact":
			strResult = "11_Mission_05_Artifact";
			break;
		case "PresentPoint":
			strResult = "11_Mission_06_PresentPoint";
			break;
		case "Coupon":
			strResult = "11_Mission_07_Coupon";
			break;
		case "ExpPoint":
			strResult = "11_Mission_08_ExpPoint";
			break;
		}
		return strResult;
	}

	/// <summary>
	/// Reverses the code switch in GetGamblingNum. Any unlisted name, including null, yields 0,
	/// which is the same code as Money.
	/// </summary>
	public int GetTypeNum(string _Type){
		int iResult = 0;
		switch(_Type){
			case "Money":
				iResult = 0;
				break;
			case "Cash":
				iResult = 1;
				break;
			case "Stamina":
				iResult = 2;
				break;
			case "Mystique":
				iResult = 3;
				break;
			case "Stance":
				iResult = 4;
				break;
			case "Artifact":
				iResult = 5;
				break;
		}
		return iResult;
	}
}
