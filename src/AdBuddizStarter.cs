/*
 * At startup, registers both platform publisher keys with the ad binding, then caches ads.
 */
using UnityEngine;

public class AdBuddizStarter : MonoBehaviour {

	void Start () {
		AdBuddizBinding.SetAndroidPublisherKey("YOUR_ANDROID_PUBLISHER_KEY");
		AdBuddizBinding.SetIOSPublisherKey("YOUR_IOS_PUBLISHER_KEY");
        AdBuddizBinding.CacheAds();
	}
}
