// Stand-in for the ad SDK (InterstitialAd, BannerAd): no ads are shown; the calls are counted.
using UnityEngine;

public static class InterstitialAd
{
	public static int PrepareCount, ShowCount, DestroyCount;
	/// <summary>A prepared ad waits to be shown; ShowIfPossible shows (and uses up) only a prepared one.</summary>
	public static bool IsLoaded;

	public static void Prepare() { PrepareCount++; IsLoaded = true; }
	public static void ShowIfPossible() { if (IsLoaded) { ShowCount++; IsLoaded = false; } }
	public static void Destroy() { DestroyCount++; IsLoaded = false; }
}

public class BannerAd : MonoBehaviour
{
	public static int PrepareCount, DestroyCount;

	public void Prepare() { PrepareCount++; }
	public void DestroyPreloadedAd() { DestroyCount++; }
}
