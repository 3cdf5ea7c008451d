using System;
using UnityEngine;

// A run of the game through the example's start, as the tests drive it.
public static class GameRun
{
	/// <summary>A fresh app run from the boot scene, with the phone's Google account user (null: none); prefs: the file
	/// PlayerPrefs persist to (null: memory only).</summary>
	public static void Launch(string user, string prefs = null)
	{
		Host.Reset();
		Host.PrefsPath = prefs;
		Environment.SetEnvironmentVariable("PLAY_GAMES_USER", user);
		Program.Boot();
	}

	/// <summary>Runs frames until done, for at most that many seconds; answers done.</summary>
	public static bool RunUntil(Func<bool> done, float seconds = 30f)
	{
		for (float t = 0; t < seconds && !done(); t += Host.FrameTime) Host.Frame();
		return done();
	}
}
