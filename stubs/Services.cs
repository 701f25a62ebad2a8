// Stand-ins for the ad SDK (Chartboost) and the analytics SDK (GoogleAnalytics): each prints what
// it would send.
using System;

public static class Chartboost
{
	static string appId;
	static bool interstitialCached;

	public static void Init (string appId, string appSignature)
	{
		Chartboost.appId = appId;
		Console.WriteLine ("Chartboost starts app " + appId);
	}

	public static void CacheInterstitial ()
	{
		interstitialCached = true;
		Console.WriteLine ("Chartboost caches an interstitial for app " + appId);
	}

	/// <summary>
	/// Shows the cached interstitial; with none cached nothing is shown.
	/// </summary>
	public static void ShowInterstitial ()
	{
		if (!interstitialCached)
			return;
		interstitialCached = false;
		Console.WriteLine ("Chartboost shows an interstitial for app " + appId);
	}
}

public static class GoogleAnalytics
{
	static string trackingId;

	public static void Start (string trackingId)
	{
		GoogleAnalytics.trackingId = trackingId;
	}

	public static void LogScreen (string screen)
	{
		Console.WriteLine ("analytics " + trackingId + " screen " + screen);
	}

	public static void LogEvent (string category, string action)
	{
		Console.WriteLine ("analytics " + trackingId + " event " + category + "/" + action);
	}
}
