using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Player state, server requests and data sheets, end to end: PlayerInfo → CustomNetwork (AES over WWW) → the server
// stand-in on 127.0.0.1, pumped by the splash scene's ServerManager as in the game.
public class NetworkTests : IDisposable
{
	static PlayerInfo Me => PlayerInfo.Instance;
	readonly CultureInfo m_Culture = CultureInfo.CurrentCulture;
	readonly string m_Resources = Environment.GetEnvironmentVariable("RESOURCES_DIR");

	public NetworkTests()
	{
		Host.Reset();
		Host.PrefsPath = null;
		HttpNetwork.offlineMode = false;
		WWWData.useResources = false;
		Config.Instance = null;
	}

	public void Dispose()
	{
		CultureInfo.CurrentCulture = m_Culture;
		Environment.SetEnvironmentVariable("RESOURCES_DIR", m_Resources);
		Config.Instance = null;
		GameServer.Rng = new System.Random();
	}

	// The splash scene's ServerManager, on a fresh run of the app (its first Awake keeps it), talking to the server.
	static void Online()
	{
		Program.FreshRun();
		new GameObject("ServerManager").AddComponent<ServerManager>();
	}

	static void Until(Func<bool> done, int frames = 300)
	{
		for (int i = 0; i < frames && !done(); i++) Host.Frame();
		Assert.True(done(), "no answer within " + frames + " frames");
	}

	static (HttpNetwork.Packet p, bool ok) Call(Action<PlayerInfo.OnResult> send)
	{
		HttpNetwork.Packet got = null;
		bool ok = false;
		send((p, success) => { got = p; ok = success; });
		Until(() => got != null);
		return (got, ok);
	}

	static string NewId() => "nt" + Guid.NewGuid().ToString("N").Substring(0, 10);

	[Fact]
	public void JoinThenLoginFillsThePlayerFromTheServer()
	{
		Online();
		string id = NewId();
		Assert.True(Call(cb => Me.Join(id, "pw", cb)).ok);
		var (p, ok) = Call(cb => Me.Login(id, "pw", cb));

		var a = GameServer.FindAccount(id);
		Assert.True(ok);
		Assert.Equal(a.id, ((CustomNetwork.LOGIN)p).userID);
		Assert.True(Me.m_bIsLogined);
		Assert.Equal((a.id, a.id, id), (Me.m_PlayerID, ServerManager.Network.m_UserID, Me.m_LoginID));
		Assert.Equal((a.level, a.money, a.cash, a.stamina, a.staminaMax), (Me.m_Level, Me.m_Money, Me.m_Cash, Me.m_Stamina, Me.m_StaminaMax));
		Assert.True(Me.m_Money >= 1000);
		Assert.Equal((2, 1), (Me.m_MesssageCount, Me.m_friendRequestCount)); // the welcome mails and one friend request
		Assert.Equal(new[] { a.items[0].itemOriginalID }, Me.m_Items.Select(i => i.itemIndex));
		Assert.Equal(a.items[0].itemOriginalID, Me.m_EquipedStance);
	}

	[Fact]
	public void ServerErrorsReachOnResultAsFalse()
	{
		Online();
		string id = NewId();
		Assert.True(Call(cb => Me.Join(id, "pw", cb)).ok);

		var (dup, ok) = Call(cb => Me.Join(id, "pw2", cb));
		Assert.False(ok);
		Assert.Equal((int)GameInfo.eError.DuplicateAccount, dup.ERROR);

		var (bad, ok2) = Call(cb => Me.Login(id, "wrong", cb));
		Assert.False(ok2);
		Assert.NotEqual(0, bad.ERROR);
		Assert.False(Me.m_bIsLogined);
		Assert.Equal(-1, Me.m_PlayerID);
	}

