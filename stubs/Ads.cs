// Stand-ins for the ad services, which are not rebuilt here: Unity Ads, Chartboost and the Google
// Mobile Ads interstitial wrapper. No ad is fetched or shown; each logs what it was asked, so a run
// shows when an ad would appear.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	/// <summary>
	/// Ready, and a shown ad reports Finished, unless a test sets ready or result otherwise.
	/// </summary>
	public static class Advertisement
	{
		public static bool ready = true;
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady(string placementId = null) => ready;

		public static void Show(string placementId = null, ShowOptions showOptions = null)
		{
			Debug.Log("Unity Ads: show " + (placementId ?? "default placement") + ", " + result);
			showOptions?.resultCallback?.Invoke(result);
		}
	}
}

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation LevelStart = new CBLocation("Level Start");
		readonly string name;

		CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString() => name;
	}

	public static class Chartboost
	{
		public static void cacheInterstitial(CBLocation location) => Debug.Log("Chartboost: cache interstitial at " + location);
		public static void showInterstitial(CBLocation location) => Debug.Log("Chartboost: show interstitial at " + location);
		public static bool isInitialized() => false;
	}
}

/// <summary>
/// The scene's Google Mobile Ads interstitial wrapper.
/// </summary>
public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	public void ShowInterstitial() => Debug.Log("Google Mobile Ads: show interstitial");
}
