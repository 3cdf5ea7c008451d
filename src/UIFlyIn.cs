/*
 * Plays animated banner text on three overlaid labels that share one colour gradient: skill names,
 * combo callouts and kill-streak callouts. ComboFlyIn and KillStreakFlyIn only act at fixed
 * milestone counts, where they show the banner through Fly_In_Streak and add bonus score. They do
 * nothing while a bonus is being set up or active, or while the special attack TheOne runs. A
 * skill voice clip lowers background music, and Update restores it after 0.5 unscaled seconds.
 * Update also forces a running FlyIn to finish fast during a fatality with camera size below 2.5
 * or during TheOne.
 */
using UnityEngine;

public class UIFlyIn : MonoBehaviour //플라이인 - 콤보,킬 수.
{
    public static UIFlyIn Instance;

    public UILabel Left_Label;
    public UILabel Right_Label;
    public UILabel Front_Label;

    public GameObject m_BarObj;
    public Animation m_Ani;

    bool m_bActive = true;
    bool m_bShow_Bar = true;
    float m_fCounter = 10;
    float m_fScale = 0.3f;
    float Y = 435;
    float X = 640;
    bool m_bStay_On_Screen = false;
    bool m_bBar_Behind = false;
    float m_fScale2 = 0;
    string m_say = string.Empty;
    string m_Text;

    public enum eLabelType
    {
        Skill,
        Nomal
    }
    public eLabelType m_LabelType;

    bool bSound;
    float fSoundBack;

    public int m_iBall_Count = 0;
    public int m_iRange_Streak = 0;

    void Awake()
    {
        Instance = this;
        // Replaces any inspector value with the first Animation found on this object or its
        // children.
        m_Ani = gameObject.GetComponentInChildren<UnityEngine.Animation>();
    }

	void Update ()
	{
        if (bSound)
        {
            // Uses unscaled time so the music comes back on schedule even during slow motion.
            fSoundBack -= Time.unscaledDeltaTime;
            if (fSoundBack <= 0)
            {
                bSound = false;
                BGMManager.Instance.SetBGMContorl(1);
            }
        }

        if (GameManager.Instance != null)
        {
            if ((GameManager.Instance.m_Hero.m_IsFatalityActive && TimeScaleManager.Instance.IsCameraSizeChange < 2.5f) || SpecialAttackManager.Instance.IsTheOneActive)
            {
                StopFlyIn();
            }
        }
	}

    /// <summary>
    /// Only records text, position and display flags. It does not start the animation.
    /// </summary>
    public void Fly_in(string text, string say, bool stay_on_screen)
    {
        m_Text = text;
        m_say = say;
        m_bStay_On_Screen = stay_on_screen;
        Y = 577;
        m_bShow_Bar = false;
    }

    // 라벨의 수를 늘렸기 때문에 나누어서 라벨에 색상 입히는 함수
    public void SetLabel(string text, eLabelType Type)
    {
        Left_Label.text = text;
        Right_Label.text = text;
        Front_Label.text = text;

		Color topColor;		topColor = new Color();
		Color botColor;		botColor = new Color();
		
		// Normal labels run yellow to red, and skill labels run green to black.
		switch (Type) {
			case eLabelType.Nomal :
				topColor = Color.yellow;
				botColor = Color.red;
				break;

			case eLabelType.Skill :
				topColor = Color.green;
				botColor = Color.black;
				break;
		}

		Left_Label.gradientTop = topColor;
		Left_Label.gradientBottom = botColor;

		Right_Label.gradientTop = topColor;
		Right_Label.gradientBottom = botColor;

		Front_Label.gradientTop = topColor;
		Front_Label.gradientBottom = botColor;
    }

    public void Fly_In_Skills(int index, string text)
    {
        if (gameObject.activeInHierarchy)
        {
            m_LabelType = eLabelType.Skill;
            SetLabel(text, m_LabelType);

            Left_Label.transform.localScale = new Vector2(2.5f, 2.5f);
            Right_Label.transform.localScale = new Vector2(2.5f, 2.5f);
            Front_Label.transform.localScale = new Vector2(1f, 1f);

            // Heal skills never get the slow-motion speed boost in SetAni.
            SetAni(text != "Heal");

            // An index of 0 plays no voice. Otherwise the voice clip at index - 1 is played, and
            // music is muted until the 0.5-second countdown in Update ends.
            if (index != 0)
            {
                BGMManager.Instance.SetBGMContorl(0f);
                SoundManager.Instance.SoundPlay("VoiceSkill", index - 1);
                bSound = true;
                fSoundBack = 0.5f;
            }
        }
    }

