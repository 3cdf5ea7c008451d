// Stand-in for the Unity engine: Application, Time, Debug and their enums.
using System;
using System.Globalization;

namespace UnityEngine
{
	public sealed class Application
	{
		/// <summary>Takes effect at the start of the next frame (Host.Frame).</summary>
		public static void LoadLevel(string name) => Host.RequestLoad(name, false, null);
		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			var op = new AsyncOperation();
			Host.RequestLoad(name, true, op);
			return op;
		}
		public static string loadedLevelName => Host.s_LevelName;
		/// <summary>
		/// Only records the URL in Host.OpenedURLs; Unity opens it in the browser or in the app
		/// that handles it.
		/// </summary>
		public static void OpenURL(string url) => Host.OpenedURLs.Add(url);
		/// <summary>
		/// Only sets Host.QuitRequested, while in a player build Unity shuts the application down.
		/// </summary>
		public static void Quit() => Host.QuitRequested = true;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Always reports a local-area connection, whatever the machine's network; Unity reports
		/// the device's actual reachability.
		/// </summary>
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>The machine's language (CultureInfo.CurrentUICulture).</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string iso = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				var langs = ("af Afrikaans ar Arabic eu Basque be Belarusian bg Bulgarian ca Catalan zh Chinese cs Czech da Danish nl Dutch en English "
					+ "et Estonian fo Faroese fi Finnish fr French de German el Greek he Hebrew hu Hungarian is Icelandic id Indonesian it Italian "
					+ "ja Japanese ko Korean lv Latvian lt Lithuanian nb Norwegian no Norwegian pl Polish pt Portuguese ro Romanian ru Russian "
					+ "sr SerboCroatian hr SerboCroatian sk Slovak sl Slovenian es Spanish sv Swedish th Thai tr Turkish uk Ukrainian vi Vietnamese").Split(' ');
				for (int i = 0; i < langs.Length; i += 2)
					if (langs[i] == iso) return Enum.Parse<SystemLanguage>(langs[i + 1]);
				return SystemLanguage.Unknown;
			}
		}
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French,
		German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian,
		Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown = 40, Hungarian = 18
	}
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public sealed class Time
	{
		internal static double s_Time, s_RealTime;
		internal static int s_FrameCount;
		public static float time => (float)s_Time;
		public static float deltaTime => Host.FrameTime * timeScale;
		public static float unscaledDeltaTime => Host.FrameTime;
		public static float realtimeSinceStartup => (float)s_RealTime;
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount => s_FrameCount;
	}

	/// <summary>Logs to standard output.</summary>
	public sealed class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
	}
}
