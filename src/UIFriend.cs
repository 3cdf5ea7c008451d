/*
 * Friend screen with three tabs: friends, incoming requests, and a suggested stranger. It feeds
 * the matching PlayerInfo list into the list view through SetArrayModel. Enabling the screen
 * fetches the friend list from the server. The first successful fetch opens the Friends tab, and
 * later fetches redisplay whichever tab is current. The rows' button controls change the
 * PlayerInfo lists and then call Refrash to redraw the current tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFriend : DListViewController
{
    public enum UIState
    {
        Friends = 0,        //친구
        WaitRequest = 1,    //대기중
        Stranger = 2,       //타인.
    }

    public UIToggle m_ToggleFriend;
    public UIToggle m_ToggleWait;
    public UIToggle m_ToggleFind;

    /// <summary>
    /// Current tab. Refrash and each successful friend-list fetch redraw from it.
    /// </summary>
    UIState m_eUIState;

    
    List<PlayerInfo.UserSimpleInfo> m_Friends = new List<PlayerInfo.UserSimpleInfo>();
    List<PlayerInfo.UserSimpleInfo> m_WaitRequests = new List<PlayerInfo.UserSimpleInfo>();
    List<PlayerInfo.UserSimpleInfo> m_Strangers = new List<PlayerInfo.UserSimpleInfo>();

    /// <summary>
    /// Ensures only the first successful fetch forces the Friends tab.
    /// </summary>
    bool m_bIsFirst = true;


    void Start()
    {
    }

    void OnEnable()
    {
        RequestFriendList();
        ResetPosition();
    }

    public void SetUIStateFriend()
    {
        // Toggle callbacks fire for both checking and unchecking, so only the toggle that is now
        // checked changes the tab. The scroll position is reset either way.
        if (m_ToggleFriend.isChecked == true)
        {
            SetUIState(UIState.Friends);
        }
        ResetPosition();
    }
    public void SetUIStateWaitRequest()
    {
        if (m_ToggleWait.isChecked == true)
        {
            SetUIState(UIState.WaitRequest);
        }
        ResetPosition();
    }
    public void SetUIStateStranger()
    {
        if (m_ToggleFind.isChecked == true)
        {
            // The stranger tab first asks the server for a new suggestion, and switches only when
            // the response succeeds.
            RequestFriendFind();
        }
        ResetPosition();
    }

    public void Refrash()//새로고침 데이터.
    {
        ResetPosition();
        SetUIState(m_eUIState);
    }

    public void SetUIState(UIState eState)
    {
        m_eUIState = eState;
        if (eState == UIState.Friends)//친구.
        {
            // ToArray hands the view a snapshot, so later list changes show only after Refrash or
            // another SetUIState.
            SetArrayModel(PlayerInfo.Instance.m_FriendInfos.ToArray());
        }
        else if (eState == UIState.WaitRequest)//대기중
        {
            SetArrayModel(PlayerInfo.Instance.m_FriendRequestInfos.ToArray());
        }
        else if( eState == UIState.Stranger )
        {
            SetArrayModel(PlayerInfo.Instance.m_FriendFindInfos.ToArray());
        }

    }

    //==============================================================================
    // 친구 리스트.
    //==============================================================================
    private void RequestFriendList()
    {
        // The wait message is shown before each request and hidden in the callback, whether the
        // request succeeds or fails. Failures show the server's localized error.
        UIManager.ShowWaitMessage(true, false);
        PlayerInfo.Instance.FriendList((HttpNetwork.Packet p, bool success) =>
        {
            UIManager.ShowWaitMessage(false, false);
            if (success)
            {
                if (m_bIsFirst)
                {
                    m_bIsFirst = false;
                    m_eUIState = UIState.Friends;
                }
                SetUIState(m_eUIState);
            }
            else
            {
                UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
            }
        });

    }
    //==============================================================================
    // 초대할만한 스트레인지 한명 보냅니다.
    //==============================================================================
    private void RequestFriendFind()
    {
        UIManager.ShowWaitMessage(true, false);
        PlayerInfo.Instance.FriendSuggest((HttpNetwork.Packet p, bool success) =>
        {
            UIManager.ShowWaitMessage(false, false);
            if (success)
            {
                SetUIState(UIState.Stranger);
            }
            else
            {
                UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
            }
        });
    }
}
