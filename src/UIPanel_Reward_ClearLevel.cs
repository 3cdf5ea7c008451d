/*
 * Shows the result packet's grade rewards in up to three slots. On enable every slot is hidden;
 * SetResultItem then shows one slot per reward at fixed x positions and fills each. Mystique,
 * stance and artifact rewards are looked up in the item table and handed to the slot. Other types
 * get an atlas icon, an amount and an empty frame sprite.
 */
using UnityEngine;

public class UIPanel_Reward_ClearLevel : MonoBehaviour {

	public GameInfo.ItemInfo m_ItemInfo;

	public UISlot[] LevelSlot;
	public UISprite[] LevelSlot_Icon;
	public UISprite[] LevelSlot_IconFrame;
	public UILabel[] LevelSlot_Amount;

	void Start () {
	
	}

	void Update () {
	
	}

	void OnEnable () {
        // Hides every slot so that slots from an earlier result don't stay visible.
        for(int i = 0; i < LevelSlot.Length; i++) {
            LevelSlot[i].gameObject.SetActive(false);
        }
		SetResultItem ();
	}

	public void SetResultItem () {
    
        CustomNetwork.GameResultGradeReward[] result = UIPanel_ResultControl.Instance.m_GameResultPacket.gradeReward;
		// A null reward array leaves all slots hidden.
		if(result != null){
			// Slots sit 140 units apart, and the row starts at -70 for one reward, -140 for two
			// and -210 for three.
			if(result.Length == 1){
				LevelSlot[0].gameObject.SetActive (true);
				LevelSlot[1].gameObject.SetActive (false);
				LevelSlot[2].gameObject.SetActive (false);
				LevelSlot[0].gameObject.transform.localPosition = new Vector2(-70,0);
			}else if(result.Length == 2){
				LevelSlot[0].gameObject.SetActive (true);
				LevelSlot[1].gameObject.SetActive (true);
				LevelSlot[2].gameObject.SetActive (false);
				LevelSlot[0].gameObject.transform.localPosition = new Vector2(-140,0);
				LevelSlot[1].gameObject.transform.localPosition = new Vector2(0,0);
				
			}else if(result.Length == 3){
				LevelSlot[0].gameObject.SetActive (true);
				LevelSlot[1].gameObject.SetActive (true);
				LevelSlot[2].gameObject.SetActive (true);
				LevelSlot[0].gameObject.transform.localPosition = new Vector2(-210,0);
				LevelSlot[1].gameObject.transform.localPosition = new Vector2(-70,0);
                LevelSlot[2].gameObject.transform.localPosition = new Vector2(70, 0);
			}

			for(int i = 0; i < result.Length; i++){
				// Each used slot is passed a null Item through Set before being filled.
				LevelSlot[i].Set ((Item)null);
			}

			for(int i =0; i < result.Length; i++){
                if(result[i].type == (int)CustomNetwork.REWARD_TYPE.MYSTIQUE
                    || result[i].type == (int)CustomNetwork.REWARD_TYPE.STANCE 
                    || result[i].type == (int)CustomNetwork.REWARD_TYPE.ARTIFACT) {
					m_ItemInfo = GameInfo.m_ItemTable [result [i].itemID.ToString () ];
					LevelSlot[i].Set(m_ItemInfo);

					int itemValue = 0;
					// The refresh type comes from the table's itemType string, not from the reward
					// type, and an unmatched string leaves it at 0.
					if(m_ItemInfo.itemType == "Mystique"){
                        itemValue = (int)CustomNetwork.REWARD_TYPE.MYSTIQUE;
					}else if(m_ItemInfo.itemType == "Stance"){
                        itemValue = (int)CustomNetwork.REWARD_TYPE.STANCE;
					}else if(m_ItemInfo.itemType == "Artifact"){
                        itemValue = (int)CustomNetwork.REWARD_TYPE.ARTIFACT;
					}
                    
                    PlayerInfo.Instance.RefreshInfo((UIAtlasManager.eType)itemValue);
				}else{
					UIAtlasManager.Instance.SetIconName (LevelSlot_Icon [i], (UIAtlasManager.eType)result [i].type, result [i].itemID);
					LevelSlot_Amount [i].text = result [i].amount.ToString ();
					// The empty sprite name blanks the frame for these non-item rewards.
					LevelSlot_IconFrame [i].spriteName = string.Empty;
				}
			}
		}
	}
}
