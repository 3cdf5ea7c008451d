using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

// Boot, log-in, lobby, notice and attendance, options, nickname, back key and network errors, run from the boot scene
// the way a player does, with the server stand-in.
public class LoginTests : IDisposable
{
	const string Splash = "SplashScene01", Lobby = "GameScene01_test1";
	readonly CultureInfo m_UICulture = CultureInfo.CurrentUICulture;
	static PlayerInfo Me => PlayerInfo.Instance;
	static string Level => Application.loadedLevelName;
	static string Screen => Commands.Screen();
	readonly List<HttpListener> m_Answering = new List<HttpListener>();

	public void Dispose()
	{
		m_Answering.ForEach(l => l.Close());
		CultureInfo.CurrentUICulture = m_UICulture;
		(GameServer.Version, GameServer.MaintenanceTime, GameServer.Notice) = (ServerManager.version, 0, null);
		Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:" + GameServer.Start());
		Environment.SetEnvironmentVariable("PLAY_GAMES_USER", null);
		Host.PrefsPath = null;
	}

	static void Boot(string user, string prefs = null) => GameRun.Launch(user, prefs);

	static string Run(params string[] lines) => string.Concat(lines.Select(Commands.Run));
	static string NewUser() => "lt" + Guid.NewGuid().ToString("N").Substring(0, 10);

	// A Google user who has passed the tutorial, in the lobby of a second run (the first one joined); test2 loaded.
	static GameServer.Account InLobby(string user, Action<GameServer.Account> state = null, string prefs = null)
	{
		Boot(user, prefs);
		var a = GameServer.FindAccount(user);
		a.tutorial = 4;
		state?.Invoke(a);
		Boot(user, prefs);
		Host.Run(3f);
		Assert.Equal(Lobby, Level);
		return a;
	}

	// A port on 127.0.0.1 that nothing listens on: requests there fail as with no network.
	static string DeadHost()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		try { return "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port; } finally { probe.Stop(); }
	}

	// A host on 127.0.0.1 that answers every request with that body (status 200), as a broken server or a proxy does.
	string Answering(string body)
	{
		string host = DeadHost();
		var listener = new HttpListener();
		listener.Prefixes.Add("http://" + host + "/");
		listener.Start();
		m_Answering.Add(listener);
		Task.Run(() =>
		{
			while (true)
			{
				HttpListenerContext c;
				try { c = listener.GetContext(); } catch (Exception) { return; }
				c.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
				c.Response.Close();
			}
		});
		return host;
	}

	// A packet's JSON ciphered as the game server sends it (HttpNetwork's key and IV).
	static string Ciphered(string json)
	{
		var net = new HttpNetwork();
		string Field(string name) => (string)typeof(HttpNetwork).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(net);
		return AES.EncryptRJ256(Field("SerializeKey"), Field("SerializeIV"), json);
	}

	// A first start (no tables loaded yet) with WWW sent to that host.
	static void StartWith(string host)
	{
		Host.Reset();
		Program.FreshRun();
		Environment.SetEnvironmentVariable("WWW_HOST", host);
		Scenes.Register();
		Host.LoadScene(Scenes.Boot);
		Commands.Settle();
	}

	[Fact]
	public void BootRoutesByDeviceLanguageAndLoadsTheLocalisedTables()
	{
		// Korean: CheckOS's second load wins and goes to "Prev", which moves on to the splash.
		Boot(null);
		Host.Reset();
		CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
		Host.LoadScene(Scenes.Boot);
		Host.Frame(); Host.Frame();
		Assert.Equal("Prev", Level);
		Host.Frame(); Host.Frame();
		Assert.Equal((Splash, "Korean"), (Level, Localization.language));

		// Another language: straight to the splash, in English; the tables come from the sheet host.
		CultureInfo.CurrentUICulture = new CultureInfo("it-IT");
		Boot(null);
		Assert.Equal((Splash, "English"), (Level, Localization.language));
		Assert.True(GameInfo.IsLoaded && Config.IsLoaded && !WWWData.useResources);
		Config.Flush();   // a bad load starts over
		Config.Load();
		Assert.True(GameRun.RunUntil(() => Config.IsLoaded, 10));
		Run("key Escape");
		Assert.Contains("label m_LabelMessage: Quit the game?", Screen);
		Run("click UI_Popup.OnClickCancel");
		Assert.False(Host.QuitRequested);

		// A guest reads them from Resources (and plays survival at once).
		Run("click UILogin.GuestLogin");
		Assert.True(WWWData.useResources && GameInfo.IsLoaded && Me.guestLogin);
		Assert.Equal((Lobby, "Guest"), (Level, Me.m_Nickname));
	}

