// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms) and the sign-in service
// behind it. Authenticate succeeds as the user named by the environment setting PLAY_GAMES_USER and fails when
// it is unset. Leaderboard and achievement calls are recorded in Local.Calls and answer success when signed in.
// GooglePlayGames.PlayGamesPlatform derives from Local and is plugged in as Social.Active.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public class LocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }
		public string userName { get; private set; }
		public string id { get; private set; }
		public void Authenticate(Action<bool> callback)
		{
			string user = Environment.GetEnvironmentVariable("PLAY_GAMES_USER");
			authenticated = !string.IsNullOrEmpty(user);
			userName = id = authenticated ? user : null;
			callback?.Invoke(authenticated);
		}
		public void SignOut() { authenticated = false; userName = id = null; }
	}

	public class Local : ISocialPlatform
	{
		/// Every call, in order: "ReportScore LEADERBOARD_ID 42", "ReportProgress ID 100", "ShowLeaderboardUI",
		/// "ShowAchievementsUI", "SignOut".
		public static readonly List<string> Calls = new List<string>();
		readonly LocalUser m_User = new LocalUser();
		public ILocalUser localUser => m_User;
		public void ReportScore(long score, string board, Action<bool> callback) => Answer($"ReportScore {board} {score}", callback);
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) => Answer($"ReportProgress {achievementID} {progress}", callback);
		public void ShowAchievementsUI() => Calls.Add("ShowAchievementsUI");
		public void ShowLeaderboardUI() => Calls.Add("ShowLeaderboardUI");
		public void SignOut() { Calls.Add("SignOut"); m_User.SignOut(); }
		void Answer(string call, Action<bool> callback) { Calls.Add(call); callback?.Invoke(m_User.authenticated); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}
}
