/*
 * Displays a user row from its model. RefreshUI reads the PlayerInfo.UserSimpleInfo held in
 * m_model and fills rank, level, name, score, access time, stance and item slots. It then sets the
 * friend buttons from whichever friend list holds the user. Clicking opens the detailed profile
 * popup for the same user id.
 */
using UnityEngine;

public class UIUserInfoPanel : MVController {
	public UILabel m_LabelRank;
	public UILabel m_LabelLevel;
	public UILabel m_LabelName;
	public UILabel m_LabelScore;
    public UILabel m_LabelTime;
	
	public UISprite m_IconStance;
	public UILabel m_LabelStance;
	public UISlot m_Stance;
	
	public UISlot[] m_Mystiques;
	public UISlot[] m_Artifacts;
	
	public UIUserInfoPanel()
	{
		
	}
	
	public PlayerInfo.UserSimpleInfo m_Info
	{
		get
		{
			// Yields null when the model is not a UserSimpleInfo.
			return m_model as PlayerInfo.UserSimpleInfo;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	protected override void RefreshUI()
	{
		if (m_LabelRank != null)
		{			
			m_LabelRank.text = m_Info.m_iRank.ToString();
		}


		
		if (m_LabelLevel != null)
		{
			m_LabelLevel.text = m_Info.m_ilevel.ToString();
		}
		
		if (m_LabelName != null)
		{
			m_LabelName.text = m_Info.m_NickName;
		}
		
		if (m_LabelScore != null)
		{
			m_LabelScore.text = m_Info.m_iScore.ToString();
		}
		
		if (m_IconStance != null)
		{
			m_IconStance.spriteName = GameInfo.m_ItemTable[m_Info.m_StanceInfo.itemIndex].icon;
		}
		
		if (m_LabelStance != null)
		{
            // A fully enchanted stance shows Max in NGUI color markup. Otherwise a level above 1
            // shows the bonus, so level 4 gives "+3", and level 1 shows nothing.
            m_LabelStance.text = m_Info.m_StanceInfo.IsFullEnchant ? "[FFD34A]Max[-]" : m_Info.m_StanceInfo.level > 1 ? "+" + (m_Info.m_StanceInfo.level - 1).ToString() : string.Empty;
		}

        if (m_LabelTime != null)
        {
            m_LabelTime.text = m_Info.m_AccessTime;
        }
		
		foreach(UISlot obj in m_Mystiques)
		{
			obj.Clear();
		}
		
		foreach(UISlot obj in m_Artifacts)
		{
			obj.Clear();
		}

        int i = 0;
        foreach (PlayerInfo.ItemUserInfo eachSkill in m_Info.m_MystiqueInfos)
        {
            // Entries beyond the available slots are dropped.
            if (m_Mystiques.Length <= i)
                break;
            m_Mystiques[i++].Set(eachSkill);
        }

        i = 0;
        foreach (PlayerInfo.ItemUserInfo eachRelic in m_Info.m_ArtifactInfos )
        {
            if (m_Artifacts.Length <= i)
                break;
            m_Artifacts[i++].Set(eachRelic);
        }
		
		
		// The friend button control is optional on this object.
		UIFriendButtonControl buttonControl = GetComponent<UIFriendButtonControl>();
		
		if (buttonControl != null)
		{
			// Friends is the default. The find list is checked first, then pending requests, then
			// friends, so the first list holding the user decides the state.
			UIFriend.UIState state = UIFriend.UIState.Friends;
			
			if (PlayerInfo.Instance.m_FriendFindInfos.Contains(m_Info))
			{
				state = UIFriend.UIState.Stranger;
			}
			else if (PlayerInfo.Instance.m_FriendRequestInfos.Contains(m_Info))
			{
				state = UIFriend.UIState.WaitRequest;
			}
			else if (PlayerInfo.Instance.m_FriendInfos.Contains(m_Info))
			{
				state = UIFriend.UIState.Friends;
			}
			
			buttonControl.Set(m_Info, state);
		}
		
	}

    public void OnClickUserInfo()
    {
		UIManager.PopupUserInfo.ShowInfo(m_Info.m_iUserID);	
    }
		
}
