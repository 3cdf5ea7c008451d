/*
 * Drives the lobby's top bar. Once player data is loaded and the player is logged in, the first
 * Update runs Init to seed the displayed level and experience fraction, and every later frame runs
 * UpdateInfo to copy money, cash, level and stamina from PlayerInfo into the labels and sprites.
 * The level gauge is animated rather than set: UpdateLevel moves a locally held level and fill
 * toward PlayerInfo's values and opens the level-up panel for each level crossed. ShowNotice and
 * OnclickHideNotice chain the notice panel into UIManager's attendance check.
 */
using UnityEngine;

public class UIMainLobbyBG : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake to whichever instance woke last; UpdateStaminaLabel calls through it.
    /// </summary>
    public static UIMainLobbyBG Instance;

    public UILabel m_LevelLabel;
    public UISprite m_LevelGauge;
    public UILabel m_LevelText;
    public UILabel m_MoneyLabel;
    public UILabel m_CashLabel;

    public UISprite[] m_StaminasSprite;
    public UILabel m_StaminaTimeLabel;

    /// <summary>
    /// Displayed level, which trails PlayerInfo.m_Level while the gauge animates; the fill is a
    /// 0..1 fraction of that level's nextExp.
    /// </summary>
    private int m_iLevel;
    private float m_fExpFillAmount;
    public GameObject m_LevelUP_Panel;

    public GameObject m_PanelNotice;
    public UILabel m_LabelNotice;

    /// <summary>
    /// Stays true until the first frame with loaded, logged-in data, so Init runs once before
    /// UpdateInfo takes over.
    /// </summary>
    private bool m_bStart = true;



    void Awake() {
        Instance = this;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(PlayerInfo.Instance.IsDataLoaded() && PlayerInfo.Instance.m_bIsLogined) {
            if(m_bStart) {
                m_bStart = false;
                Init();
            } else {
                UpdateInfo();
            }

            // The lobby music is requested again every frame unless the world map or the store
            // screen is active.
            if(!UIManager.Instance.m_Lobby_WorldMap.activeSelf && !UIManager.Instance.m_Lobby_GameStore.activeSelf) {
                BGMManager.Instance.SetLobbyBGM();
            }
        }
    }

    public void Init() {
        m_iLevel = PlayerInfo.Instance.m_Level;
        if(GameInfo.IsLoaded) {
            // When GameInfo isn't loaded the fill stays 0, and UpdateLevel then animates the gauge
            // up from empty.
            m_fExpFillAmount = (float)PlayerInfo.Instance.m_Exp / (float)GameInfo.GetLevelInfo(m_iLevel).nextExp;
        }

        // Formats 0 for the timer label; the call also redraws the stamina icons.
        UpdateStaminaLabel(Util.StaminaLabelToString(0));
    }

    private void UpdateInfo() {
        m_MoneyLabel.text = PlayerInfo.Instance.m_Money.ToString();
        m_CashLabel.text = PlayerInfo.Instance.m_Cash.ToString();

        UpdateLevel();

        UpdateStaminaCount();

        if(UI_OPMainLobby_Character.Instance != null){
            UI_OPMainLobby_Character.Instance.SetPresentLable();
        }
    }

    public void UpdateLevel() {
        float fTempExpFill = (float)PlayerInfo.Instance.m_Exp / (float)GameInfo.GetLevelInfo(m_iLevel).nextExp;
        // Example: at level 5 with 30 of 100 exp and a shown fill of 0.1, the fill rises by
        // deltaTime each frame and is clamped to 0.3 once it reaches it. If PlayerInfo is already
        // at level 6, the fill climbs to 1, the shown level steps to 6, the fill resets to 0 and
        // the level-up panel opens, and the climb continues toward the new fraction.
        if(m_iLevel != PlayerInfo.Instance.m_Level || m_fExpFillAmount < fTempExpFill) {
           
            m_fExpFillAmount += Time.deltaTime;
            if(m_iLevel != PlayerInfo.Instance.m_Level && m_fExpFillAmount >= 1f) {
                m_iLevel++;
                m_fExpFillAmount = 0f;
                m_LevelUP_Panel.SetActive(true);
            }

            if(m_iLevel == PlayerInfo.Instance.m_Level && m_fExpFillAmount >= fTempExpFill) {
                m_fExpFillAmount = fTempExpFill;
            }
        }

        m_LevelLabel.text = m_iLevel.ToString();
        m_LevelGauge.fillAmount = m_fExpFillAmount;
        // The percentage is truncated, e.g. a fill of 0.456 shows 45%.
        m_LevelText.text = ((int)(m_LevelGauge.fillAmount * 100)).ToString() + "%";
    }

    public void UpdateStaminaLabel(string str) {
        // Goes through the static Instance rather than this object, so the icons redrawn are those
        // of the last-awakened lobby bar.
        Instance.UpdateStaminaCount();
        m_StaminaTimeLabel.text = str;
    }

    /// <summary>
    /// Writes the level text directly, bypassing the gauge animation; UpdateInfo rewrites this
    /// label on every later frame.
    /// </summary>
    public void UpdateLevel(string le) {
        m_LevelLabel.text = le;
    }

    public void UpdateMoney(string mo) {
        m_MoneyLabel.text = mo;
    }

    public void UpdateCash(string ca) {
        m_CashLabel.text = ca;
    }

    public void UpdateStaminaCount() {
        // Every slot up to the maximum first gets the "04" sprite, then the first min(stamina,
        // max) slots get the "03" sprite; e.g. stamina 7 with max 5 switches all five.
        for(int i = 0; i < PlayerInfo.Instance.m_StaminaMax; ++i) {
            m_StaminasSprite[i].spriteName = "Main_Top_Icon_04";
        }

        int iStaminaCount = 0;
        if(PlayerInfo.Instance.m_Stamina <= PlayerInfo.Instance.m_StaminaMax) {
            iStaminaCount = PlayerInfo.Instance.m_Stamina;
        }
        else {
            iStaminaCount = PlayerInfo.Instance.m_StaminaMax;
        }

        for(int i = 0; i < iStaminaCount; ++i) {
            m_StaminasSprite[i].spriteName = "Main_Top_Icon_03";
        }
    }

	//CheatButton
	public void Cheat_Money () {
		string localeText = Locale.Get("BuyMoney", 10000);
		// Money is added only after the player confirms the two-button popup, and a success popup
		// follows.
		UIManager.PopupDialog.OpenTwoBtnPopup(localeText, isOk => {
			if(isOk) {
				PlayerInfo.Instance.AddMoney(10000);
				string str = Locale.Get("BuyMoneySuccess",10000);
				UIManager.PopupDialog.OpenOneBtnPopup(str);
			}
		});
	}

	public void Cheat_Cash () {
		// The prompt shows the amount of the first shop table entry, and confirming starts an
		// in-app purchase of that entry's product with no callback.
		string locKey = Locale.Get("BuyCash", int.Parse(GameInfo.m_ShopInfoTable[0].amount));
		UIManager.PopupDialog.OpenTwoBtnPopup(locKey, isOk  => {
			if(isOk){
				IABManager.PurchaseProduct(GameInfo.m_ShopInfoTable[0].productID, null);
			}
		});
	}

	public void Cheat_Level () {
        // Adds 100 experience without a prompt; the gauge animation picks it up on later frames.
        PlayerInfo.Instance.AddExp(100);
    }

	public void Cheat_Stamina () {
		string locKey = Locale.Get("BuyStamina", 1);
		UIManager.PopupDialog.OpenTwoBtnPopup(locKey, isOk => {
			if(isOk){
				PlayerInfo.Instance.AddStamina(1);
				string str = Locale.Get("BuyStaminaSuccess", 1);
				UIManager.PopupDialog.OpenOneBtnPopup(str);
			}
		});
	}

    public void ShowNotice() {
        // Shows the pending notice or, when none is pending, goes straight to the attendance
        // check; hiding the notice clears the flag and reaches the same check.
        if(PlayerInfo.Instance.m_bShowNotice) {
             m_LabelNotice.text = PlayerInfo.Instance.m_NoticeText;
             m_PanelNotice.SetActive(true);
        } else {
            UIManager.Instance.SetAttendCheck();
        }
    }

    public void OnclickHideNotice() {
        PlayerInfo.Instance.m_bShowNotice = false;
        UIManager.Instance.SetAttendCheck();
    }

    void OnEnable() { }
}
