/*
 * Shows the stage map with ten stages per page, along with page arrows, a page counter, a world
 * name and a background that cycles with the page. OnEnable picks the starting page from the
 * marked stage or the player's progress. Each page change updates the lobby background index
 * before redrawing through SetStartMap. Stage buttons are initialized with absolute stage indices
 * for the current page.
 */
using UnityEngine;

public class UIWorldMap : MonoBehaviour
{
	public static UIWorldMap Instance = null;

	public UI_Stage_Button[] m_StageButtons;
	public UILabel m_WorldName;
	public UILabel m_WorldNum;

	public GameObject m_LeftMapButton;
	public GameObject m_RightMapButton;
	public GameObject m_StageShop;
	int pageIndex = 0;
	int MaxPage = 0;

	public UI2DSprite m_MapBG;
	public Sprite[] m_MapBGSprite = new Sprite[7];
	public GameObject[] m_MapBGEffect = new GameObject[7];

	void Start()
	{
		Instance = this;
		// Pages are rounded up: for example 25 stages give 3 pages, the last one holding 5 stages.
		MaxPage = (Config.m_Stages.Length + 9) / 10;

		SetStartMap();
		
	}

	/// <summary>
	/// Unity calls OnEnable before Start on first activation, so MaxPage may still be 0 here, and
	/// SetStartMap draws nothing until Start runs.
	/// </summary>
	void OnEnable()
	{
		if (PlayerInfo.Instance.m_iMarkedStageIndex == 0)
		{
			// With no marked stage, the page holding the next uncleared stage is chosen, so 23
			// cleared stages give page 2.
			pageIndex = (int)((PlayerInfo.Instance.m_ClearedStages.Count) / 10.0f);

			// When every stage is cleared, the count points one page past the end (30 of 30 gives
			// 3), so it steps back to 2.
			if (Config.m_Stages.Length == PlayerInfo.Instance.m_ClearedStages.Count)
			{
				pageIndex--;
			}
		}
		else
		{
			// The marked index is one-based, so stage 15 gives page 1.
			pageIndex = (int)((PlayerInfo.Instance.m_iMarkedStageIndex - 1) / 10.0f);
		}
		// The upper bound is the last page, so 25 stages give 2.
		pageIndex = Mathf.Clamp(pageIndex, 0, (Config.m_Stages.Length - 1)/10);
        UIManager.Instance.m_iBGMapNum = bgIndex;
		SetStartMap();
	}

	public void SetStartMap()
	{
        // With no stages MaxPage is 0 and nothing is drawn.
        if (MaxPage > 0) 
        {
		    UpdateMap();
		    UpdateStageButtons();
        }
	}
	
	public void UpdateStageButtons()
	{
		for( int i=0; i<m_StageButtons.Length; i++)
		{
			// Each page shows stages starting at 10 times the page index; buttons past the last stage hide.
			bool bStage = 10*pageIndex + i < Config.m_Stages.Length;
			m_StageButtons[i].gameObject.SetActive(bStage);
			if (bStage) m_StageButtons[i].Init(10*pageIndex + i);
		}
	}

	public void NextPage()
	{
        // Stops on the last page; PreviousPage likewise stops on the first.
        if (this.pageIndex >= this.MaxPage - 1)
        {
            return;
        }

		pageIndex ++;

		UIManager.Instance.m_iBGMapNum = bgIndex;
		SetStartMap();
	}
	
	public void PreviousPage()
	{
        if (this.pageIndex <= 0)
        {
            return;
        }

		pageIndex --;

        UIManager.Instance.m_iBGMapNum = bgIndex;
		SetStartMap();
	}

    private int bgIndex
    {
        // Wraps pages over the background sprites, so with 7 sprites page index 8 uses sprite 1.
        get { return this.pageIndex % this.m_MapBGSprite.Length; }
    }

	public void UpdateMap()
	{
		m_WorldName.text = GetWorldName();
        int pageNum = pageIndex + 1;
        // Keeps the counter from going past the total.
        if( pageNum > MaxPage)
			pageNum = MaxPage;

        m_WorldNum.text = pageNum + "/" + MaxPage;

		if ( pageIndex == 0)
		{
			m_LeftMapButton.SetActive(false);
			m_RightMapButton.SetActive(true);
		}
		else if (pageIndex == MaxPage - 1)
		{
			m_LeftMapButton.SetActive(true);
			m_RightMapButton.SetActive(false);
		}
		else
		{
			m_LeftMapButton.SetActive(true);
			m_RightMapButton.SetActive(true);
		}

		m_MapBG.sprite2D = m_MapBGSprite[bgIndex];
		// All effects are turned off first so only the current background's effect shows.
		ClearMapBGEffect();
		m_MapBGEffect[bgIndex].SetActive(true);
	}

	public void ClearMapBGEffect()
	{
		for ( int i = 0; i < m_MapBGEffect.Length; i ++)
		{
			m_MapBGEffect[i].SetActive(false);
		}
	}

	public string GetWorldName()
	{
		string result = string.Empty;
		// The localization key uses the one-based page number, so page index 0 reads
		// WorldMapName1.
		result = Locale.Get("WorldMapName" + (pageIndex + 1));
		return result;
	}

	public string SetSprite(GameMode.eMode eMode)
	{
		string sprite = string.Empty;

		switch (eMode)
		{
			case GameMode.eMode.MobRound:
				sprite = "Icon_StageMob";
				break;
			case GameMode.eMode.BossRound:
				sprite = "Icon_StageBoss";
				break;
			case GameMode.eMode.DefenderRound:
				sprite = "Icon_StageDefend";
				break;
			case GameMode.eMode.DaggerRound:
				sprite = "Icon_Stagedagger";
				break;
			case GameMode.eMode.BombRound:
				sprite = "Icon_StageBomb";
				break;
            case GameMode.eMode.RetroFilmRound:
                sprite = "Icon_Retro";
                break;
            case GameMode.eMode.ThunderStormRound:
                sprite = "Icon_Thunder";
                break;
            case GameMode.eMode.LightSwordRound:
                sprite = "Icon_StageLightSword";
                break;
			case GameMode.eMode.NunchakuRound:
				sprite = "Icon_StageNunchaku";
				break;
			case GameMode.eMode.SmashRound:
				sprite = "Icon_StageSmash";
				break;
			case GameMode.eMode.SpeedRound:
				sprite = "Icon_StageSpeed";
				break;
			// Trap rounds reuse the mob icon, and any mode not listed returns an empty string.
			case GameMode.eMode.TrapRound:
				sprite = "Icon_StageMob";
				break;
		}

		return sprite;
	}
}
