/*
 * Pause menu that shows the stage name and the active boosters, then either waits on a continue
 * button or runs a three-second countdown before unpausing. Show must run first: it resets the
 * countdown and fills the panels. Start_Continue_Game switches to the countdown panel, Update
 * advances it in unscaled time, and once past three seconds Continue_Game clears the pause flag
 * and hides the menu. Booster icons are added as grid children and destroyed again on disable.
 */
using UnityEngine;

public class UI_InGame_Pause : MonoBehaviour
{
    public static UI_InGame_Pause Instance;
    public GameObject m_Continue_Count;
    public GameObject m_Continue;
    public GameObject m_BoosterInfo;
    public UILabel m_StageInfo_Label;
    public UIGrid m_BoosterGrid;
    public GameObject m_BoosterItem;
    private float m_fPauseTime = 0;
    public UILabel _CountLabel;
    private bool bStartCount = false;
    private float _StartTime = 0;

    // Use this for initialization
    void Start()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if(bStartCount)
        {
            // Uses unscaled time so the countdown advances regardless of Time.timeScale while the
            // game is paused.
            _StartTime += Time.unscaledDeltaTime;
            if(_StartTime < 1)
            {
                _CountLabel.text = "3";
            }
            else if(1 < _StartTime && _StartTime <= 2)
            {
                _CountLabel.text = "2";
            }
            else if (2 < _StartTime && _StartTime <= 3)
            {
                _CountLabel.text = "1";
            }
            else if (3 < _StartTime)
            {
                bStartCount = false;
                Continue_Game();
            }
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);

        SetObj(false);
        SetMapName();
        SetBooster();

        bStartCount = false;
        _StartTime = 0.0f;
        _CountLabel.text = string.Empty;
    }

    public void SetMapName()
    {
        if(GameMode.IsSuvival)
        {
            m_StageInfo_Label.text = Locale.Get("서바이벌");
        }
        else
        {
            // Wave is zero-based: wave 23 shows "(24)", and 23 / 10 + 1 = 3 picks "WorldMapName3";
            // every ten waves move to the next map name.
            int iWave = Config.Instance.wave + 1;
            int iMapCount = Config.Instance.wave / 10 + 1;
            m_StageInfo_Label.text = Locale.Get("WorldMapName" + iMapCount) + " (" + iWave + ")";
        }
    }

    public void SetBooster()
    {
        if(StoreItemManager.Instance.m_UseingItem.Count > 0)
        {
            m_BoosterInfo.SetActive(true);
            // The template is activated so that its clones start active, then deactivated again
            // after the loop so that only the clones show.
            m_BoosterItem.SetActive(true);

            for (int j = 0; j < StoreItemManager.Instance.m_UseingItem.Count; j++)
            {
                // Entries of zero are skipped and get no icon.
                if (StoreItemManager.Instance.m_UseingItem[j] > 0)
                {
                    GameObject Item = NGUITools.AddChild(m_BoosterGrid.gameObject, m_BoosterItem) as GameObject;
                    UISprite Booster_Icon = Item.GetComponent<UISprite>();
                    int iItemIndex = StoreItemManager.Instance.m_UseingItem[j];
                    UIAtlasManager.Instance.SetBoosterIcon(Booster_Icon, iItemIndex);
                }
            }

            m_BoosterItem.SetActive(false);
            m_BoosterGrid.Reposition();
        }
        else
        {
            m_BoosterInfo.SetActive(false);
        }
    }

    void OnDisable()
    {
        if (m_BoosterGrid.transform.childCount > 0)
        {
            GridClear();
        }
    }

    public void GridClear()
    {
        // Destroy is deferred to the end of the frame, so childCount stays the same while this
        // loop runs.
        for (int i = 0; i < m_BoosterGrid.transform.childCount; ++i)
        {
            Destroy(m_BoosterGrid.transform.GetChild(i).gameObject);
        }
    }

    public void SetObj(bool bSet)
    {
        // true shows the countdown and restarts it at "3" with zero elapsed time; false shows the
        // continue button instead.
        m_Continue_Count.SetActive(bSet);

        if(bSet)
        {
            bStartCount = true;
            _CountLabel.text = "3";
            _StartTime = 0;
        }
        m_Continue.SetActive(!bSet);  

    }

    public void Start_Continue_Game()
    {
        SetObj(true);
    }

    public void Continue_Game()
    {
        TimeScaleManager.Instance.IsGamePause = false;
        gameObject.SetActive(false);
    }
}
