// Stand-ins for the rate dialog, Google Analytics, push notifications and the Facebook plugin: the services
// are not rebuilt. Each call prints what was asked.
using System;
using UnityEngine;

public static class RateMe {
	public static void setRemindMeDelay(TimeSpan delay) { Debug.Log("RateMe: setRemindMeDelay " + delay); }

	// The dialog waits for the player: RateMeListener's buttons are the host's input.
	public static void askToRate(string appId, string title, string message, string rateButton, string remindButton, string cancelButton)
	{
		Debug.Log("RateMe: askToRate " + appId + ": " + title + " " + message);
	}
}

public static class RateMeListener {
	public static string mygameID = gameConfigs.APP_ID;
	public static event Action OnRateClickedEvent, OnRemindMeClickedEvent;
	public static void rateClicked() { OnRateClickedEvent?.Invoke(); }
	public static void remindMeClicked() { OnRemindMeClickedEvent?.Invoke(); }
}

public class Analytics : MonoBehaviour {
	public static Analytics Instance, gua;
	void Awake() { Instance = gua = this; }
	public void sendEventHit(string category, string action) { print("Analytics: " + category + " " + action); }
}

public static class PushNotificationsAndroid {
	public static AndroidJavaObject pushwoosh = new AndroidJavaClass("PushNotifications");
}

public static class FacebookAndroid {
	// Answers logged in, with the permissions asked, on the next frame.
	public static void loginWithPublishPermissions(string[] permissions, Action<bool, string[]> completion)
	{
		Debug.Log("Facebook: login asking " + string.Join(", ", permissions));
		Engine.Later(0, () => completion(true, permissions));
	}
}
