/*
 * Sets up and handles the buttons on one row of the friend screen for a given user and tab. Set
 * hides every button, then shows only those that fit the tab. Friends can be deleted or sent a
 * gift, pending requests can be admitted or denied, and strangers can be sent a request. Each
 * click calls the server through PlayerInfo. On success it updates the local PlayerInfo list and
 * asks the parent UIFriend to redraw, and on failure it shows the server's error.
 */
using UnityEngine;

public class UIFriendButtonControl : MonoBehaviour
{
    public GameObject m_BtnDelete;
    public GameObject m_BtnGift;
    public GameObject m_BtnRequestDeny;
    public GameObject m_BtnRequestAdmit;
    public GameObject m_BtnRequest;
    public GameObject m_AleadyUsed;
    public UILabel m_LabelTime;

    /// <summary>
    /// The user this row shows. The server callbacks read it when they run.
    /// </summary>
    PlayerInfo.UserSimpleInfo m_Info;


	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void Set(PlayerInfo.UserSimpleInfo info, UIFriend.UIState eState)
    {
        m_Info = info;

        // Starts from everything hidden, so a reused row keeps no buttons from its previous tab.
        m_BtnDelete.SetActive(false);
        m_BtnGift.SetActive(false);
        m_BtnRequestDeny.SetActive(false);
        m_BtnRequestAdmit.SetActive(false);
        m_BtnRequest.SetActive(false);
        m_AleadyUsed.SetActive(false);

        if (eState == UIFriend.UIState.Friends)//친구.
        {
            m_BtnDelete.SetActive(true);
            // Util.RemainTimeCheckTimer is given the last present date and 12. An empty result
            // means a gift can be sent again. Otherwise the "already used" marker shows the
            // returned time text.
            string strTime = Util.RemainTimeCheckTimer(m_Info.m_PresentDate, 12);
            bool bActive = string.IsNullOrEmpty(strTime);
            m_BtnGift.SetActive(bActive);
            m_AleadyUsed.SetActive(!bActive);
            if (!bActive)
                m_LabelTime.text = strTime;
        }
        else if (eState == UIFriend.UIState.WaitRequest)//대기중
        {
            m_BtnRequestDeny.SetActive(true);
            m_BtnRequestAdmit.SetActive(true);
        }
        else if (eState == UIFriend.UIState.Stranger)//타인.
        {
            m_BtnRequest.SetActive(true);
        }
    }
    


    public void OnClickDelete()//삭제만
    {
        // Asks for confirmation first, and the server call only happens if OK is pressed.
        UIManager.PopupDialog.OpenTwoBtnPopup(Locale.Get("~FriendDelete"),
            (bool isOk) =>
            {
                if (isOk)
                {
                    UIManager.ShowWaitMessage(true, false);
                    PlayerInfo.Instance.FriendDelete(m_Info.m_iUserID, (HttpNetwork.Packet p, bool success) =>
                    {
                        UIManager.ShowWaitMessage(false, false);
                        if (success)
                        {
                            PlayerInfo.Instance.m_FriendInfos.Remove(m_Info);
                            RefrashParent();
                            UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("~FriendDeleteOK"), null);
                        }
                        else
                        {
                            UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
                        }
                    });
                }
            }
        );
    }

    public void OnClickGift()
    {
        UIManager.ShowWaitMessage(true, false);
        PlayerInfo.Instance.FriendGift(m_Info.m_iUserID, (HttpNetwork.Packet p, bool success) =>
        {
            UIManager.ShowWaitMessage(false, false);
            if (success)
            {
                // Records the gift time locally and reruns Set, so the gift button is replaced by
                // the timer without a fresh server fetch.
                m_Info.m_PresentDate = System.DateTime.Now;
                Set(m_Info, UIFriend.UIState.Friends);
                UIManager.Instance.OpenCompletePopUp(Locale.Get("~FriendGiftOK"));

                AchieveManager.AddAchievementStep(AchieveManager.eType.FriendPoint, 1);
            }
            else
            {
                UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
            }
        });
    }

    public void OnClickRequestDeny()//대기중 삭제.
    {
        UIManager.ShowWaitMessage(true, false);
        // Denying uses the same FriendDelete call as removing a friend, but removes the entry from
        // the request list and updates the lobby's request counter.
        PlayerInfo.Instance.FriendDelete(m_Info.m_iUserID, (HttpNetwork.Packet p, bool success) =>
        {
            UIManager.ShowWaitMessage(false, false);
            if (success)
            {
                PlayerInfo.Instance.m_FriendRequestInfos.Remove(m_Info);
                RefrashParent();
                UI_OPMainLobby_Character.Instance.SetFriendRequestCount();
            }
            else
            {
                UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
            }
        });
    }

    public void OnClickRequestAdmit()//대기중 확정.
    {
        //친구수가 20이거나 넘어가면 안됨.
        if (PlayerInfo.Instance.m_FriendInfos.Count < 20)
        {
            UIManager.ShowWaitMessage(true, false);
            PlayerInfo.Instance.FriendRequestAdmit(m_Info.m_iUserID, (HttpNetwork.Packet p, bool success) =>
            {
                UIManager.ShowWaitMessage(false, false);
                if (success)
                {
                    PlayerInfo.Instance.m_FriendRequestInfos.Remove(m_Info);
                    // Moves the user from the request list to the friend list locally, so the tabs
                    // are correct without refetching.
                    PlayerInfo.Instance.m_FriendInfos.Add(m_Info);
                    RefrashParent();
                    UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("~FriendRequestAdmit"), null);

                    UI_OPMainLobby_Character.Instance.SetFriendRequestCount();
                }
                else
                {
                    UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
                }
            });

        }
        else
        {
            UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("~FriendAddMax") , null);
        }
    }

    public void OnClickRequest()//신청.
    {
        //친구수와 신청수 합이 20이거나 넘어가면 안됨.
        int iAddFriend = PlayerInfo.Instance.m_friendRequestCount + PlayerInfo.Instance.m_FriendInfos.Count;
        // Pending requests count toward the limit. For example, 15 friends plus 4 requests is 19
        // and may send, but 15 plus 5 is blocked.
        if (iAddFriend < 20)
        {
            UIManager.ShowWaitMessage(true, false);
            PlayerInfo.Instance.FriendRequest(m_Info.m_iUserID, (HttpNetwork.Packet p, bool success) =>
            {
                UIManager.ShowWaitMessage(false, false);
                if (success)
                {
                    PlayerInfo.Instance.m_FriendFindInfos.Remove(m_Info);
                    RefrashParent();
                    UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("~FriendRequest"), null);
                }
                else
                {
                    UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
                }
            });

        }
        else
        {
            UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("~FriendRequestMax"), null);
        }
    }


    void RefrashParent()
    {
        // Searches this object and its parents for UIFriend. If none is found, nothing is redrawn.
        UIFriend uiFriend = gameObject.GetComponentInParent<UIFriend>();
        if (uiFriend != null)
        {
            uiFriend.Refrash();
        }
    }
}
