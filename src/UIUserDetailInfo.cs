/*
 * Shows another user's profile. ShowInfo requests details by user id; on success it activates the
 * panel and fills the name, level, league, stance and item slots from the reply. On failure an
 * error popup appears.
 */
using UnityEngine;

public class UIUserDetailInfo : MonoBehaviour
{
    public UILabel m_LableName;
    public UILabel m_LableLevel;
    public UISlot m_StanceInfo;
    public UILabel m_LabelLeague;

    public UISlot[] m_MystiqueInfos;
    public UISlot[] m_ArtifactInfos;



    public void ShowInfo(int iUserID)
    {
        PlayerInfo.Instance.RequestUserDetailInfo(iUserID, (HttpNetwork.Packet p, bool success) =>
        {
            if (success)
            {
                // The reply is cast to the detail packet type, so the request must return that
                // type.
                CustomNetwork.USERDETAIL resultPacket = (CustomNetwork.USERDETAIL)p;

                gameObject.SetActive(true);
                Set(resultPacket.detail);
            }
            else
            {				
                //Show Error
				UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
            }
        });
        
    }


    void Set(CustomNetwork.UserDetailInfo userInfo)
    {
        // Each label is optional and is skipped when unassigned.
        if (m_LableName != null)
        {
            m_LableName.text = userInfo.nickname;
        }

        if (m_LableLevel != null)
        {
            m_LableLevel.text = userInfo.level.ToString(); ;
        }

        if (m_LabelLeague != null)
        {
            // A league grade of 0 shows "-". Otherwise the grade is matched against the rank
            // table's index to get the league name.
            if (userInfo.leagueGrade == 0)
            {
                m_LabelLeague.text = "-";
            }
            else
            {
                GameInfo.RankRewardInfo rankInfo = System.Array.Find<GameInfo.RankRewardInfo>(GameInfo.m_RankInfoTable, (GameInfo.RankRewardInfo element) =>
                {
                    return element.index == userInfo.leagueGrade;
                });
                m_LabelLeague.text = Locale.Get(rankInfo.name);
            }            
        }

        
        Item stanceItem = new Item(new PlayerInfo.ItemUserInfo(userInfo.character));
        m_StanceInfo.Set(stanceItem);

		
		// All slots are cleared first, so items from a previously shown user do not remain when
		// this user has fewer.
		foreach(UISlot obj in m_MystiqueInfos)
		{
			obj.Clear();
		}
		foreach(UISlot obj in m_ArtifactInfos)
		{
			obj.Clear();
		}

        // Slots are filled in reply order from index 0. A null list leaves its slots cleared.
        int i = 0;

        if (userInfo.skills != null)
        {
            foreach (CustomNetwork.ServerItemInfo eachMyst in userInfo.skills)
            {
                Item skillItem = new Item(new PlayerInfo.ItemUserInfo(eachMyst));
                m_MystiqueInfos[i++].Set(skillItem);
            }
        }


        i = 0;

        if (userInfo.treasures != null)
        {
            foreach (CustomNetwork.ServerItemInfo eachRelic in userInfo.treasures)
            {
                Item skillItem = new Item(new PlayerInfo.ItemUserInfo(eachRelic));
                m_ArtifactInfos[i++].Set(skillItem);
            }
        }


	}

}
