// Stand-in for the AdBuddiz ad SDK: keeps the publisher keys, caches an ad once a key is set, and
// "shows" it by printing a line, which uses the cached ad up.
using System;

public static class AdBuddizBinding
{
	static string androidKey, iosKey;
	static bool cached;

	public static void SetAndroidPublisherKey (string key) { androidKey = key; }

	public static void SetIOSPublisherKey (string key) { iosKey = key; }

	public static void CacheAds () { cached |= androidKey != null || iosKey != null; }

	public static bool IsReadyToShowAd () { return cached; }

	public static void ShowAd ()
	{
		Console.WriteLine ("ad: shown");
		cached = false;
	}
}
