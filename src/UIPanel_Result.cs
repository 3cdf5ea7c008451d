/*
 * Runs the end-of-game result screen. Enabling it resets the labels and hides the bonus panels
 * through Init, then plays the clear or fail title and marks; survival is always shown as a clear.
 * Each frame, Update counts the score label up from 0 in steps of RewardScore/40. On reaching the
 * target, SetReward totals the stage, box and grade bonuses from UIPanel_ResultControl's result
 * packet, the final money and experience are shown, and the OK button appears. Result_OK resets
 * the screen and hands control to UIManager.
 */
using UnityEngine;

public class UIPanel_Result : MonoBehaviour {
	public static UIPanel_Result Instance;

	public UILabel m_GameScore_Label;
	public UILabel m_GameMoney_Label;
	public UILabel m_GameExp_Label;
    public UILabel m_LevelBonusEXP_Label;

	public GameObject m_ResultOKBtn;
	public GameObject m_ClearMark;
	public GameObject m_FailMark;
	public GameObject m_ClearTitle;
	public GameObject m_FailTitle;

	//Ani
	public GameObject m_ClearAni;

	/// <summary>
	/// Number of count-up steps: e.g. RewardScore 1000 gives steps of 25, which take about 40
	/// frames.
	/// </summary>
	private float m_Score_DivisionNum = 40f;
	private bool m_bGameScore_Label_Ani;
	private int m_Score_AddNum;
	private float m_fStart_Score;

	//BoxReward
	public GameObject m_BoxExp;
	public GameObject m_BoxMoney;
	public GameObject m_LevelExp;
	public GameObject m_LevelMoney;
	public UILabel m_BoxExp_Label;
	public UILabel m_BoxMoney_Label;
	public UILabel m_LevelExp_Label;
	public UILabel m_LevelMoney_Label;
	private float m_fAddExpStage;
	private float m_fAddMoneyStage;

	private Animation ClearAni;


    void Start() {
        // Instance is set in Start, so it stays null until this object's first Start has run.
        Instance = this;
    }
       
	// Update is called once per frame
	void Update () {
		if(m_bGameScore_Label_Ani){
			// The last step can overshoot the target; the final branch rewrites the label with the
			// exact score and thousands separators.
			if(RewardManager.Instance.RewardScore > m_fStart_Score){
				m_fStart_Score += m_Score_AddNum;
				m_GameScore_Label.text = m_fStart_Score.ToString();
			}else{
				SetReward ();
                MissionManager.Instance.CheckInGameMission(MissionManager.eMissionType2.Score, null);
				m_bGameScore_Label_Ani = false;
				m_GameScore_Label.text = string.Format("{0:n0}", RewardManager.Instance.RewardScore);
				m_GameMoney_Label.text = (m_fAddMoneyStage + RewardManager.Instance.RewardMoney).ToString();

				// Shown experience is the stage bonuses plus RewardExp, forced to 0 in survival
				// when the tutorial's survival flag is also set.
				int tempExp = (int) m_fAddExpStage + RewardManager.Instance.RewardExp;
				if(TutorialUICustom.Instance.m_bSuvival){
					if(GameMode.IsSuvival){
						tempExp = 0;
					}
				}
				m_GameExp_Label.text =  tempExp.ToString();

				m_ResultOKBtn.SetActive (true);
			}
		}
	}

	void OnEnable () {
		SetResult ();
		SetResultAni ();
	}

	public void Init(){
		m_bGameScore_Label_Ani = true;
		m_Score_AddNum = (int) (RewardManager.Instance.RewardScore / m_Score_DivisionNum);
		m_fStart_Score = 0;
		// A score under 40 gives a step of 0 that could never reach the target, so the count
		// starts at the target and finishes on the next frame.
		if (m_Score_AddNum == 0) {
			m_fStart_Score = RewardManager.Instance.RewardScore;
		}
		m_GameScore_Label.text = "0";
		m_GameMoney_Label.text = "0";
		m_GameExp_Label.text = "0";

        m_LevelBonusEXP_Label.text = GameInfo.CurrentLevelInfo.scoreBonusRate.ToString() + "%";

		m_ResultOKBtn.SetActive (false);

		InitRewardBox ();
	}

	public void InitRewardBox(){
		m_BoxExp.SetActive (false);
		m_BoxMoney.SetActive (false);
		m_LevelExp.SetActive (false);
		m_LevelMoney.SetActive (false);


	}

