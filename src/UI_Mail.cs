/*
 * Mailbox window that asks the server for the player's messages each time it opens, builds one row
 * per message from a template and shows the notice text. Rows are destroyed when the window closes
 * or after a claim, then the list is requested again. GetMessageAll claims every listed message in
 * one request and refreshes the player data for each row's gift type. Any failed request opens a
 * one-button error popup that quits the application on OK.
 */
using UnityEngine;

public class UI_Mail : MonoBehaviour
{
    public enum eType
    {
        Mail = 0,
        GMText = 1,
    }

    public eType m_Type = eType.Mail;

    public UILabel m_MessageTitleLable;
    public UILabel m_NoticeTitleLable;

    public GameObject m_MessageItem;
    public GameObject m_MessageItem_Panel;

    public GameObject m_NoticeItem;
    public GameObject m_NoticeItem_Panel;
    public UIToggle m_MessageToggle;
    public UIToggle m_NoticeToggle;
    public UILabel m_LabelNotice;

    private static UI_Popup.Callback po;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDisable()
    {
        SetGridClear();
    }

    void OnEnable()
    {
        if(m_Type == eType.Mail)
        {
            // In Mail mode the message tab is set as the starting tab each time the window opens.
            m_MessageToggle.startsActive = true;
        }

        SetMailList();
        SetNoticeList();
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so each panel's childCount stays the same while
    /// its loop runs.
    /// </summary>
    public void SetGridClear()
    {
        if(m_MessageItem_Panel.transform.childCount > 0)
        {
            for (int i = 0; i < m_MessageItem_Panel.transform.childCount; ++i)
            {
                Destroy(m_MessageItem_Panel.transform.GetChild(i).gameObject);
            }
        } 
        
        if(m_NoticeItem_Panel.transform.childCount > 0)
        {
            for (int i = 0; i < m_NoticeItem_Panel.transform.childCount; ++i)
            {
                Destroy(m_NoticeItem_Panel.transform.GetChild(i).gameObject);
            }
        }
    }

    public void SetMailList()
    {
        CustomNetwork.MESSAGELIST MessageInfo = null;
        m_MessageTitleLable.text = Locale.Get("MessageBox");

        PlayerInfo.Instance.MessageList((HttpNetwork.Packet p, bool success) =>
        {
            if (success)
            {
                // The player's message count is updated from every successful reply, even one that
                // arrives after the window has closed.
                MessageInfo = (CustomNetwork.MESSAGELIST)p;

                PlayerInfo.Instance.m_MesssageCount = MessageInfo.messages.Length;
                // A mailbox closed before the answer came lists nothing; it asks again when it opens.
                if (!gameObject.activeInHierarchy) return;

                // The template is activated so that its clones start active, then deactivated
                // after the loop so that only the clones show.
                m_MessageItem.SetActive(true);
                UIGrid grid = m_MessageItem_Panel.GetComponent<UIGrid>();

                for (int i = 0; i < MessageInfo.messages.Length; ++i)
                {
                    GameObject item = Instantiate(m_MessageItem) as GameObject;

                    item.transform.parent = grid.transform;
                    item.transform.localPosition = Vector3.zero;
                    item.transform.localScale = Vector3.one;

                    UI_MessageInfo MessageCS = item.GetComponent<UI_MessageInfo>();
                    // The row fills its labels from this message in its own Update.
                    MessageCS.m_MessageInfo = MessageInfo.messages[i];
                }

                m_MessageItem.SetActive(false);
                grid.repositionNow = true;
                UIManager.Instance.UIGridResetPosition(grid);

                // With zero messages the title keeps its plain text; with 3 it reads
                // "MessageBox(3)" in the current locale.
                if (MessageInfo.messages.Length > 0)
                {
                    m_MessageTitleLable.text = Locale.Get("MessageBox") + "(" + MessageInfo.messages.Length.ToString() + ")";
                }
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
    public void SetNoticeList()
    {
        m_LabelNotice.text = PlayerInfo.Instance.m_NoticeText;
    }

    public void RefreshInfo(int iGiftType)
    {
        // Gift type 0 refreshes nothing; any other value is passed on as a UIAtlasManager.eType.
        if(iGiftType != 0)
        {
            PlayerInfo.Instance.RefreshInfo((UIAtlasManager.eType)iGiftType);
        }
    }

    public void GetMessageAll()
    {
        // The request is sent only when at least one message row is listed.
        if (m_MessageItem_Panel.transform.childCount > 0)
        {
            PlayerInfo.Instance.MessageReceiveAll((HttpNetwork.Packet p, bool success) =>
            {
                if (success)
                {
                    if(m_MessageItem_Panel.transform.childCount > 0)
                    {
                        // Player data is refreshed once per row, so the same gift type may be
                        // refreshed several times.
                        for (int i = 0; i < m_MessageItem_Panel.transform.childCount; ++i)
                        {
                            UI_MessageInfo MessageInfo = m_MessageItem_Panel.transform.GetChild(i).gameObject.GetComponent<UI_MessageInfo>();
                            RefreshInfo(MessageInfo.m_MessageInfo.giftType);
                        }
                    }                

                    UIManager.Instance.OpenCompletePopUp(Locale.Get("ResultOk"));
                    // The list is cleared and requested again so the claimed messages disappear.
                    SetGridClear();
                    SetMailList();
                    UI_OPMainLobby_Character.Instance.SetMessageCount(true);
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
}
