using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using static CustomNetwork;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class UIManager : MonoBehaviour 
{
	public static UIManager Instance;
	
	public bool m_bProgressValueFlag_TheOne = false;
	
	public UI_Popup m_Popup;
	public UI_Popup m_EXIT_Popup;
	public UI_Popup m_PopupRevival;
	public UIItemInfo m_ItemPopup;
	public UIUserDetailInfo m_UserPopup;
	public UIAttendCheck m_AttendCheck;
	public UI_Mission m_Mission;
	public UICashShop m_CashStore;
	public UI_SkillStore m_SkillStore;
	public UILoading m_WaitPopup;
	
	public GameObject m_UIRoot;
	public GameObject m_Lobby_BG;
	public GameObject m_Lobby;
	public GameObject m_Lobby_Menu;
	public GameObject m_Lobby_GameStore;
	public GameObject m_Lobby_Ranking;
	public GameObject m_Lobby_CharSkillTrea;
	public GameObject m_Lobby_WorldMap;
	public GameObject m_UIResult;
	public GameObject m_UISkillStore;
	public GameObject m_UIPresent;
	public GameObject m_Levelup_Popup;
	public GameObject m_ItemInfoPopup;
	public GameObject m_Complete;
	public GameObject m_BM_Enchant_Popup; 
	public GameObject m_UIStartBtn;
	public UI_InGame_Pause m_InGame_Pause;
	public GameObject m_EnemyPanelPrefab;
	public Transform m_EnemyPanelRoot;
	public GameObject m_InGameUI;
	public GameObject m_InGame_HUD;
	public GameObject m_bannerAd;
	
	public eStoreType m_StoreType = eStoreType.Stage;
	public bool m_SceneLoad = false;
	
	private bool m_StartBar = false;
	private bool m_bProgressValueFlag_OverKill = false;	
	
	private bool m_bMapStart = false;
	public int m_iMapStart = 0;
	public int m_iBGMapNum;
	
	public Hero m_Hero {
		get { return GameManager.Instance.m_Hero; }
	}
	public static UI_Popup PopupDialog { get { return Instance.m_Popup; } }
	public static UI_Popup PopupRevival { get { return Instance.m_PopupRevival; } }
	public static UI_Popup EXIT_Popup { get { return Instance.m_EXIT_Popup; } }
	public static UIItemInfo PopupItemInfo { get { return Instance.m_ItemPopup; } }
	public static UIUserDetailInfo PopupUserInfo { get { return Instance.m_UserPopup; } }
	
	public static void ShowWaitMessage(bool bShow, bool bShowItem = false)
	{		
		if (Instance != null)
		{
			Instance.m_WaitPopup.gameObject.SetActive(bShow);			
			Instance.m_WaitPopup.m_InfoObj.SetActive(bShowItem);
			Instance.m_WaitPopup.m_OnlyLoadingObj.SetActive(!bShowItem);
		}
	}
	
	public GameObject m_reporter;
	
	void Awake()
	{	
		Instance = this;	

		PreloadAd();
		
		m_reporter.SetActive(false);
	}	
		
	IEnumerator LoadLevel()
	{
		ShowWaitMessage(true, true);
		yield return new WaitForSeconds(2.0f);		
		Application.backgroundLoadingPriority = UnityEngine.ThreadPriority.Low;
		
		AsyncOperation async = Application.LoadLevelAdditiveAsync("GameScene01_test2");		
		async.priority = 100;
		yield return async;		
		if (PlayerInfo.Instance.m_bIsLogined)
		{
			ShowWaitMessage(false);
		}
		
		m_SceneLoad = true;
	}

	// Use this for initialization
	void Start () 
	{			
		StartCoroutine( LoadLevel() );		
		
		Application.targetFrameRate = 60;
		
		if (PlayerInfo.Instance.guestLogin)
		{	
			Config.Load();
			GameInfo.Load();
			
			SetStoreType_Survival();
			
			UI_GameStart3();
		}
		else if (PlayerInfo.Instance.m_bIsLogined)
		{
	        SetUIStart();

	        SetNoticePopup();
		}
		else
		{		
			StartCoroutine( HideUIUntilLoadingCompleted() );
		}				
	}
		
	// Update is called once per frame
	void Update () 
	{	
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (TutorialUICustom.Instance.IsDone())
			{				
				if (GameManager.Instance.m_IsGameStart)
				{
					Pause_Game();
				}
				else if (UIEscUnitUse() == false && m_Lobby.activeInHierarchy)
				{			
					Exit_Game();
				}						
			}
			else
			{
				UIEscUnitUse();
			}
		}
		
		AchieveManager.SendAchieveProgress();
	}
	
	bool UIEscUnitUse()
	{
		if (UIEscUnit.ListEscControll.Count > 0)
		{
			UIEscUnit UI = UIEscUnit.ListEscControll[UIEscUnit.ListEscControll.Count-1];
			UI.Use();
			return true;
		}
		return false;
	}
	
	void OnApplicationPause(bool bPause) 
	{
		if (bPause)
		{
			if (GameManager.Instance != null && GameManager.Instance.m_IsGameStart && TutorialUICustom.Instance.m_bInGameStage == false)
			{
				Pause_Game();
			}
		}
		else if (m_bCheckSocialSignOut)
		{
			m_bCheckSocialSignOut = false;
			m_fCheckSignOutTime = 0.0f;
			StartCoroutine( CheckGoogleSignOut() );
		}
	}
	
	private bool m_bCheckSocialSignOut = false;
	float m_fCheckSignOutTime = 0.0f;
	IEnumerator CheckGoogleSignOut()
	{
		// 네트워크를 이용해서 체크하고 끊을경우 체크
		while (m_fCheckSignOutTime < 1.0f)
		{
			yield return new WaitForFixedUpdate();
			m_fCheckSignOutTime += Time.unscaledDeltaTime;
			
			if (Social.localUser.authenticated == false)
			{
				PlayerInfo.Instance.Reset();
				AchieveManager.Reset();
				Application.LoadLevel("SplashScene01");
				break;
			}
		}
		
		m_fCheckSignOutTime = 0;
	}
	
	IEnumerator HideUIUntilLoadingCompleted()
	{
		Config.Load();
		GameInfo.Load();
		
		ShowWaitMessage(true, true);
		SetUIStart();
			
		while (true)
		{		
			if (PlayerInfo.Instance.IsDataLoaded())
			{
				PlayerInfo.Instance.Login( PlayerInfo.Instance.m_LoginID, PlayerInfo.Instance.m_LoginPW, 
					(HttpNetwork.Packet p, bool success) => 
					{
						if (success)
						{
							SkillManager.Load();
							if (m_SceneLoad)
							{
								ShowWaitMessage(false);
							}
							SetNoticePopup();
						}
						else
						{
							Application.LoadLevel("SplashScene01");
						}
					});
				
				break;
			}
			
			yield return new WaitForFixedUpdate();
		}
	}
	
	public void Pause_Game()
	{		
		if(TutorialUICustom.Instance.m_bInGameStage == false)
		{
			m_InGame_Pause.Show();
			TimeScaleManager.Instance.IsGamePause = true;
			UIEffect.Instance.EndSplat();			
		}
	}
	
	public void Exit_Game()
	{
		UIEffect.Instance.EndSplat();
			
		EXIT_Popup.OpenTwoBtnPopup(Locale.Get("~AppQuit"), 
			delegate (bool bOk) {
				if (bOk) {
					Application.Quit();
				} else {
					TimeScaleManager.Instance.IsGamePause = false;
				}
			});
	}
	
	public void Continue_Game()
	{
		m_InGame_Pause.gameObject.SetActive(false);
		TimeScaleManager.Instance.IsGamePause = false;
	}
	
	public void Quit_Game()
	{		
		m_Hero.RestoreFriendCharacter();		
		m_InGame_Pause.gameObject.SetActive(false);
		GameManager.Instance.GameQuit = true;
		GameManager.Instance.GameEnd(false);
		Open_BM_Enchant_Popup(false);
	}
	
	public void PreloadAd()
	{
		InterstitialAd.Prepare();
		
		#if UNITY_ANDROID
		BannerAd banner = m_bannerAd.GetComponent<BannerAd>();
		if (banner != null)
		{
			banner.Prepare();
		}
		#endif
	}
	
	public void DestroyBannerAd()
	{
		#if UNITY_ANDROID
		BannerAd banner = m_bannerAd.GetComponent<BannerAd>();
		if (banner != null)
		{
			banner.DestroyPreloadedAd();
		}
		#endif
	}
	
	public void Result_OK()
	{
		EffectManager.Instance.ClearModeEffect();
		
		m_Lobby_BG.SetActive(true);	
		m_Lobby.SetActive(true);			
		ShowInGameUI(false);
		
		Util.SetAllVisible(m_Lobby.transform.FindChild("01_Anchor_Center"), false);
		m_Lobby_Menu.SetActive(true);
		m_Lobby_CharSkillTrea.SetActive(true);						
		
		UI_OPMainLobby_Character.Instance.SendCheckCountInfo();
		
		m_UIResult.SetActive(false);
		m_UIStartBtn.SetActive(true);		
		
		if (PlayerInfo.Instance.m_TutorialState < 2 && TutorialUICustom.Instance.m_TutorialStep == 0) // 처음
		{	
			m_Lobby_WorldMap.SetActive(false);
			TutorialUICustom.Instance.NextStep();
		}
		else if (PlayerInfo.Instance.m_TutorialState < 2 && TutorialUICustom.Instance.m_TutorialStep == TutorialUICustom.eTutorialStep.StanceEnd) // 튜토리얼 끝났을때
		{	
			m_Lobby_WorldMap.SetActive(false);
			TutorialUICustom.Instance.StanceNextStep();
		}
		else if (TutorialUICustom.Instance.m_bSuvival && TutorialUICustom.Instance.m_SuvivalStepType >= TutorialUICustom.eSuvivalStep.InGame3)
		{
			m_StoreType = eStoreType.Survival;
			m_Lobby_GameStore.SetActive(true);
			TutorialUICustom.Instance.SuvivalNextStep();
		}
		else
		{
			m_Lobby_WorldMap.SetActive(!GameMode.IsSuvival);
			if (GameMode.IsSuvival) SetStoreType_Survival();
			
			if (GameManager.Instance.GameWin == false && GameMode.IsSuvival == false)
			{
				Open_BM_Enchant_Popup(true);
			}
		}
		
		if (shouldShowInterstitialAd) InterstitialAd.ShowIfPossible();
	}
	
	int stagePlayCount = 0;
	
	public bool shouldShowInterstitialAd {
		get {
			return (GameMode.IsSuvival && GameManager.Instance.TotalKillCount >= Config.Instance.survivalKillCountForAd) 
				|| (!GameMode.IsSuvival && (stagePlayCount % Config.Instance.stageCountForAd == 0));
		}
	}

	public void SetUIStart()
	{
		m_Lobby_BG.SetActive(true);	
		m_Lobby.SetActive(true);
		
		m_Lobby_Menu.SetActive(true);				
	
		ShowInGameUI(false);	
	}
	
	public void SetAttendCheck()
	{
		if (PlayerInfo.Instance.m_AttendCount > 0 && PlayerInfo.Instance.m_bShowNotice == false)
		{
			m_AttendCheck.Show(PlayerInfo.Instance.m_AttendCount, PlayerInfo.Instance.m_AttendRemainDays);	
		}
	}
	
	public void SetNoticePopup()
	{
		if (PlayerInfo.Instance.m_TutorialState > 1)
		{
			UIMainLobbyBG.Instance.ShowNotice();
		}
	}
	
	public void UI_GameStart()
	{		
	}
	
	public void UI_GameStart2()
	{		
	}
	
	public bool blindMode = false;
	
	public void UI_GameStart3()
	{
        StartCoroutine(CheckForGameStart());
	}
	
	private IEnumerator CheckForGameStart()
	{
		ShowWaitMessage(true);
		
		while (!m_SceneLoad) 
		{
			yield return new WaitForFixedUpdate();
		}
		
		ShowWaitMessage(false);

		if (m_StoreType == eStoreType.Stage)
		{
			PlayerInfo.Instance.m_iMarkedStageIndex = m_iMapStart + 1;
			m_Lobby_GameStore.SetActive(false);	
			GameStart(m_bMapStart, m_iMapStart, GameMode.Style.HPCONSUME_DEATH_SURVIVAL);
		}
		else
		{
			GameStart(true, 0, GameMode.Style.HPCONSUME_DEATH_SURVIVAL);
		}
	}
	
	public void UISet_MystiqueStore()
	{		
		m_UISkillStore.SetActive(true);
		UI_SkillStore.Instance.SetInit(UI_SkillStore.eSelectType.Mystique);
		
		if (PlayerInfo.Instance.m_Tutorial_Mystique == false)
		{
			TutorialUICustom.Instance.MystiqueNextStep();
		}
	}	

	public void UISet_ArtifactStore()
	{
		m_UISkillStore.SetActive(true);
		UI_SkillStore.Instance.SetInit(UI_SkillStore.eSelectType.Artifact);
		
		if (PlayerInfo.Instance.m_Tutorial_Artifact == false)
		{
			TutorialUICustom.Instance.ArtifactNextStep();
		}
	}
	
	public void UISet_Levelup_Open()
	{
		m_Levelup_Popup.SetActive(true);
	}
	
	public void UISet_Levelup_Close()
	{
		m_Levelup_Popup.SetActive(false);
	}
		
	public void GameStart(bool bIsSuvival = true, int iMapIndex = 0, GameMode.Style Style = GameMode.Style.HPCONSUME_DEATH_SURVIVAL)
	{		

		GameMode.m_Style = Style;
		
		GameManager.Instance.GameInit(bIsSuvival, iMapIndex);	
		
		InterstitialAd.Destroy();
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();		
		
		if (!bIsSuvival) stagePlayCount++;
	}
	
	public void SetGameStartUI()
	{
		m_Lobby.SetActive(false);
		m_Lobby_WorldMap.SetActive(false);

		if (UIInGame_SlotManager.Instance != null)
		{
			UIInGame_SlotManager.Instance.SetUIInSlot(true);
		}
		
		if (m_Lobby.activeInHierarchy)
		{
			m_Lobby.SetActive(false); 
		}
		
		if (m_Lobby_BG.activeInHierarchy)
		{
			m_Lobby_BG.SetActive(false);
		}

		ShowInGameUI(true);
	}
	
	public void UISkillActiveOption(bool bSet)
	{
	}
	
	public void GameEnd()
	{		
		SetUIobj("EndGame");
				
		#if UNITY_ANDROID
		{
			if (Social.localUser.authenticated)
			{
				Social.ReportScore (GameManager.Instance.TotalKillCount, "LEADERBOARD_ID", (bool success) => {});
			}
		}
		#endif
	}	
	
	public void SetUIobj(string m_string)
	{
		switch(m_string)
		{
		case "GameStart":
			ShowInGameUI(false);
			break;
				
		case "EndGame":
			if (GameManager.Instance.GameQuit == false && m_WaitPopup.gameObject.activeInHierarchy == false) 
			{
				PlayerInfo.Instance.GameResult( 
					(HttpNetwork.Packet p, bool success) => 
					{
						if (success)
						{
							m_UIResult.SetActive(true);
							
							GAMERESULT GameResultPacket = (GAMERESULT)p;
				
							UIPanel_ResultControl Result = m_UIResult.GetComponentInChildren<UIPanel_ResultControl>();
							Result.m_GameResultPacket = GameResultPacket;
							
							ShowInGameUI(false);
						}
						else
						{
							PopupDialog.OpenOneBtnPopup( p.LOCALIZED_ERROR_MESSAGE, 
								delegate (bool CheckOk) {
									if (CheckOk)
									{
										Application.Quit();
									}
								});
						}
					} );
			}
			else
			{
				Result_OK();
			}
												
			break;			
				
		case "ReGameStart":
			BackgroundManager.Instance.SetBackground( UnityEngine.Random.Range(0, 7) );			
			break;
		}
	}
		
	public void CreateEnemyPanel( Enemy e )
	{	
		if (blindMode) return;
			
		GameObject obj = EffectPool.Instantiate(m_EnemyPanelPrefab);
		UIEnemyPanel p = obj.GetComponent<UIEnemyPanel>();
		p.transform.parent = m_EnemyPanelRoot;
		p.transform.localScale = Vector3.one;
		
		p.SetOwner(e);
	}	
	
	public void Start_Mob()
	{
		GameStart(false, 0, GameMode.Style.HPCONSUME_DEATH_SURVIVAL);		
	}
		
	public void OpenShop(bool bSet, int iNum)
	{
		m_bMapStart = bSet;
		m_iMapStart = iNum;

		m_Lobby_GameStore.SetActive(true);
	}	
		
	public void StageStart()
	{
		m_Lobby_GameStore.SetActive(false);	
		GameStart(m_bMapStart, m_iMapStart, GameMode.Style.HPCONSUME_DEATH_SURVIVAL);
	}
	
	public void RetryStageStart()
	{
		m_UIResult.SetActive(false);
		
		GameStart(m_bMapStart, m_iMapStart, GameMode.Style.HPCONSUME_DEATH_SURVIVAL);
	}
	
	public void NextStageStart()
	{
		m_UIResult.SetActive(false);		
		m_iMapStart++;
		
		GameStart(m_bMapStart, m_iMapStart, GameMode.Style.HPCONSUME_DEATH_SURVIVAL);
	}
	
	public void SetStoreType_Stage()
	{
		blindMode = false;
		
		m_StoreType = eStoreType.Stage;
		m_Lobby_WorldMap.SetActive(true);
	}
	
	public void SetStoreType_Survival()
	{
		blindMode = false;
		
		m_StoreType = eStoreType.Survival;
		m_Lobby_GameStore.SetActive(true);
	}
	
	public void SetStoreType_Survival2()
	{
		blindMode = true;
		
		m_StoreType = eStoreType.Survival;
		m_Lobby_GameStore.SetActive(true);
		
		BGMManager.Instance.SetBGM("select", false);
	}
	
	public void StoreBack()
	{
		m_Lobby_GameStore.SetActive(false);
	}
	
	public void OpenCompletePopUp(string _Word)
	{
		m_Complete.SetActive(true);
		UI_Complete PopUp = m_Complete.GetComponent<UI_Complete>();
		PopUp.m_Word = _Word;
		PopUp.SetLable();
	}	
	
	public void LogOut()
	{
		PopupDialog.OpenTwoBtnPopup(Locale.Get("~Logout"), 
		    delegate (bool bOk) {
				if (bOk)
				{		
				    if (Social.localUser.authenticated) 		
				    {
				        ((PlayGamesPlatform)Social.Active).SignOut(); 			        
				    }					
				
					PlayerInfo.Instance.Reset();
					AchieveManager.Reset();	
					Application.LoadLevel("SplashScene01");
				}
			});
	}	
	
	public void Tutorial_UIStance_Out()
	{
		m_ItemInfoPopup.SetActive(false);
	}	
	
	public void Open_BM_Enchant_Popup(bool bSet)
	{
		m_BM_Enchant_Popup.SetActive(bSet);
	}	
	
	public void Open_ServiceCenter()
	{		
		Application.OpenURL( "http://www.naver.com/" );
	}
	
	public void Open_GoldShop(GameInfo.PriceType currPriceType)
	{
		if( currPriceType == GameInfo.PriceType.Cash )
		{
			OpenCashShop_Cash();			
		}
		else
		{
			OpenCashShop_Money();
		}
		
		string _Word = string.Empty;

		if( currPriceType == GameInfo.PriceType.Cash )
		{
			_Word = Locale.Get("LackOfCash");   //cash shop
		}
		else
		{
			_Word = Locale.Get("LackOfMoney");  // money shop
		}

		OpenCompletePopUp( _Word );
	}	
	
	public void CheckTut()
	{
		TutorialUICustom.Instance.CheckTut();
	}	
	
	public void ShowInGameUI(bool bShow)
	{		
		if (m_InGameUI != null)	{
			m_InGameUI.SetActive(bShow);
		}
		
		if (bShow == false && m_Hero != null) {
			BonusManager.Instance.EndBonus();
			m_Hero.Init(PlayerInfo.Instance.m_Stat.m_fLife, false);
		}
	}		
	
	public void OpenCashShop_Money()
	{
		m_CashStore.eShopType = UICashShop.eType.Money;
		m_CashStore.Init();
	}
	
	public void OpenCashShop_Cash()
	{
		m_CashStore.eShopType = UICashShop.eType.Cash;
		m_CashStore.Init();
	}
	
	public void OpenCashShop_Noodles()
	{
		m_CashStore.eShopType = UICashShop.eType.Stamina;
		m_CashStore.Init();
	}	
	
	public void OpenCashShop_Package()
	{
		m_CashStore.eShopType = UICashShop.eType.Package;
		m_CashStore.Init();			
	}
	
	public void OpenGPGLeaderBoard()
	{
		if (Social.localUser.authenticated) 
		{							
			m_bCheckSocialSignOut = true;
			Social.ShowLeaderboardUI();
		}	
	}
	
	public void OpenGPGAchievements()
	{		
		if (Social.localUser.authenticated) 
		{							
			m_bCheckSocialSignOut = true;
			Social.ShowAchievementsUI();
		}	
	}
	
	public void UIGridResetPosition(UIGrid _Grid)
	{
		UIScrollView UI = _Grid.GetComponentInParent<UIScrollView>();
		if(UI != null)
		{
			UI.ResetPosition();
		}
	}
	
	public enum eStoreType
	{
		Stage = 0,
		Survival = 1,
		NONE,
	}
}
