/*
 * Shows one mailbox message row and claims it through the server. The mailbox assigns
 * m_MessageInfo after cloning the row, and the next Update fills the row once. On a successful
 * claim the row asks the mailbox to refresh player data for the gift type, rebuild its list and
 * update the lobby's message count, then shows a popup. A failed claim opens a one-button error
 * popup that quits the application on OK.
 */
using UnityEngine;
using System;

public class UI_MessageInfo : MonoBehaviour
{
    public CustomNetwork.MessageInfo m_MessageInfo;
    public GameObject m_UI_Mail;
    public GameObject m_SkillItem;
    public GameObject m_EtcItem;
    public UISprite m_Message_Icon;
    public UILabel m_Message_IconAmount;
    public UILabel m_Message_NickName;
    public UILabel m_Message_Text;
    public UILabel m_Message_LimitTime;
    public GameObject m_MessageGetReward;
    public GameObject m_MessageDelete;
    public bool m_bSuccess = false;
    public float m_Count = 0;
    private bool bStartInfo = true;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // SetInfo runs once, on the first frame after m_MessageInfo is assigned; later changes to
        // it are not shown.
        if (m_MessageInfo != null)
        {
            if(bStartInfo)
            {
                bStartInfo = false;
                SetInfo();
            }
        }
    }

    void OnDisable()
    {
    }

    public void SetInfo()
    {
        if(m_MessageInfo != null)
        {
            m_SkillItem.SetActive(false);
            m_EtcItem.SetActive(false);

            // The temp1, Item and temp2 gift types are shown in the item slot using the item
            // table; every other type is shown as an icon with an amount.
            if(m_MessageInfo.giftType != (int)UIAtlasManager.eType.temp1 && m_MessageInfo.giftType != (int)UIAtlasManager.eType.Item && m_MessageInfo.giftType != (int)UIAtlasManager.eType.temp2)
            {
                m_EtcItem.SetActive(true);

                // Only instant items pass itemID to choose a specific icon; other types use the
                // icon of the type alone.
                if (m_MessageInfo.giftType == (int)UIAtlasManager.eType.InstantItem)
                {
                    UIAtlasManager.Instance.SetIconName(m_Message_Icon, (UIAtlasManager.eType)m_MessageInfo.giftType, m_MessageInfo.itemID);
                }
                else
                {
                    UIAtlasManager.Instance.SetIconName(m_Message_Icon, (UIAtlasManager.eType)m_MessageInfo.giftType);
                }

                m_Message_IconAmount.text = m_MessageInfo.amount.ToString();
            }
            else
            {
                m_SkillItem.SetActive(true);
                UISlot StanceSlot = m_SkillItem.GetComponent<UISlot>();
                GameInfo.ItemInfo Info = GameInfo.m_ItemTable[m_MessageInfo.itemID.ToString()];
                StanceSlot.Set(Info);
            }

            // A message without a nickname is shown with the localized "GM" sender name.
            if(m_MessageInfo.nickname == null)
            {
                m_Message_NickName.text = Locale.Get("GM");
            }
            else
            {
                m_Message_NickName.text = m_MessageInfo.nickname;
            }

            m_Message_Text.text = Locale.Get(m_MessageInfo.text);
            // receiveLimitTime is counted in seconds from now in local time: 3600 shows the time
            // one hour ahead.
            m_Message_LimitTime.text = "LimitTime: " + DateTime.Now.AddSeconds(m_MessageInfo.receiveLimitTime).ToString("yyyy-MM-dd HH:mm:ss") + " " + Locale.Get("EndTime");

            m_MessageGetReward.SetActive(true);
            m_MessageDelete.SetActive(false);
        }
    }
    /// <summary>
    /// Claiming and deleting send the same claim request; only the text of the completion popup
    /// differs.
    /// </summary>
    public void GetMessage()
    {
        GetMessageReward(Locale.Get("ResultOk"));
    }

    public void DeleteMessage()
    {
        GetMessageReward(Locale.Get("DeleteMessage"));
    }

    public void GetMessageReward(string _Word)
    {
        PlayerInfo.Instance.MessageReceive(m_MessageInfo.messageID, (HttpNetwork.Packet p, bool success) =>
        {
            if (success)
            {
                UI_Mail MailCS = m_UI_Mail.GetComponent<UI_Mail>();
                MailCS.RefreshInfo(m_MessageInfo.giftType);
                // SetGridClear destroys this row too, and Unity defers that destruction to the end
                // of the frame, so the rest of this callback still runs.
                MailCS.SetGridClear();
                MailCS.SetMailList();

                UIManager.Instance.OpenCompletePopUp(_Word);
                UI_OPMainLobby_Character.Instance.SetMessageCount(false);
            }
            else
            {
                UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, (CheckOk) =>
                {
                    if (CheckOk) Application.Quit();
                });
            }
        });
    }
}
