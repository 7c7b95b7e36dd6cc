// Stand-ins for Prime31's AdMob, Chartboost and Flurry plugins and Utils: the services are not rebuilt. Each
// call prints what was asked; the ad networks answer on the next frame (failed when there is no ad id).
using System;
using UnityEngine;

namespace Prime31 {

	public static class AdMobAndroid {
		public static void init(string publisherId) { Debug.Log("AdMob: init " + publisherId); }

		public static void requestInterstital(string adUnitId)
		{
			Debug.Log("AdMob: requestInterstital " + adUnitId);
			if (adUnitId == "") Engine.Later(0, () => AdMobAndroidManager.failedToReceiveAdEvent("no ad id"));
			else Engine.Later(0, () => AdMobAndroidManager.interstitialReceivedAdEvent());
		}

		public static void displayInterstital()
		{
			Debug.Log("AdMob: displayInterstital");
			Engine.Later(0, () => AdMobAndroidManager.interstitialDismissingScreenEvent());
		}
	}

	public static class AdMobAndroidManager {
		public static Action<string> failedToReceiveAdEvent;
		public static Action interstitialDismissingScreenEvent, interstitialReceivedAdEvent;
	}

	public static class ChartboostAndroid {
		public static void init(string appId, string appSignature, bool cacheAtStart) { Debug.Log("Chartboost: init " + appId + " " + appSignature); }

		public static void cacheInterstitial(string location)
		{
			Debug.Log("Chartboost: cacheInterstitial " + location);
			Engine.Later(0, () => ChartboostAndroidManager.didCacheInterstitialEvent(location));
		}

		public static void showInterstitial(string location)
		{
			Debug.Log("Chartboost: showInterstitial " + location);
			Engine.Later(0, () => ChartboostAndroidManager.didFinishInterstitialEvent(location));
		}
	}

	public static class ChartboostAndroidManager {
		public static Action<string> didCacheInterstitialEvent, didFinishInterstitialEvent;
	}

	public static class FlurryAndroid {
		public static void logEvent(string eventName) { Debug.Log("Flurry: logEvent " + eventName); }
	}

	public static class Utils {
		public static void logObject(object obj) { Debug.Log(obj); }
	}
}
