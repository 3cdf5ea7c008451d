/*
 * Level-up popup that, each time it is enabled, shows the new level, the score bonus rate of the
 * current level and the money and cash reward, then refreshes the lobby's item slots.
 */
using UnityEngine;

public class UI_LevelUp : MonoBehaviour
{
    public UILabel m_Levelup;
    public UILabel m_ExpBonusRate;
    public UILabel m_RewardValueMoney;
    public UILabel m_RewardValueCash;

    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
       Init();
    }
    private void Init()
    {
        m_Levelup.text = Locale.Get("LevelUp", PlayerInfo.Instance.m_Level);
        m_ExpBonusRate.text = GameInfo.CurrentLevelInfo.scoreBonusRate.ToString() + "%";

        // The reward comes from table entry m_Level - 2: at level 5 entry 3 is read. At level 1
        // the reward labels keep their previous text.
        if (PlayerInfo.Instance.m_Level > 1)
        {
            m_RewardValueMoney.text = string.Format("{0:n0}", GameInfo.m_LevelTable[PlayerInfo.Instance.m_Level - 2].rewardValueMoney);
            m_RewardValueCash.text = string.Format("{0:n0}", GameInfo.m_LevelTable[PlayerInfo.Instance.m_Level - 2].rewardValueCash);
        }
        UI_OPMainLobby_Character.Instance.SetItemSlot();
    }

    public void Exit()
    {
        gameObject.SetActive(false);
    }
}
