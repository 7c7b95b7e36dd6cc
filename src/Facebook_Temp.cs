using UnityEngine;

// Logs the player in to Facebook, asking for the publish permission.
public class Facebook_Temp : MonoBehaviour {

	public static Facebook_Temp fbTemp;

	void Awake()
	{
		fbTemp = this;
	}

	public void CallFBLogin()
	{
		FacebookAndroid.loginWithPublishPermissions(new string[] { "publish_actions" }, OnLogin);
	}

	void OnLogin(bool loggedIn, string[] granted)
	{
		gameConfigs.isLoggedinOnFacebook = loggedIn;
		gameConfigs.haspublishpermissions = System.Array.IndexOf(granted, "publish_actions") >= 0;
	}
}