	[Fact]
	public void GoogleSignInJoinsOnceThenLogsInWithTheGoogleName()
	{
		string user = NewUser();
		Boot(user);
		var a = GameServer.FindAccount(user);
		Assert.Equal((Lobby, a.id, user, user), (Level, Me.m_PlayerID, Me.m_Nickname, a.nickname));
		Assert.True(Me.m_bGPGLogin);

		// A new run forgets the account: Join answers DuplicateAccount, which counts as joined.
		Boot(user);
		Assert.Equal((Lobby, a.id), (Level, Me.m_PlayerID));
		Assert.Same(a, GameServer.FindAccount(user));
	}

	[Fact]
	public void TheStartRunAgainLogsTheSamePlayerStraightInWithWhatTheFirstRunLeft()
	{
		string prefs = Path.GetTempFileName(), server = Path.GetTempFileName();
		File.Delete(server);   // no server state yet: seeded
		string Start(string lines)   // a new process: the server stand-in reads its file
		{
			GameServer.Stop();
			Host.Reset();
			var (input, output, o) = (Console.In, Console.Out, new StringWriter());
			Console.SetIn(new StringReader(lines));
			Console.SetOut(o);
			try { Program.Main(new[] { "--prefs", prefs, "--server", server }); }
			finally { Console.SetIn(input); Console.SetOut(output); }
			return o.ToString();
		}
		try
		{
			Environment.SetEnvironmentVariable("PLAY_GAMES_USER", NewUser());
			Start("wait 2\nclick LobbyMenu.Open UINickName\nset UINickName.m_Nick Neo\nclick UINickName.OnClickNickName\nquit\n");
			string second = Start("wait 2\nscreen\nquit\n");
			Assert.Contains("label m_LabelNickName: Neo", second);
			Assert.Contains("label m_MoneyLabel: " + Me.m_Money, second);
		}
		finally { GameServer.Stop(); File.Delete(prefs); File.Delete(server); }
	}

	[Fact]
	public void VersionCheckAsksForAnUpdateOrWaitsOutMaintenance()
	{
		GameServer.Version = ServerManager.version + 1;
		Boot(NewUser());
		Assert.Contains("label m_LabelMessage: A new version is out. Please update.", Screen);
		Run("click UI_Popup.OnClickOk");
		Assert.Equal(new[] { ServerManager.m_Domain + "download" }, Host.OpenedURLs);
		Assert.True(Host.QuitRequested);

		GameServer.Version = ServerManager.version;
		GameServer.MaintenanceTime = 5400;
		string user = NewUser();
		Boot(user);
		Assert.Contains("label m_LabelMessage: Server maintenance. Back in 1h 30m.", Screen);
		Assert.Null(GameServer.FindAccount(user));
		GameServer.MaintenanceTime = 0;
		Run("click UI_Popup.OnClickOk");   // the splash again, which logs in now
		Assert.Equal((Lobby, user), (Level, Me.m_Nickname));

		// Any other error: its text, and the log-in panel to go on from.
		StartWith(Answering(Ciphered("{\"ERROR\":100}")));
		Assert.Contains("label m_LabelMessage: Bad request.", Screen);
		Assert.True(UILogin.Instance.m_PanelLogin.activeSelf);
	}