    public void Fly_In_Streak(string text, float scale)//스트릭텍스트, 확대지수,
    {
        m_LabelType = eLabelType.Nomal;
        SetLabel(text, m_LabelType);

        Left_Label.transform.localScale = new Vector2(scale, scale);
        Right_Label.transform.localScale = new Vector2(scale, scale);
        Front_Label.transform.localScale = new Vector2(scale, scale);

        SetAni();
    }

    public void Fly_in(string text)//비적용
    {
        m_Text = text;
        Y = 165;
    }

    void SetAni(bool bSet = true)
    {
        if (!m_BarObj.activeInHierarchy)
        {
            m_BarObj.SetActive(true);
        }

        if (m_Ani.IsPlaying("FlyIn"))
        {
            m_Ani.Stop();
        }

        // Normal speed is about 2.03 at 60 fps (2 + 2 × 0.0167). When timeScale is 0.9 or less and
        // bSet is true, the speed becomes 10.
        float speed = 2 + 2 * Time.unscaledDeltaTime;
        if (Time.timeScale <= 0.9f && bSet)
        {
            speed = 10f;
        }

        m_Ani.animation["FlyIn"].speed = speed;
        m_Ani.Play("FlyIn");
    }

    void StopFlyIn()
    {
        if (m_Ani.IsPlaying("FlyIn"))
        {
            // Setting the speed to 100 makes the current FlyIn play out almost at once, rather
            // than being cut off.
            m_Ani.animation["FlyIn"].speed = 100;
        }
    }

    public void ClearFlyIn()
    {
        Left_Label.text = string.Empty;
        Right_Label.text = string.Empty;
        Front_Label.text = string.Empty;

        m_BarObj.SetActive(false);
    }

    //콤보, 킬스트릭 전용 코드입니다.
    public void ComboFlyIn(int iComboCount)
    {
        if (BonusManager.IsSetup == false && BonusManager.IsActive == false && !SpecialAttackManager.Instance.IsTheOneActive)
        {
            string strText =null;
            float fScale =0;
            float fBonusScore = 0;

            // Combo milestones are 5, 10, 15, 20 and 25. For example, 10 shows "ULTRA COMBO" at
            // scale 2.7 and adds 50 bonus score. Any other count shows nothing.
            if (iComboCount == 5)
            {
                strText = "SUPER COMBO";
                fScale = 2.6f;
                fBonusScore = 25f;
            }
            if (iComboCount == 10)
            {
                strText = "ULTRA COMBO";
                fScale = 2.7f;
                fBonusScore = 50f;
            }
            if (iComboCount == 15)
            {
                strText = "MASTER COMBO";
                fScale = 2.8f;
                fBonusScore = 100f;
            }
            if (iComboCount == 20)
            {
                strText = "GODLY COMBO";
                fScale = 2.9f;
                fBonusScore = 250f;
            }
            if (iComboCount == 25)
            {
                strText = "IMPOSSIBLE COMBO";
                fScale = 3f;
                fBonusScore = 500f;
            }

            if (iComboCount == 5 || iComboCount == 10 || iComboCount == 15 || iComboCount == 20 || iComboCount == 25)
            {
                Fly_In_Streak(strText, fScale);
                RewardManager.Instance.AddBonusScore(fBonusScore);
            }
        }
    }

    public void KillStreakFlyIn(int iKillCount)
    {
        if (BonusManager.IsSetup == false && BonusManager.IsActive == false && !SpecialAttackManager.Instance.IsTheOneActive)
        {
            string strText = "KILL STREAK ";
            float fScale = 0;
            // The bonus equals the kill count. For example, 50 kills shows "KILL STREAK 50" at
            // scale 2.8 and adds 50. Only 10, 25, 50, 100, 250 and 500 trigger it.
            float fBonusScore = iKillCount;

            if (iKillCount == 10)
            {
                fScale = 2.6f;
            }
            if (iKillCount == 25)
            {
                fScale = 2.7f;
            }
            if (iKillCount == 50)
            {
                fScale = 2.8f;
            }
            if (iKillCount == 100)
            {
                fScale = 2.9f;
            }
            if (iKillCount == 250)
            {
                fScale = 3f;
            }
            if (iKillCount == 500)
            {
                fScale = 3.1f;
            }

            if (iKillCount == 10 || iKillCount == 25 || iKillCount == 50 || iKillCount == 100 || iKillCount == 250 || iKillCount == 500)
            {
                Fly_In_Streak(strText + iKillCount.ToString(), fScale);
                RewardManager.Instance.AddBonusScore(fBonusScore);
            }
        }
    }

    public void Clear_Ball_Count()
    {
        m_iBall_Count = 0;
    }

    public void Clear_Range_Streak_Count()
    {
       m_iRange_Streak = 0;
    }
}