	[Fact]
	public void SheetDownloadMapsHeadersOntoFields()
	{
		Online();
		var dir = Directory.CreateTempSubdirectory("nettests");
		Directory.CreateDirectory(Path.Combine(dir.FullName, "Data"));
		File.WriteAllText(Path.Combine(dir.FullName, "Data", "990.csv"),
			"level,nextExp,staminaPerSec,StaminaPerSec,hpConsume,isDuringEvent\n1,100,120,7,2.5,0\n2,250,90,7,1.5,1\n");
		Environment.SetEnvironmentVariable("RESOURCES_DIR", dir.FullName);
		CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // decimal comma

		WWWData data = null;
		WWWData.RequestReadFromGoogleDrive(990, d => data = d);
		Until(() => data != null);

		var config = data.GetInstance<Config>(); // a class: the first row
		Assert.Equal(120, config.staminaPerSec);  // exact header only, not "StaminaPerSec"
		Assert.Equal(2.5f, config.hpConsume);     // invariant culture
		Assert.False(config.isDuringEvent);
		Assert.Equal(25, config.enemyMaxCount);   // no column: keeps its initializer

		var levels = data.GetInstance<GameInfo.LevelInfo[]>(); // an array: one element a row
		Assert.Equal(new[] { (1, 100), (2, 250) }, levels.Select(l => (l.level, l.nextExp)));
		dir.Delete(true);
	}

	[Fact]
	public void StaminaRegainsOnePointPerStaminaPerSecUpToTheMaximum()
	{
		Config.Instance = new Config { staminaPerSec = 2 };
		Me.m_bIsLogined = true;
		Me.m_Stamina = Me.m_StaminaMax = 5;
		// GameManager.Update calls UpdateStamina once a frame.
		void Play(float seconds) { for (float t = 0; t < seconds - 1e-4f; t += Host.FrameTime) { Host.Frame(); Me.UpdateStamina(); } }

		Play(1f);           // full: the timer waits at staminaPerSec
		Me.m_Stamina = 3;   // two points spent
		Play(1.9f);
		Assert.Equal(3, Me.m_Stamina);
		Play(0.2f);
		Assert.Equal(4, Me.m_Stamina);
		Play(1.8f);
		Assert.Equal(4, Me.m_Stamina);
		Play(0.2f);
		Assert.Equal(5, Me.m_Stamina);
		Play(10f);
		Assert.Equal(5, Me.m_Stamina);
	}

	// Sheet 7: mystique 100 costs 500 money at level 1; sheet 20 row 1: MystiqueC enchant 500 money at 93 %, row 2: 1000.
	[Fact]
	public void PurchaseChargesThePriceAndEnchantSucceedsByTheRate()
	{
		Online();
		GameInfo.Load();
		Until(() => GameInfo.IsLoaded);
		string id = NewId();
		Assert.True(Call(cb => Me.Join(id, "pw", cb)).ok);
		Assert.True(Call(cb => Me.Login(id, "pw", cb)).ok);
		int money = Me.m_Money;

		Assert.True(Call(cb => Me.BuyMysticque("100", cb)).ok);
		var item = Me.m_Items.Single(i => i.itemIndex == "100");
		Assert.Equal(money - 500, Me.m_Money);

		(HttpNetwork.Packet p, bool ok) Enchant(bool lucky)
		{
			GameServer.Rng = new System.Random(Enumerable.Range(1, 999).First(s => new System.Random(s).NextDouble() * 100 < 93 == lucky));
			return Call(cb => Me.UpgradeMyticqe(item.id, 1, cb));
		}
		var (p, ok) = Enchant(false);
		Assert.True(ok);
		Assert.Equal((0, 1, money - 1000), (((CustomNetwork.UPGRADEITEM)p).upgrade, item.level, Me.m_Money));
		(p, ok) = Enchant(true);
		Assert.Equal((1, 2, money - 1500), (((CustomNetwork.UPGRADEITEM)p).upgrade, item.level, Me.m_Money));
		Assert.True(money - 1500 < 1000);
		(p, ok) = Enchant(true); // not enough money
		Assert.False(ok);
		Assert.Equal((2, money - 1500), (item.level, Me.m_Money));
	}
}
