/*
 * Handles the select toggle on one row of the friend picker. It reads the user from the
 * UIUserInfoPanel on the same object and records the pick in PlayerInfo.m_PlayFriend.
 */
using UnityEngine;

public class UIFriendSelectBtnControl : MonoBehaviour
{
    public UIToggle m_ToggleSelect;
    public GameObject m_AleadyUsed;
    public UILabel m_LabelTime;
    public GameObject m_SelectedBG;

    void OnEnable()
    {
        // Re-enabling unchecks the toggle and recomputes availability.
        m_ToggleSelect.isChecked = false;
        SetButtonState();
    }

    public void OnToogleSelect()
    {
        if (m_ToggleSelect.isChecked == true)
        {
            // Checking sets this row's user as the chosen friend, and unchecking clears the
            // choice.
            PlayerInfo.Instance.m_PlayFriend = GetComponent<UIUserInfoPanel>().m_Info;
        }
        else
        {
            PlayerInfo.Instance.m_PlayFriend = null;
        }

        m_SelectedBG.SetActive(m_ToggleSelect.isChecked);

    }

    public void OnClickUserInfo()
    {
        UIManager.PopupUserInfo.ShowInfo(GetComponent<UIUserInfoPanel>().m_Info.m_iUserID);
    }

    void SetButtonState()
    {
        PlayerInfo.UserSimpleInfo info = GetComponent<UIUserInfoPanel>().m_Info;
        if (info != null)
        {
            // Selectable only when the timer from the last play date returns empty. Otherwise the
            // row shows the remaining time.
            string strTime = Util.RemainTimeCheckTimer(info.m_PlayDate, 12);
            bool bActive = string.IsNullOrEmpty(strTime);
            m_ToggleSelect.gameObject.SetActive(bActive);
            m_AleadyUsed.SetActive(!bActive);
            if (!bActive)
                m_LabelTime.text = strTime;
        }
    }
}
