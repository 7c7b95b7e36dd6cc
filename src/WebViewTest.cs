using UnityEngine;

// The more-games web view: shows the more-games or the exit page in the Android activity's web view.
public class WebViewTest : MonoBehaviour {

	public static WebViewTest mee;
	public static bool ismoreGamesShowing;

	AndroidJavaClass activity = new AndroidJavaClass("com.example.passmsg.MainActivity");

	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
		mee = this;
	}

	public void myStart()
	{
		activity.CallStatic("showWebView", LoadXML.moreGamesPage);
		ismoreGamesShowing = true;
	}

	public void myStart2()
	{
		activity.CallStatic("showWebView", LoadXML.exitPage);
	}

	public void hidWebView()
	{
		activity.CallStatic("hideWebView");
		ismoreGamesShowing = false;
	}
}
