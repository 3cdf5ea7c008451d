// Stand-in for the GooglePlayGames plug-in: PlayGamesPlatform is the Social stand-in (UnityEngine.SocialPlatforms.Local,
// signing in as PLAY_GAMES_USER) plugged in as Social.Active by Activate().
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform sInstance;

		public static PlayGamesPlatform Instance => sInstance ??= new PlayGamesPlatform();

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}
	}
}
