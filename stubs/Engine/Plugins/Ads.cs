// Stand-in for the ad SDK (InterstitialAd, BannerAd): no ads are shown; the calls are counted.
using UnityEngine;

public static class InterstitialAd
{
	public static int PrepareCount, ShowCount, DestroyCount;
	/// <summary>Once prepared, the plug-in keeps an ad loaded (it loads the next one after a show); ShowIfPossible
	/// shows only then. Destroy frees the shown ad's view (the game calls it before each game).</summary>
	public static bool IsLoaded;

	public static void Prepare() { PrepareCount++; IsLoaded = true; }
	public static void ShowIfPossible() { if (IsLoaded) ShowCount++; }
	public static void Destroy() { DestroyCount++; }
}

public class BannerAd : MonoBehaviour
{
	public static int PrepareCount, DestroyCount;

	public void Prepare() { PrepareCount++; }
	public void DestroyPreloadedAd() { DestroyCount++; }
}