	[Fact]
	public void IdPasswordPanelsJoinAndLogInAndReportMistakes()
	{
		Boot(null);   // no Google account: the log-in panel
		var login = UILogin.Instance;
		Assert.True(login.m_PanelLogin.activeSelf);
		login.m_PanelLogin.SetActive(false);
		login.m_PanelProvision.SetActive(true);
		Run("set UILogin.m_ToggleProv1 true", "click UILogin.CheckProvision");   // one of the two terms: stays
		Assert.True(login.m_PanelProvision.activeSelf);
		Run("set UILogin.m_ToggleProv2 true", "click UILogin.CheckProvision");
		Assert.True(login.m_PanelLogin.activeSelf && !login.m_PanelProvision.activeSelf);

		string id = NewUser();
		Run($"set UILogin.m_JoinID {id}", "set UILogin.m_JoinPW secret", "set UILogin.m_JoinConfirmPW secrets", "click UILogin.Join");
		Assert.Contains("label m_LabelMessage: Nonidentical Passward", Screen);
		Assert.Null(GameServer.FindAccount(id));
		Run("click UI_Popup.OnClickOk", "set UILogin.m_JoinConfirmPW secret", "click UILogin.Join");
		Assert.Equal((Lobby, id, ""), (Level, Me.m_LoginID, Me.m_Nickname));

		Boot(null);
		foreach (var (who, pw, error) in new[] { (id, "wrong", "Wrong password."), (id, "", "Wrong password."), ("", "secret", "No such account.") })
		{
			Run("set UILogin.m_LabelID " + who, "set UILogin.m_LabelPW " + pw, "click UILogin.Login");
			Assert.Contains("label m_LabelMessage: " + error, Screen);
			Assert.True(UILogin.Instance.m_PanelLogin.activeSelf);
			Run("click UI_Popup.OnClickOk");
		}
		Run($"set UILogin.m_LabelID {id}", "set UILogin.m_LabelPW secret", "click UILogin.Login");
		Assert.Equal((Lobby, GameServer.FindAccount(id).id), (Level, Me.m_PlayerID));
	}

	[Fact]
	public void LobbyShowsTheTopBarStaminaTimeAndTheLevelUp()
	{
		var a = InLobby(NewUser(), a => { a.stamina = 3; a.exp = 50; a.staminaStamp = DateTime.Now; });
		var bg = UIMainLobbyBG.Instance;
		Assert.Equal(("1", "50%", a.money.ToString(), a.cash.ToString()), (bg.m_LevelLabel.text, bg.m_LevelText.text, bg.m_MoneyLabel.text, bg.m_CashLabel.text));
		Assert.Equal(new[] { "03", "03", "03", "04", "04" }, bg.m_StaminasSprite.Select(s => s.spriteName.Substring(14)));
		int Left() => (int)TimeSpan.ParseExact(bg.m_StaminaTimeLabel.text, @"mm\:ss", null).TotalSeconds;
		int left = Left();
		Assert.InRange(left, 290, 300);   // staminaPerSec 300
		Host.Run(2f);
		Assert.InRange(Left(), left - 3, left - 1);   // counts down

		var audio = BGMManager.Instance.m_BGMAudioSource;
		Assert.Equal(("title.old", true), (audio.clip.name, audio.isPlaying));   // no event in the config sheet
		Config.Instance.isDuringEvent = true;
		Host.Frame();
		Assert.Equal("title", audio.clip.name);

		Run("click UIMainLobbyBG.Cheat_Level", "wait 1");   // 150 exp: level 2 (needs 100)
		var up = bg.m_LevelUP_Panel.GetComponent<UI_LevelUp>();
		Assert.True(up.gameObject.activeSelf);
		Assert.Equal(("Level 2!", "2", "20%"), (up.m_Levelup.text, bg.m_LevelLabel.text, bg.m_LevelText.text));
		Run("click UI_LevelUp.Exit");
		Assert.False(up.gameObject.activeSelf);
	}

