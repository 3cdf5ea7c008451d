/*
 * Shows one notice row: after m_NoticeInfos is assigned, the next Update fills the labels once
 * with a fixed sender, the title and the creation date, and ViewNotice opens the notice's url.
 */
using UnityEngine;

public class UI_NoticeInfo : MonoBehaviour
{
    public PlayerInfo.NoticeInfo m_NoticeInfos;
    public GameObject m_UI_Mail;
    public UISprite m_Notice_Icon;
    public UILabel m_Notice_NickName;
    public UILabel m_Notice_Text;
    public UILabel m_Notice_LimitTime;
    public GameObject m_NoticeGetReward;
    public GameObject m_NoticeDelete;

    private bool bStartInfo = true;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // SetInfo runs once, on the first frame after m_NoticeInfos is assigned; later changes to
        // it are not shown.
        if (m_NoticeInfos != null)
        {
            if (bStartInfo)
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
        if (m_NoticeInfos != null)
        {
            m_Notice_NickName.text = "System";
            m_Notice_Text.text = m_NoticeInfos.title;
            // The creation date is shown as year-month-day with 24-hour time.
            m_Notice_LimitTime.text = m_NoticeInfos.createDate.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }

    public void ViewNotice()
    {
        // Opens the notice's url through Application.OpenURL, which leaves the app to show the
        // page.
        Application.OpenURL(m_NoticeInfos.url);
    }
}