	public void SetResultAni () {
		ClearAni = m_ClearAni.GetComponent<Animation>();
		if(!GameMode.IsSuvival){
			m_ClearMark.SetActive(GameManager.Instance.GameWin);
			m_ClearTitle.SetActive(GameManager.Instance.GameWin);
			
			m_FailMark.SetActive(!GameManager.Instance.GameWin);
			m_FailTitle.SetActive (!GameManager.Instance.GameWin);
			m_ClearAni.SetActive (GameManager.Instance.GameWin);

			if(GameManager.Instance.GameWin){
				Animation title = m_ClearTitle.GetComponent <Animation>();
				title.Play ("panel_cleareffect");
				// This branch always plays the StarEffect3 clip.
				string aniStr = "StarEffect" + 3;
				ClearAni.Play (aniStr);
			}else{

				Animation title = m_FailTitle.GetComponent <Animation> ();
				title.Play ("panel_faileffect");
			}
		}else{
			m_ClearMark.SetActive(true);
			m_FailMark.SetActive(false);
			
			m_ClearTitle.SetActive(true);
			Animation title = m_ClearTitle.GetComponent <Animation>();
			title.Play ("panel_cleareffect");
			m_FailTitle.SetActive (false);
			m_ClearAni.SetActive (false);
		}
	}

	public void SetBoxMoney () {
		// Reads the packet's single box reward. Money only adds to the money total; experience
		// also shows the box experience panel with its amount. Other types add nothing.
		int type = UIPanel_ResultControl.Instance.m_GameResultPacket.reward.type;

        if(type == (int)CustomNetwork.REWARD_TYPE.MONEY) {
            m_fAddMoneyStage += UIPanel_ResultControl.Instance.m_GameResultPacket.reward.amount;
        }else if(type == (int)CustomNetwork.REWARD_TYPE.EXP) {
            m_BoxExp.SetActive(true);
            m_BoxExp_Label.text = UIPanel_ResultControl.Instance.m_GameResultPacket.reward.amount.ToString();
            m_fAddExpStage += UIPanel_ResultControl.Instance.m_GameResultPacket.reward.amount;
        }
		
	}

	public void SetReward () {
		// Totals and labels are zeroed first so that repeated calls don't accumulate.
		InitRewardBox ();

		//BonusInit
		m_BoxExp_Label.text = string.Empty;
		m_BoxMoney_Label.text = string.Empty;
		m_LevelExp_Label.text = string.Empty;
		m_LevelMoney_Label.text = string.Empty;
		m_fAddMoneyStage = 0;
		m_fAddExpStage = 0;


		if(GameManager.Instance.GameWin){
			SetBoxMoney ();

            int lExp = 0;
            int lMoney = 0;

            // Grade rewards are summed by type; only experience gets its own panel, while money
            // just adds to the total.
            foreach(CustomNetwork.GameResultGradeReward result in UIPanel_ResultControl.Instance.m_GameResultPacket.gradeReward) {
                if(result.type == (int)CustomNetwork.REWARD_TYPE.MONEY) {
                    lMoney += result.amount;
                } else if(result.type == (int)CustomNetwork.REWARD_TYPE.EXP) {
                    lExp += result.amount;
                }
            }
            
            if(lMoney != 0) {
                m_fAddMoneyStage += lMoney;
            }

            if(lExp != 0) {
                m_LevelExp.SetActive(true);
                m_LevelExp_Label.text = lExp.ToString();
                m_fAddExpStage += lExp;
            }
		}

		// In survival the box reward is added even without a win (a win added it above).
		if(GameMode.IsSuvival && !GameManager.Instance.GameWin) {
			SetBoxMoney ();
		}

		if(!GameMode.IsSuvival) {
			// Stage rewards come from Config's entry for the current wave, and a loss divides them
			// by 2.
			int denominator = 1;
			if(!GameManager.Instance.GameWin) {
				denominator = 2;
			}
            
			m_fAddMoneyStage += Config.m_Stages[Config.Instance.wave].rewardValue1 / denominator;
			m_fAddExpStage += Config.m_Stages[Config.Instance.wave].rewardValue2 / denominator;
		}
	}



    public void SetResult () {
        // Delegates to Init; called on enable before the title animations start.
        Init();
    }

	public void Result_OK () {
		// Init re-arms the score count-up and hides the OK button before UIManager handles the
		// close.
		Init();
		UIManager.Instance.Result_OK ();
	}
}
