/*
 * Shows one row of the mission window, either a daily mission or an achievement, and claims its
 * reward. Each Set overload stores one source, clears the other and redraws, so SetInfo's two
 * halves never both act. Progress at or above the target marks the row as successful, switches its
 * button sprite and lets OnClickReward send the claim. A successful claim shows a popup and makes
 * the parent window rebuild its list; a failure shows the error without quitting.
 */
using UnityEngine;

public class UI_MissionInfo : MonoBehaviour
{
    public UI_Mission m_UI_Mission;
    public UISprite m_Mission_Icon;
    public UILabel m_Mission_Desc;
    public UILabel m_Mission_CountMax;
    public UISprite m_Mission_Reward_Icon;
    public UILabel m_Mission_Reward_Money;
    public UISprite m_MissionButtion_Icon;

    private GameInfo.DailyMissionInfo m_DailyMission = null;
    private MissionManager.Mission m_Mission = null;
    private GameInfo.AchievementInfo m_AchieveInfo = null;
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
        // For a mission row, SetInfo runs once more on the first frame after Set.
        if (m_Mission != null)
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

    public void Set(GameInfo.AchievementInfo info)
    {
        m_AchieveInfo = info;
        m_Mission = null;
        SetInfo();
    }

    public void Set(MissionManager.Mission info)
    {
        m_AchieveInfo = null;
        m_Mission = info;
        SetInfo();
    }

    public void SetInfo()
    {
        SetMissionInfo();
        SetAchieveInfo();
    }

    void SetMissionInfo()
    {
        if(m_Mission != null)
        {
            m_DailyMission = m_Mission.m_Info;
            m_bSuccess = m_Mission.m_bSuccess;
            m_Count = m_Mission.m_Count;

            m_Mission_Icon.spriteName = UIAtlasManager.Instance.GetMissionIcon(m_DailyMission.missionType1);
            m_Mission_Desc.text = m_DailyMission.localizedDesc;
            // Progress is capped at the target: a count of 7 with a target of 5 shows "5/5" and
            // counts as success.
            if ((int)m_Count >= m_DailyMission.targetValue)
            {
                m_Count = m_DailyMission.targetValue;
                m_bSuccess = true;
            }
            m_Mission_CountMax.text = string.Format("{0}/{1}", m_Count, m_DailyMission.targetValue);      

            m_Mission_Reward_Icon.spriteName = UIAtlasManager.Instance.GetMissionIconReward(m_DailyMission.rewardType);
            m_Mission_Reward_Icon.gameObject.SetActive(true);

            // For these three reward types rewardValue1 is an item table key, and the item's
            // localized name is shown instead of a number.
            if (m_DailyMission.rewardType == "Mystique" || m_DailyMission.rewardType == "Artifact" || m_DailyMission.rewardType == "Stance")
            {
                GameInfo.ItemInfo Info = GameInfo.m_ItemTable[m_DailyMission.rewardValue1.ToString()];

                m_Mission_Reward_Money.text = Locale.Get(Info.name);
            }
            else
            {
                m_Mission_Reward_Money.text = m_DailyMission.rewardValue1.ToString();
            }

            UIButton mButton = m_MissionButtion_Icon.GetComponent<UIButton>();
            // The button sprite switches to the claimable look when the mission is complete.
            if (m_bSuccess)
            {
                mButton.normalSprite = "02_Store__Kungfu_Btn_Buy";
                m_MissionButtion_Icon.spriteName = "02_Store__Kungfu_Btn_Buy";
            }
            else
            {
                mButton.normalSprite = "02_PupUp_Btn_Store_02";
                m_MissionButtion_Icon.spriteName = "02_PupUp_Btn_Store_02";
            }
        }
    }

    private void SetAchieveInfo()
    {
        if (m_AchieveInfo != null)
        {
            // Progress is read from AchieveManager without changing it; reaching the step counts
            // as success.
            m_Count = AchieveManager.CheckAchievement(m_AchieveInfo, false);
            m_bSuccess = (m_Count >= m_AchieveInfo.step);

            m_Mission_Icon.spriteName = m_AchieveInfo.icon;
            m_Mission_Desc.text = "[" + Locale.Get(m_AchieveInfo.name) + "]\n" + Locale.Get(m_AchieveInfo.desc, m_AchieveInfo.step);
            // The shown count is capped at the step: 12 of 10 shows "10/10".
            m_Mission_CountMax.text = string.Format("{0}/{1}", (m_bSuccess ? m_AchieveInfo.step : m_Count), m_AchieveInfo.step);

            UIAtlasManager.Instance.SetIconName(m_Mission_Reward_Icon, UIAtlasManager.eType.Cash); 
            // Once the reward is claimed, the cash icon is hidden and a localized complete text
            // replaces the amount.
            m_Mission_Reward_Icon.gameObject.SetActive(!m_AchieveInfo.bIsDone);
            m_Mission_Reward_Money.text = m_AchieveInfo.bIsDone ? Locale.Get("~Complete") : m_AchieveInfo.reward.ToString();

            UIButton mButton = m_MissionButtion_Icon.GetComponent<UIButton>();
            // The claimable button sprite shows only when the step is reached and the reward is
            // not yet claimed.
            mButton.normalSprite = (m_AchieveInfo.bIsDone || !m_bSuccess) ? "02_PupUp_Btn_Store_02" : "02_Store__Kungfu_Btn_Buy";
            m_MissionButtion_Icon.spriteName = (m_AchieveInfo.bIsDone || !m_bSuccess) ? "02_PupUp_Btn_Store_02" : "02_Store__Kungfu_Btn_Buy";
        }
    }

    public void OnClickReward()
    {
        // Both claim methods are called, but only the one matching the stored source sends a
        // request.
        if (m_bSuccess)
        {
            GetMissionReward();
            GetAchieveReward();
        }
    }

    void GetMissionReward()
    {
        if (m_Mission != null)
        {
            PlayerInfo.Instance.Mission(m_Mission.m_missionID, (HttpNetwork.Packet p, bool success) =>
            {
                if (success)
                {
                    UIManager.Instance.OpenCompletePopUp(Locale.Get("~MissionOK"));
                    // A claimed daily mission also advances the Mission achievement by one before
                    // the mission is removed and the list rebuilt.
                    AchieveManager.AddAchievementStep(AchieveManager.eType.Mission, 1, false);
                    MissionManager.Instance.RemoveMission(m_Mission);
                    gameObject.SetActive(false);
                    m_UI_Mission.SetGridClear();
                    m_UI_Mission.SetMissionList();
                }
                else
                {
                    UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
                }
            });
        }
    }

    void GetAchieveReward()
    {
        // Achievements whose reward is already claimed send no request.
        if (m_AchieveInfo != null && !m_AchieveInfo.bIsDone)
        {
            PlayerInfo.Instance.AchievementReward(m_AchieveInfo.index, (HttpNetwork.Packet p, bool success) =>
            {
                if (success)
                {
                    string Msg = Locale.Get("~AchieveOK");
                    UIManager.Instance.OpenCompletePopUp(Msg);
                    m_UI_Mission.SetGridClear();
                    m_UI_Mission.SetAchieveList();
                }
                else
                {
                    UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
                }
            });
        }
    }
}