	[Fact]
	public void NoticeThenAttendanceBoardOnceADay()
	{
		string user = NewUser();
		var a = InLobby(user, x => x.lastAttend = DateTime.Today.AddDays(-1));   // the second day of attendance, no notice
		var board = UIManager.Instance.m_AttendCheck;
		Assert.True(board.gameObject.activeSelf);
		Assert.Equal("5 days", board.m_LabelRemainDay.text);   // 7 rows
		var stamps = board.m_Slots.Select(s => s.m_StampAnimator.gameObject.activeSelf);
		Assert.Equal(new[] { true, true, false, false, false, false, false }, stamps);   // done, today's, not yet
		Assert.Equal("500", board.m_Slots[0].m_LabelValue.text);

		// The next day, with a notice: the board once the notice is closed.
		GameServer.Notice = "Double gold this weekend!";
		a.lastAttend = DateTime.Today.AddDays(-1);
		Boot(user);
		Host.Run(3f);
		var bg = UIMainLobbyBG.Instance;
		board = UIManager.Instance.m_AttendCheck;
		Assert.True(bg.m_PanelNotice.activeSelf && !board.gameObject.activeSelf);
		Assert.Contains("label m_LabelNotice: Double gold this weekend!", Screen);
		Run("click UIMainLobbyBG.OnclickHideNotice");
		Assert.True(board.gameObject.activeSelf);
		Assert.Equal("4 days", board.m_LabelRemainDay.text);

		// The same day again: the notice (the back key closes it), then no board.
		Boot(user);
		Assert.True(UIMainLobbyBG.Instance.m_PanelNotice.activeSelf);
		Run("key Escape");
		Assert.False(UIMainLobbyBG.Instance.m_PanelNotice.activeSelf || UIManager.Instance.m_AttendCheck.gameObject.activeSelf);
	}

	[Fact]
	public void OptionsAreKeptAcrossRunsAndLogOutSignsOutOfGoogle()
	{
		string user = NewUser(), prefs = Path.GetTempFileName();
		try
		{
			InLobby(user, prefs: prefs);
			Run("click LobbyMenu.Open UIOption");
			Assert.Contains("label bgSoundLabel: ON\n  label effSoundLabel: ON\n  label vibrateLabel: ON", Screen);
			Device.Vibrations.Clear();
			Run("click UIOption.ClickBgSoundButton", "click UIOption.ClickEffSoundButton", "click UIOption.OnClickVibrate", "click UIOption.OnClickVibrate", "click UIOption.OnClickVibrate");
			Assert.Contains("label bgSoundLabel: OFF\n  label effSoundLabel: OFF\n  label vibrateLabel: OFF", Screen);
			Assert.Equal(new long[] { 50 }, Device.Vibrations);   // only when turned on
			Assert.Equal(0f, BGMManager.Instance.m_BGMAudioSource.volume);

			Boot(user, prefs);
			Host.Run(3f);
			Run("click LobbyMenu.Open UIOption");
			Assert.Contains("label bgSoundLabel: OFF\n  label effSoundLabel: OFF\n  label vibrateLabel: OFF", Screen);
			Assert.Equal((0f, 0f), (BGMManager.Instance.m_BGMAudioSource.volume, SoundManager.Instance.GetComponent<AudioSource>().volume));

			Run("click UIManager.Open_ServiceCenter");
			Assert.Equal(new[] { "http://www.naver.com/" }, Host.OpenedURLs);

			Run("click UIManager.LogOut");
			Assert.Contains("label m_LabelMessage: Log out?", Screen);
			Local.Calls.Clear();
			Environment.SetEnvironmentVariable("PLAY_GAMES_USER", null);   // the player signs in with no account now
			Run("click UI_Popup.OnClickOk");
			Assert.Equal(new[] { "SignOut" }, Local.Calls);
			Assert.Equal((Splash, -1, false), (Level, Me.m_PlayerID, Me.m_bIsLogined));
			Assert.True(UILogin.Instance.m_PanelLogin.activeSelf);
			Assert.Contains("i\tPlayerID\t-1", File.ReadAllText(prefs));
		}
		finally { File.Delete(prefs); }
	}

	[Fact]
	public void NicknameChangesFromTheLobby()
	{
		var a = InLobby(NewUser());
		Run("click LobbyMenu.Open UINickName");
		Assert.Contains($"label m_Nick/label: {a.nickname}", Screen);
		Run("set UINickName.m_Nick", "click UINickName.OnClickNickName");
		Assert.Contains("label m_LabelMessage: Enter a nickname.", Screen);
		Run("click UI_Popup.OnClickOk", "set UINickName.m_Nick Bruce", "click UINickName.OnClickNickName");   // a seeded player's
		Assert.Contains("label m_LabelMessage: That nickname is taken.", Screen);
		Assert.True(LobbyMenuPanel<UINickName>().activeSelf);

		string name = NewUser();
		Run("click UI_Popup.OnClickOk", "set UINickName.m_Nick " + name, "click UINickName.OnClickNickName");
		Assert.False(LobbyMenuPanel<UINickName>().activeSelf);
		Assert.Contains("label m_LabelNickName: " + name, Screen);
		Assert.Equal(name, a.nickname);
	}

