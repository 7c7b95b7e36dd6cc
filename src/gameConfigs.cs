/*
 * Persistent singleton that runs ads, rating prompts, a promo popup and click and install
 * reporting for the game. Awake keeps it alive across scenes and stores it in mee. Start sets up
 * the ad SDKs and their event handlers, seeds PlayerPrefs defaults and may download the popup
 * image. Other code calls runActions with a page name, which runs that page's configured action
 * list through loadActions, logs analytics and shows or hides the popup. Update checks each frame
 * for a release on the popup and for the back key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class gameConfigs : MonoBehaviour {

	public static bool isLoggedinOnFacebook;
	public static bool haspublishpermissions;
	public static gameConfigs mee;
	private static AndroidJavaObject pushwoosh;
	
	public static bool rateClcikedOnce;
	public static bool promoteClickOnce;
	
	private static bool mgClcikedOnce;
	private static bool FbClcikedOnce;
	private static bool buyProClcikedOnce;
	private static bool gamePromoClcikedOnce;
	private static bool gamePromoClcikedOnce2;
	
	public static string APP_ID = "com.daldalor.motoracing3d";

	/// <summary>
	/// Time.time of the last AdMob interstitial. Starting at -120 lets the first check in
	/// showAbMobAd pass at startup when LoadXML.AdmobTimer is 120 or less.
	/// </summary>
	public static float adshowenAt = -120;

	/// <summary>
	/// Counts every showAbMobAd call that passes the timer check. Once it exceeds
	/// LoadXML.AdmobMaxReq, Chartboost is shown instead of AdMob.
	/// </summary>
	public static int adMobsCount;

	public static bool AdmobReady;

	public static bool rated;
	public static bool backClicked;

	/// <summary>
	/// Loop index and current entry for loadActions, kept as fields rather than locals.
	/// </summary>
	private int k;

	private string actionn = string.Empty;

	public AndroidJavaClass jo;
	 

	GameObject menuImg;
	public string[] PopUp_ToString;
	
	void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Keeps this object and its ad event subscriptions across scene loads. Static code reaches
		// the instance through mee, as MovementControl does with mee.clickstorePHP.
		DontDestroyOnLoad(this.gameObject);
		mee = this;
	}
	
	void Start () {

		// SDK setup and the install report run only on mobile. runActions returns early on the
		// same flag.
		if (LoadXML.ForMobile) 
		{
			AdMobAndroid.init("pub-0000000000000000");
			AdMobAndroid.requestInterstital(LoadXML.ADMOB_ID);
			AdMobAndroidManager.failedToReceiveAdEvent += failedToReceiveAdEvent;
			AdMobAndroidManager.interstitialDismissingScreenEvent += interstitialDismissingScreenEvent;
			AdMobAndroidManager.interstitialReceivedAdEvent += interstitialReceivedAdEvent;

			ChartboostAndroid.init(LoadXML.CHARTBOOST_ID,LoadXML.CHARTBOOST_ID2,true);
			
			ChartboostAndroid.cacheInterstitial("splash-screen");
			ChartboostAndroidManager.didCacheInterstitialEvent +=didCacheInterstitialEvent;			
			ChartboostAndroidManager.didFinishInterstitialEvent += didFinishInterstitialEvent;
			
			RateMeListener.OnRateClickedEvent += OnRateClicked;
			RateMeListener.OnRemindMeClickedEvent += OnRemindMeClicked;
			// TimeSpan(days, hours, minutes, seconds), so the remind-me delay is one second.
			RateMe.setRemindMeDelay(new System.TimeSpan(0,0,0,1));

		


			// The firsttimeinstall key marks the first launch, so installstore runs once for each
			// set of saved PlayerPrefs.
			if (!PlayerPrefs.HasKey("firsttimeinstall"))
			{
				PlayerPrefs.SetString("firsttimeinstall","true");
				StartCoroutine(installstore());
			}

		}
		
		if (!PlayerPrefs.HasKey("newgamename"))
		{
			PlayerPrefs.SetString("newgamename","somegame");
		}
		if (!PlayerPrefs.HasKey("oldgames"))
		{
			PlayerPrefs.SetString("oldgames","alloldgames");
		}



		// Ad paths compare this value against the string "true", so any other stored value allows
		// ads.
		if (!PlayerPrefs.HasKey(gameEnum.NoAds))
		{
			PlayerPrefs.SetString(gameEnum.NoAds,"false");
		}
		
		print(LoadXML.popUpRequire);		
		// When this flag is off, menuImg stays null and every popup step below is skipped by its
		// null check.
		if(LoadXML.popUpRequire)
		{
			print ("Loaded Small Adss");
			StartCoroutine(LoadPopup());
		}
		else
		{
			print ("Small Ad is Off");
		}
	}

	void runloc()
	{
		PushNotificationsAndroid.pushwoosh.Call("scheduleLocalNotification","testing code..",10);
	}
	
	
	void ResetAllPLayerPrefs()
	{
	}
	
	void UnlockAllPlayerPrefs()
	{
	}

	void didCacheInterstitialEvent( string location )
	{	
		Debug.Log( "didCacheInterstitialEvent: " + location );
	}
	
	void didFinishInterstitialEvent( string param )
	{
		Debug.Log( "didFinishInterstitialEvent: " + param );
	}
	
	/// <summary>
	/// Called from OnDisable. promoteClickOnce is not among the flags cleared here.
	/// </summary>
	public static void resetAll()
	{
		rateClcikedOnce = false;
		mgClcikedOnce = false;
		FbClcikedOnce = false;
		buyProClcikedOnce = false;
		gamePromoClcikedOnce = false;
		gamePromoClcikedOnce2 = false;
	}
	
	public static void postOnFacebook()
	{
		Facebook_Temp.fbTemp.CallFBLogin();
	}
	
	
	public static void completionHandler( string error, object result )
	{
		if( error != null )
			Debug.LogError(error);
		else
			Utils.logObject(result);
	}
	
	public static void moreGames()
	{
		if(!mgClcikedOnce){
			WebViewTest.mee.myStart();
		}
	}
	
	/// <summary>
	/// Opens the store page only while rateClcikedOnce is false, so repeated taps open it once
	/// until resetAll.
	/// </summary>
	public static void rateUs()
	{
		if(!rateClcikedOnce){
			Application.OpenURL("market://details?id=com.daldalor.motoracing3d");
			rateClcikedOnce = true;
		}
	}
	
	public static void buyPro()
	{
		if(!buyProClcikedOnce){
			Application.OpenURL("market://details?id=com.daldalor.motoracing3d");
			buyProClcikedOnce = true;
		}
	}
	
	public static void promoUs()
	{
		if(!promoteClickOnce){
			Application.OpenURL(LoadXML.imgLinkTo);			
			promoteClickOnce = true;
		}
	}
	
	// events
	void failedToReceiveAdEvent( string error )
	{
		// Retries 40 seconds later through Invoke, which finds loadnextad by its name string, so
		// renaming that method breaks the retry.
		AdmobReady = false;
		this.Invoke("loadnextad",40);
		Debug.Log( "failedToReceiveAdEvent: " + error );
	}

	void interstitialDismissingScreenEvent()
	{
		// After the user closes an interstitial, the next one is requested 40 seconds later.
		this.Invoke("loadnextad",40);
	}

	void interstitialReceivedAdEvent()
	{
		AdmobReady = true;
		Debug.Log( "interstitialReceivedAdEvent" );
	}

	void loadnextad(){

		AdMobAndroid.requestInterstital(LoadXML.ADMOB_ID);
		print ("after 30sec. request for next add..");
	}
	
	void showAbMobAd()
	{
		Debug.Log("---------------- showAdmobAd ------------------");
		Debug.Log("---time::::"+Time.time+"---- delay time----"+(adshowenAt+LoadXML.AdmobTimer));		
		
		// Example: with AdmobTimer 60 and the last ad at 100, a call at 150 fails (150 > 160 is
		// false) and a call at 170 passes.
		if((Time.time>(adshowenAt+LoadXML.AdmobTimer)) && PlayerPrefs.GetString(gameEnum.NoAds)!="true")
		{
			// Example: with AdmobMaxReq 3, the calls made at counts 0 to 3 show AdMob and later
			// calls show Chartboost. Only the AdmobMaxReq branch updates adshowenAt, so Chartboost
			// shows do not restart the timer.
			if (adMobsCount>LoadXML.AdmobMaxReq)
			{
				ChartboostAndroid.showInterstitial("splash-screen");
			}
			else
			{
				Debug.Log("------------ show ad from game configs --------------");
				adshowenAt = Time.time;
				AdMobAndroid.displayInterstital();
				if (Analytics.Instance)
					Analytics.gua.sendEventHit ("pages", "Admobt displayedInterstital");
			}
			adMobsCount++;
			print ("adMobsCount"+adMobsCount);
		}
		else
		{
			Debug.Log("----------- ad display timeer is low so dont display");
		}
	}
	
	void forRateCheck()
	{		
		// The back key closes the more-games web view if it is open, otherwise it calls myStart2.
		// backClicked stays true until a rate-dialog callback clears it.
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{	
			Debug.Log("unity Clicked...onEscp");
			backClicked = true;						
			
			
			if(WebViewTest.ismoreGamesShowing)
			{
				Debug.Log("unity Hidinggg clicked hidWebView");
				WebViewTest.mee.hidWebView();				
			}
			else
			{
				Debug.Log("unity EEEEEEEEEEEEEscape clicked");
				WebViewTest.mee.myStart2();
			}
		}
	}
	
	public void OnRateClicked()
	{
		backClicked = false;
		Debug.Log("RateMePluginExample - Rate button clicked");
	}
	
	public void OnRemindMeClicked()
	{
		Debug.Log("Rate RemindMe button clicked backClicked"+backClicked);
		backClicked = false;
	}	
	
	void OnDisable()
	{
		resetAll();
	}

	// Update is called once per frame
	void Update () {	
		
		// A mouse or touch release is hit-tested against the popup in MovementControl.
		if(Input.GetMouseButtonUp(0))
		{
			MovementControl(Input.mousePosition);
		}
		
		forRateCheck();
	}
	
	/// <summary>
	/// Compares actionn against the LoadXML page names, and each page runs its own action list.
	/// Only the level-fail branch uses levelNo; the other branches log a fixed 1.
	/// </summary>
	public void runActions(string actionn, int levelNo)
	{
		if (!LoadXML.ForMobile) {
			print ("runActions..You Don't Have Mobile..?"+actionn);
			return;
		}
		
		print ("Unittyy Running ADActions"+actionn);

		if (actionn == LoadXML.MENU_page) {
			
			loadActions(LoadXML.MENUfs);
			
			FlurryAndroid.logEvent ("Menu");

			if (Analytics.Instance)
				Analytics.gua.sendEventHit ("pages", "Menu");
				
			if (menuImg != null) {
				menuImg.SetActive (false);
			}
				
			// Passes "f" to the static GPLUS method of the Android activity class. The
			// level-complete and level-fail branches pass "true" when they show the popup.
			jo = new  AndroidJavaClass("com.example.passmsg.MainActivity");
			jo.CallStatic("GPLUS","f");
			
			
		} else if (actionn == LoadXML.INGAME_page) {
			
			print ("prirovex InGame request Add..");
			
			FlurryAndroid.logEvent ("InGame " + 1);

			if (Analytics.Instance)
				Analytics.gua.sendEventHit("pages", "InGame " + 1); 
			
			loadActions(LoadXML.INGAMEfs);
			
			jo = new  AndroidJavaClass("com.example.passmsg.MainActivity");
			jo.CallStatic("GPLUS","f");
				
			if (menuImg != null) {
					
				menuImg.SetActive (false);
					
			}
				
				
			
			
		} else if (actionn == LoadXML.LEVELCOMPLETE_page) {
			
			loadActions(LoadXML.LEVELCOMPLETEfs);
			

			FlurryAndroid.logEvent("LevelComplete " + 1);

			if (Analytics.Instance)
				Analytics.gua.sendEventHit("pages", "LevelComplete " + 1);

			// In the "new menu" scene, level complete hides the popup. Elsewhere it shows the
			// popup at viewport position (0.8, 0.55); the z value sets the draw order.
			if (Application.loadedLevelName == "new menu"){

				if (menuImg != null) {
					
					menuImg.SetActive (false);
					
				}
				
				jo = new  AndroidJavaClass("com.example.passmsg.MainActivity");
				jo.CallStatic("GPLUS","f");
			}else{

				if (menuImg) {
					menuImg.SetActive (true);
					menuImg.transform.position = new Vector3 (0.8f, 0.55f, 20f);
				}
				
				
				jo = new  AndroidJavaClass("com.example.passmsg.MainActivity");
				jo.CallStatic("GPLUS","true");
			}
						
			
		} else if (actionn == LoadXML.LEVELFAIL_page) {

			loadActions(LoadXML.LEVELFAILfs);

			FlurryAndroid.logEvent("LevelFail " + levelNo);

			if (Analytics.Instance)
				Analytics.gua.sendEventHit("pages", "LevelFail " + levelNo);

			if (menuImg) {
				menuImg.SetActive (true);
				menuImg.transform.position = new Vector3 (0.8f, 0.55f, 20f);
			}
			jo = new  AndroidJavaClass("com.example.passmsg.MainActivity");
			jo.CallStatic("GPLUS","true");
			
		} else {
			
			// Page names that do not match are logged with the action name, and no ads run.
			FlurryAndroid.logEvent ("Action_" + actionn + "_" + 1);

			if (Analytics.Instance)
				Analytics.gua.sendEventHit ("Action ", actionn); 
		}
	}
	
	void loadActions(List<string> allActions)
	{		
		// Runs entries in list order. Entries that match no ACTION constant are only logged.
		for(k = 0; k < allActions.Count; ++k)
		{
			actionn = allActions[k];			
			
			Debug.Log("unity Run Action****************"+actionn);
			print ("chart boost should come 1.................."+NewMenu.showedtimes);


				if (actionn == LoadXML.ACTION_Admob) {
					
					showAbMobAd();
				} else if (actionn == LoadXML.ACTION_Chart) {
					// Chartboost runs from this action only after NewMenu.showedtimes exceeds 2
					// and only while NoAds is not "true".
					if(NewMenu.showedtimes>2 && PlayerPrefs.GetString(gameEnum.NoAds)!="true"){
						ChartboostAndroid.showInterstitial("splash-screen");
						print ("chart boost should come 2.................."+NewMenu.showedtimes);
					}
				} else if (actionn == LoadXML.ACTION_Rate) {
					RateMe.askToRate (APP_ID, "Congratulationsss..", "Please rate 3D BALL BALANCE and Play Next Level!", "Rate", null, "Cancle");
				} else if (actionn == LoadXML.ACTION_Promo) {
					print ("can load Promo Img");
					Instantiate (Resources.Load ("PromoSet"));
				}

		}
	}

	
	/// <summary>
	/// On success, builds a GUITexture object that survives scene loads and stays hidden until
	/// runActions activates it. On a download error, menuImg stays null.
	/// </summary>
	IEnumerator LoadPopup () {

		Debug.Log("----- IEnumerator LoadImage----:imgg");
		Debug.Log(LoadXML.imgPromoPath);
		WWW www2 = new WWW (LoadXML.imgPromoPath);
		yield return www2;
		if (www2.error == null) {


			
			menuImg = new GameObject();
			
			DontDestroyOnLoad(menuImg);
			menuImg.AddComponent ("GUITexture");
			// With a zero scale, the GUITexture is drawn at the pixelInset size alone: a square
			// 16% of the screen width.
			menuImg.transform.localScale = Vector3.zero;
			menuImg.guiTexture.pixelInset = new Rect(0, 0, Screen.width * .16f, Screen.width * .16f);
			menuImg.transform.position = new Vector3(.59f, .36f,11);
			menuImg.guiTexture.texture =www2.texture;
			menuImg.SetActive(false);

		} else {
			print ("prirovex popup png NOT loaded=");
		}
	}

	
	void OnLevelWasLoaded(int level) {


		// Entering either of these scenes hides the popup and sends "f" to the native GPLUS call.
		if ((Application.loadedLevelName == "new menu")|| (Application.loadedLevelName == "garage 3")) {


			if (menuImg != null) {

				menuImg.SetActive (false);

			}

			jo = new  AndroidJavaClass("com.example.passmsg.MainActivity");
			jo.CallStatic("GPLUS","f");
		}
	}
	


	/// <summary>
	/// Acts only when the popup exists, is active and contains the release point. It reports the
	/// click, then opens the link, adding a referrer parameter of the game ID plus "_mgpopup" if
	/// the link has none.
	/// </summary>
	void MovementControl(Vector2 position)
	{
		if (menuImg) {
			if (menuImg.guiTexture)
			{
				if (menuImg.activeInHierarchy)
				{
					if (menuImg.guiTexture.GetScreenRect().Contains(position))
					{
						Analytics.gua.sendEventHit ("pages", "popupadclick");
						mee.clickstorePHP(LoadXML.imgPromoLinkTo,"mgpopup");
						
						if(!LoadXML.imgPromoLinkTo.Contains("referrer"))
						{Application.OpenURL(LoadXML.imgPromoLinkTo+"&referrer="+RateMeListener.mygameID+"_mgpopup");}
						else
						{Application.OpenURL(LoadXML.imgPromoLinkTo);}
						
					}
				}
			}
		}
	}
	
	public void clickstorePHP(string to,string typee)
	{
		StartCoroutine(clickstore(to,typee));
	}
	
	IEnumerator clickstore (string to,string typee) 
	{
		// Splitting on '=' and '&' makes index 1 the value of the first query parameter; for
		// example, "p?id=abc&x=1" gives "abc". The link needs at least one '=' for index 1 to
		// exist.
		PopUp_ToString=to.Split('=', '&');
		
		// Sends the source game ID, the target and the click type. The response is only printed.
		WWW www = new WWW ("http://downloads.example/gamedownload/click.php?click_from="+RateMeListener.mygameID+"&click_to="+PopUp_ToString[1]+"&click_type="+typee);
		yield return www;
		
		if (www.error == null) {
			
			print ("prirovex stored click to server.."+PopUp_ToString[1]+" "+typee);
			
		} else {
			print ("Error at click to server.."+www.error);
		}
	}
	
	IEnumerator installstore () 
	{
		// The firsttimeinstall key is set before this runs, so a failed report is not retried on
		// later launches.
		WWW www = new WWW ("http://downloads.example/gamedownload/installcount.php?gamesid="+RateMeListener.mygameID);
		yield return www;
		
		if (www.error == null) {
			
			print ("prirovex stored install to server..");
			
		} else {
			print ("Error at install to server.."+www.error);
		}
	}
	
}
