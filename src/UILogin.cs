/*
 * Drives the login screen: version check, automatic, Google Play, guest and account login,
 * sign-up, terms acceptance and the move to the game scene. OnEnable checks the version and then
 * forces an update, reports maintenance, or calls CheckAutoLogin. On success, each login path
 * hands m_ID and m_PW to the LoginProcess coroutine, which waits for the data and sends the login
 * request. Update loads Config and GameInfo once patching is done, calls LoginEnd when everything
 * is ready, and handles the back key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UILogin : MonoBehaviour {
	
	/// <summary>
	/// Set in Start; the version check callback shows its popups through this instance.
	/// </summary>
	public static UILogin Instance;
	
	public GameObject m_DevLoginGroup;
	public GameObject m_LoginGroup;
	public UIInput m_LabelID;
	public UIInput m_LabelPW;
	
	public UIInput m_JoinID;
	public UIInput m_JoinPW;
	public UIInput m_JoinConfirmPW;
	
	public UIToggle m_ToggleProv1;
	public UIToggle m_ToggleProv2;

	public GameObject m_PanelProvision;
	public GameObject m_PanelLogin;
	public GameObject m_PanelJoin;
	public GameObject m_PanelLoading;
	public GameObject m_LoadingIcon;
	public GameObject m_PanelTitle;
	public GameObject m_Panel_CreateNick;
	public UIButton m_googleLoginButton;
	
	public UI_Popup PopupDialog;	
	
	/// <summary>
	/// Each login path fills these before LoginProcess sends them.
	/// </summary>
	string m_ID = string.Empty;
	string m_PW = string.Empty;
	
	/// <summary>
	/// Stays true until patching finishes and Update loads Config and GameInfo; online logins in
	/// LoginProcess wait on it.
	/// </summary>
	bool m_bPatchDataLoad = true;
	
	// Use this for initialization
	void Start () {
		
		Instance = this;
		
		PlayerInfo.Instance.guestLogin = false;
		
		bool useDevLogin = false;
		m_DevLoginGroup.SetActive(useDevLogin);		
		m_LoginGroup.SetActive(!useDevLogin);		
	}
	
	void OnEnable()
	{
		m_PanelTitle.SetActive(false);
		m_PanelLoading.SetActive(false);
		m_LoadingIcon.SetActive(false);
		m_Panel_CreateNick.SetActive(false);
		
		// With no network, the version check is skipped and the login panel is shown directly.
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			PlayerInfo.Instance.CheckVersion( (p, success) => {
				
				CustomNetwork.CHECKVESION data = (CustomNetwork.CHECKVESION)p;
				
				if(p.ERROR == 0)				
				{
					PlayerInfo.Instance.m_ApplicationOpenURL = data.packageURL;
					// A server version above 12 forces an update: confirming the popup opens the
					// package URL and quits.
					if(data.version > 12)
					{						
						Instance.PopupDialog.OpenOneBtnPopup(Locale.Get("~update"), (ok)=>{
							
							Application.OpenURL(data.packageURL);
							Application.Quit();
							
						});
					}
					else
					{
						CheckAutoLogin();					
					}
				}
				else if(p.ERROR == -10000)
				{
					Instance.PopupDialog.OpenOneBtnPopup(Locale.Get("~Maintenance", Util.ToRemainTimeString(data.maintenanceTime)), (ok)=>{
						
						Application.LoadLevel("SplashScene01");
						
					});				
				}				
				else
				{
					Instance.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
					m_PanelLogin.SetActive(true);
				}
			});
		}
		else
		{
			m_PanelLogin.SetActive(true);
		}
	}
	
	bool onlineLoginEnable
	{
		// Google login needs both network access and finished patching.
		get { return (Application.internetReachability != NetworkReachability.NotReachable) && PatchManager.IsDone();}
	}
	
	// Update is called once per frame
	void Update () {

		if(m_bPatchDataLoad && PatchManager.IsDone())
		{
			m_bPatchDataLoad = false;			
			Config.Load();
			GameInfo.Load();
		}
		
		// Moves on once the data is loaded and the player is logged in. An authenticated Google
		// Play user also needs a nickname, which LoginProcess may request.
		if(PlayerInfo.Instance.IsDataLoaded() && GameInfo.IsLoaded && PlayerInfo.Instance.m_bIsLogined)
		{
			if(Social.localUser.authenticated == false || string.IsNullOrEmpty(PlayerInfo.Instance.m_Nickname) == false)
				LoginEnd();
		}

		if(Input.GetKeyUp(KeyCode.Escape)) 
		{
			// The back key triggers the most recently added UIEscUnit, or asks to quit if none is
			// registered.
			if(UIEscUnit.ListEscControll.Count != 0)
			{
				UIEscUnit eu = UIEscUnit.ListEscControll[UIEscUnit.ListEscControll.Count-1];
				eu.Use();
			}
			else
			{
				PopupDialog.OpenTwoBtnPopup(Locale.Get("~AppQuit"), (bOk)=>{
					if(bOk) Application.Quit();
				});
			}
		}
	}
	
	public void Login()
	{
		m_ID = m_LabelID.text;
		m_PW = m_LabelPW.text;
				
		StartCoroutine(LoginProcess(false));
	}
	
	public void CheckAutoLogin()
	{
		// A player ID of -1 or an earlier Google Play login leads to Google login; otherwise the
		// stored ID and password are reused.
		if(PlayerInfo.Instance.m_PlayerID == -1)
		{
			GoogleLogin();
		}
		else if(PlayerInfo.Instance.m_bGPGLogin)
		{
			GoogleLogin();
		}
		else
		{			
			m_ID = PlayerInfo.Instance.m_LoginID;
			m_PW = PlayerInfo.Instance.m_LoginPW;
			StartCoroutine(LoginProcess(false));
		}	
	}
	
	public void Join()
	{
		// If the two passwords differ, a fixed message is shown and no request is sent.
		if(m_JoinPW.text == m_JoinConfirmPW.text)
		{		
			m_LoadingIcon.SetActive(true);
			m_PanelJoin.SetActive(false);
			
			string email = m_JoinID.text; 
			string pw = m_JoinPW.text;		
			
			PlayerInfo.Instance.Join(email, pw, (p, success) =>{
					
					if(success) 
					{
						m_ID = email;
						m_PW = pw;
						StartCoroutine(LoginProcess(false));
					}					
					else 
					{
						PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
						m_LoadingIcon.SetActive(false);
						m_PanelJoin.SetActive(true);
					}
				});
		}
		else
		{
			PopupDialog.OpenOneBtnPopup("Nonidentical Passward");	
		}
	}
	
	public void CheckProvision()
	{
		if(m_ToggleProv1.isChecked && m_ToggleProv2.isChecked)
		{
			m_PanelProvision.SetActive(false);
			m_PanelLogin.SetActive(true);
		}
	}
	
	public void LoginEnd()
	{
		m_PanelLoading.SetActive(true);
		Application.LoadLevel("GameScene01_test1");
	}
	
	IEnumerator LoginProcess(bool guestLogin)
	{
		m_PanelTitle.SetActive(true);
		m_LoadingIcon.SetActive(true);
		m_PanelLogin.SetActive(false);
		
		PlayerInfo.Instance.guestLogin = guestLogin;
		
		bool offline = guestLogin;
		WWWData.useResources = offline;
		
		// Guest login loads Config and GameInfo directly instead of waiting for the patch and
		// player data.
		if(offline)
		{
			Config.Load();
			GameInfo.Load();
			GAHelper.GAScreen("GuestLogin", 0);
		}
		else
		{
			while(m_bPatchDataLoad || !PlayerInfo.Instance.IsDataLoaded()) yield return new WaitForFixedUpdate();
		}

		PlayerInfo.Instance.Login(m_ID, m_PW, (p, success)=>{
				
				if(success) 
				{						
					// check gpglogin					
					if(Social.localUser.authenticated && PlayerInfo.Instance.m_Nickname == string.Empty)
					{						
						string requestName = string.IsNullOrEmpty(Social.localUser.userName)? "Guest" : Social.localUser.userName;
						
						PlayerInfo.Instance.ChangeNickname(requestName, (p2, success2)=>{
							
							if(!success2) PlayerInfo.Instance.m_Nickname = "Guest";
						});
					}
				}
				else 
				{
					PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
					m_LoadingIcon.SetActive(false);
					m_PanelLogin.SetActive(true);
					// Clearing the flag stops CheckAutoLogin from choosing Google login because of
					// it.
					PlayerInfo.Instance.m_bGPGLogin = false;
				}
			});
		
	}
	
	public void GoogleLogin()
	{
		if(!onlineLoginEnable)
		{
			PopupDialog.OpenTwoBtnPopup(Locale.Get("~NetworkDisable"), (bool isOk) =>{	if(isOk) Application.Quit();});	
			return;
		}
		
		// The Play Games platform is activated before the Social calls; authentication is skipped
		// if the user is already authenticated.
		GooglePlayGames.PlayGamesPlatform.Activate();
		
		if (!Social.localUser.authenticated) Social.localUser.Authenticate(OnGooglePlayLogin);
		else OnGooglePlayLogin(true);
	}
	
	public void GuestLogin()
	{
		StartCoroutine(LoginProcess(true));
	}
	
	void OnGooglePlayLogin(bool success)
	{
		if(success)
		{
			Util.DebugLog(Social.localUser.userName);
			Util.DebugLog(Social.localUser.id);			
			
			m_ID = Social.localUser.id;
			m_PW = string.Empty;
			
			if(PlayerInfo.Instance.m_bGPGLogin)
			{
				StartCoroutine(LoginProcess(false));	
			}
			else
			{
				PlayerInfo.Instance.Join(m_ID, m_PW, (p, bSuccess) =>{
					
					// Join works as registration here: a DuplicateAccount error means the account
					// exists, so login goes ahead, and m_bGPGLogin skips this step next time.
					if(bSuccess || p.ERROR == (int)GameInfo.eError.DuplicateAccount)
					{
						PlayerInfo.Instance.m_bGPGLogin = true;
						StartCoroutine(LoginProcess(false));
					}
					else PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
				});
				
			}
		}
		else
		{
			m_PanelLogin.SetActive(true);
		}
	}	
}
