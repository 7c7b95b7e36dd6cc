/*
 * xUnit tests that drive the game through Program.Play with command lines and then check the
 * Console output, PlayerPrefs and Engine.objects. The static constructor sends every HttpClient
 * through the local DownloadServer once for the class. The instance constructor runs before each
 * test: it clears the engine, saved prefs and the game's static flags, then builds the first
 * scene, because all of this state is static and would carry over between tests. Play clears the
 * captured output first, so each call returns only what its own commands printed.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

// The game, played as the example plays it; one class, so one at a time.
public class GameTests {

	static GameTests()
	{
		// Runs once for the class; each WWW builds its own HttpClient, which then goes to the
		// local server.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + DownloadServer.Start());
	}

	StringWriter output = new();
	GameObject game;

	public GameTests()
	{
		Engine.Reset();
		PlayerPrefs.saved.Clear();
		gameConfigs.resetAll();
		// Static fields outlive each test instance, so each one a test can change is set back
		// here.
		gameConfigs.promoteClickOnce = gameConfigs.AdmobReady = WebViewTest.ismoreGamesShowing = false;
		gameConfigs.adshowenAt = -120;
		gameConfigs.adMobsCount = NewMenu.showedtimes = 0;
		// Redirected before FirstScene so that no script prints to the real console;
		// CompletionHandler reads output without ever calling Play.
		Console.SetOut(output);
		game = Program.FirstScene();
	}

	// What the commands print.
	string Play(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		// Program.Play runs one frame before the first line, so an empty command list still
		// delivers the pending Start calls.
		Program.Play(new StringReader(string.Join("\n", commands)));
		return output.ToString();
	}

	/// <summary>
	/// Simulates a relaunch: engine objects and time are cleared, but PlayerPrefs and the game's
	/// statics keep what the first run saved.
	/// </summary>
	static void Restart()
	{
		Engine.Reset();
		Program.FirstScene();
	}

	/// <summary>
	/// Splitting on the text gives one more piece than there are matches, e.g. "a,b,c" split on ","
	/// gives 3 pieces, so 2.
	/// </summary>
	static int Count(string said, string line) { return said.Split(line).Length - 1; }

	/// <summary>
	/// The promo is the object left with the default GameObject name; Find returns null when there
	/// is none.
	/// </summary>
	static GameObject Promo() { return Engine.objects.Find(o => o.name == "New Game Object"); }

	[Fact]
	public void FullScreen()
	{
		Play();
		Assert.Equal(new Rect(0, 0, 1280, 720), Engine.objects[0].guiTexture.pixelInset);
	}

	[Fact]
	public void StartWritesMissingPrefsAndStartsTheAds()
	{
		PlayerPrefs.SetString("NoAds", "true");
		string said = Play("scene garage 3");
		Assert.True(Screen.sleepTimeout == SleepTimeout.NeverSleep && gameConfigs.mee == game.GetComponent<gameConfigs>());
		Assert.Contains(game, Engine.objects);
		Assert.Equal("somegame alloldgames true", PlayerPrefs.GetString("newgamename") + " " + PlayerPrefs.GetString("oldgames") + " " + PlayerPrefs.GetString("NoAds"));
		Assert.Contains("requestInterstital " + LoadXML.ADMOB_ID, said);
		Assert.Contains("init chartboost-app-id chartboost-app-signature\nChartboost: cacheInterstitial splash-screen", said);
		Assert.Contains("setRemindMeDelay 00:00:01", said);
	}

	[Fact]
	public void InstallReportedOnce()
	{
		string said = Play();
		Restart();
		// Both runs' output is joined, so a second report after the relaunch would make the count
		// 2.
		Assert.Equal(1, Count(said + Play(), "installcount.php?gamesid=" + RateMeListener.mygameID));
	}

	[Fact]
	public void ThePromoIsAHiddenSquareOrNone()
	{
		Play();
		Assert.False(Promo().activeInHierarchy);
		Assert.Equal(new Rect(0, 0, 1280 * .16f, 1280 * .16f), Promo().guiTexture.pixelInset);
		Assert.Equal(new Vector3(.59f, .36f, 11), Promo().transform.position);
		Restart();
		LoadXML.imgPromoPath += "x";
		Assert.Contains("prirovex popup png NOT loaded=", Play());
		Assert.Null(Promo());
	}

	[Fact]
	public void PagesRunTheirActionsAndShowOrHideThePromo()
	{
		Assert.Contains("displayInterstital", Play("page LevelFail 4"));
		// output still holds the text of the Play call above, because Play clears it only on
		// entry.
		Assert.Contains("LevelFail 4\nAnalytics: pages LevelFail 4\nAndroid: com.example.passmsg.MainActivity.GPLUS(true)", output.ToString());
		Assert.Equal(new Vector3(.8f, .55f, 20), Promo().transform.position);
		Assert.Contains("Menu\nAnalytics: pages Menu\nAndroid: com.example.passmsg.MainActivity.GPLUS(f)", Play("page Menu"));
		Assert.False(Promo().activeInHierarchy);
		Assert.Contains("askToRate", Play("page LevelComplete"));
		Assert.True(Promo().activeInHierarchy);
		Play("scene new menu", "page LevelFail", "page LevelComplete");
		Assert.False(Promo().activeInHierarchy);
	}

	[Fact]
	public void OtherNamesAndOffAPhone()
	{
		Assert.Contains("logEvent Action_Shop_1\nAnalytics: Action  Shop", Play("page Shop"));
		Restart();
		LoadXML.ForMobile = false;
		string said = Play("page InGame");
		Assert.EndsWith("promo.png\nrunActions..You Don't Have Mobile..?InGame\n", said);
		Assert.DoesNotContain("AdMob", said);
	}

	[Fact]
	public void TimerAndNoAdsThenChartboost()
	{
		LoadXML.AdmobMaxReq = 1;
		// Each wait moves Time.time forward by 61 seconds and then runs one frame.
		string said = Play("page InGame", "page InGame", "wait 61", "page InGame", "wait 61", "page InGame");
		Assert.Equal(2, Count(said, "displayInterstital"));
		Assert.Equal(1, Count(said, "timeer is low"));
		Assert.Contains("showInterstitial", said);
		PlayerPrefs.SetString("NoAds", "true");
		Assert.Contains("timeer is low", Play("wait 61", "page InGame"));
	}

	[Fact]
	public void ChartboostAfterTheThirdMenu()
	{
		Assert.DoesNotContain("showInterstitial", Play("scene new menu", "scene new menu"));
		Assert.Contains("showInterstitial splash-screen", Play("scene new menu"));
		PlayerPrefs.SetString("NoAds", "true");
		Assert.DoesNotContain("showInterstitial", Play("scene new menu"));
	}

	[Fact]
	public void RateButtonsResetBackClicked()
	{
		Assert.Contains("askToRate " + gameConfigs.APP_ID, Play("page LevelComplete", "back"));
		Assert.True(gameConfigs.backClicked);
		Play("rate");
		Assert.False(gameConfigs.backClicked);
		Play("back", "remind");
		Assert.False(gameConfigs.backClicked);
	}

	[Fact]
	public void PromoSet()
	{
		Play("page LevelFail");
		Assert.Contains(Engine.objects, o => o.name == "PromoSet(Clone)");
	}

	[Fact]
	public void AdCallbacks()
	{
		Play("page InGame");
		Assert.True(gameConfigs.AdmobReady);
		// With an empty id, the AdMob stub answers each request with a failure on the next frame.
		LoadXML.ADMOB_ID = "";
		Assert.DoesNotContain("requestInterstital", Play("wait 39"));
		Assert.Contains("requestInterstital", Play("wait 1"));
		Assert.False(gameConfigs.AdmobReady);
		Assert.Contains("requestInterstital", Play("wait 40"));
	}

	[Fact]
	public void BackKey()
	{
		// back runs one frame with Escape set, so GetKeyDown(KeyCode.Escape) is true only during
		// that frame's Updates.
		Assert.Contains("showWebView(" + LoadXML.exitPage, Play("back"));
		Assert.Contains("hideWebView", Play("moreGames", "back"));
	}

	[Fact]
	public void PromoTap()
	{
		// Taps are pixels on the fixed 1280 by 720 screen; at this point the promo is still
		// hidden.
		Assert.DoesNotContain("popupadclick", Play("tap 800 300"));
		string said = Play("page LevelFail", "tap 100 100", "tap 1100 450");
		Assert.Equal(1, Count(said, "popupadclick"));
		string from = RateMeListener.mygameID;
		Assert.Contains("click.php?click_from=" + from + "&click_to=com.example.promo&click_type=mgpopup", said);
		Assert.Contains("OpenURL " + LoadXML.imgPromoLinkTo + "&referrer=" + from + "_mgpopup\n", said);
		LoadXML.imgPromoLinkTo += "&referrer=x";
		Assert.Contains("OpenURL " + LoadXML.imgPromoLinkTo + "\n", Play("tap 1100 450"));
	}

	[Fact]
	public void MenuAndGarageHideThePromo()
	{
		Assert.DoesNotContain("GPLUS(f)", Play("page LevelFail", "scene level 2"));
		Assert.True(Promo().activeInHierarchy);
		Assert.Contains("GPLUS(f)", Play("scene garage 3"));
		Assert.False(Promo().activeInHierarchy);
	}

	[Fact]
	public void StoreButtonsOpenOnce()
	{
		string said = Play("rateUs", "rateUs", "buyPro", "buyPro", "promoUs", "promoUs"), store = "OpenURL market://details?id=" + gameConfigs.APP_ID;
		Assert.Equal(2, Count(said, store));
		Assert.Equal(1, Count(said, LoadXML.imgLinkTo));
		// SendAll skips inactive objects, so the game's Update stops, but static methods called by
		// name still run.
		game.SetActive(false);
		Assert.Equal(2, Count(Play("rateUs", "buyPro", "promoUs"), store));
	}

	[Fact]
	public void MoreGames()
	{
		Assert.Contains("showWebView(" + LoadXML.moreGamesPage, Play("moreGames"));
	}

	[Fact]
	public void FacebookLogin()
	{
		Play("postOnFacebook");
		Assert.True(gameConfigs.isLoggedinOnFacebook && gameConfigs.haspublishpermissions);
	}

	[Fact]
	public void CompletionHandler()
	{
		gameConfigs.completionHandler("denied", "ignored");
		gameConfigs.completionHandler(null, "posted");
		Assert.Equal("Error: denied\nposted\n", output.ToString());
	}
}
