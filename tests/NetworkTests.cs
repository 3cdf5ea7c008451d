using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Data sheets downloaded through WWW from the sheet host stand-in on 127.0.0.1 (pumped by the splash scene's
// ServerManager as in the game), and the player's stamina clock.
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
}