	static GameObject LobbyMenuPanel<T>() where T : Component => Host.Objects.First(go => go.GetComponent<T>() != null);

	[Fact]
	public void BackKeyClosesTheTopPanelElseAsksToQuit()
	{
		InLobby(NewUser());
		Run("click LobbyMenu.Open UIOption", "key Escape");
		Assert.False(LobbyMenuPanel<UIOption>().activeSelf);
		Run("key Escape");
		var exit = UIManager.EXIT_Popup;
		Assert.Equal((true, "Quit the game?"), (exit.gameObject.activeSelf, exit.m_LabelMessage.text));
		Run("key Escape");   // the popup's cancel
		Assert.False(exit.gameObject.activeSelf || Host.QuitRequested);
		Run("key Escape", "click UI_Popup.OnClickOk");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void PopupHidesAndForgetsItsCallbackBeforeCallingIt()
	{
		Boot(null);
		Run("key Escape");   // the splash's quit question
		var popup = UILogin.Instance.PopupDialog;
		Run("click UI_Popup.OnClickCancel");
		popup.OnClickCancel();   // again: no callback left, nothing happens
		Assert.False(popup.gameObject.activeSelf || Host.QuitRequested);

		// A callback that reopens the popup: it finds it hidden, and the reopened one keeps its own callback.
		var calls = new List<string>();
		popup.OpenTwoBtnPopup("first", ok => { calls.Add(ok + " " + popup.gameObject.activeSelf); popup.OpenOneBtnPopup("second", b => calls.Add(b + "")); });
		Run("click UI_Popup.OnClickOk");
		Assert.Equal(new[] { "True False" }, calls);
		Assert.Equal((true, false, "second"), (popup.gameObject.activeSelf, popup.m_BtnCancel.activeSelf, popup.m_LabelMessage.text));
		Run("click UI_Popup.OnClickOk");
		popup.OnClickOk();   // a repeated tap
		Assert.Equal(new[] { "True False", "True" }, calls);
	}

	[Fact]
	public void NetworkErrorOffersRetryWhichResendsTheRequest()
	{
		// A first start with no network: the version check's error reads its text (the bundled table).
		StartWith(DeadHost());
		Assert.Matches("label m_LabelMessage: Network error: .+\\. Retry\\?", Screen);
		// An answer that is no packet (a proxy's page) is a bad answer, offered again.
		StartWith(Answering("<html>Sign in to the network</html>"));
		Assert.Contains("label m_LabelMessage: Bad answer from the server. Retry?", Screen);

		var a = InLobby(NewUser());
		string up = Environment.GetEnvironmentVariable("WWW_HOST"), name = NewUser();
		Environment.SetEnvironmentVariable("WWW_HOST", DeadHost());
		Run("click LobbyMenu.Open UINickName", "set UINickName.m_Nick " + name, "click UINickName.OnClickNickName");
		Assert.Matches("label m_LabelMessage: Network error: .+\\. Retry\\?", Screen);
		Assert.NotEqual(name, a.nickname);
		Environment.SetEnvironmentVariable("WWW_HOST", up);
		Run("click UI_Popup.OnClickOk");
		Assert.Equal((name, name), (a.nickname, UI_OPMainLobby_Character.Instance.m_LabelNickName.text));
		Assert.False(UIManager.Instance.m_WaitPopup.gameObject.activeSelf);

		// Back at the splash the version check fails; the retry logs in again.
		Run("click UIManager.LogOut");
		Environment.SetEnvironmentVariable("WWW_HOST", DeadHost());
		Run("click UI_Popup.OnClickOk");
		Assert.Equal(Splash, Level);
		Assert.Matches("label m_LabelMessage: Network error: .+\\. Retry\\?", Screen);
		Environment.SetEnvironmentVariable("WWW_HOST", up);
		Run("click UI_Popup.OnClickOk");
		Assert.Equal((Lobby, a.id), (Level, Me.m_PlayerID));

		Environment.SetEnvironmentVariable("WWW_HOST", DeadHost());
		Run("click UIManager.LogOut", "click UI_Popup.OnClickOk", "click UI_Popup.OnClickCancel");
		Assert.True(Host.QuitRequested);
	}
}
