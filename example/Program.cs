// The start: plays Unity's part. It makes the first scene, then plays the commands of standard input.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using UnityEngine;

public static class Program {

	static void Main()
	{
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + DownloadServer.Start());
		FirstScene();
		Play(Console.In);
	}

	// Awakes the first scene's scripts.
	public static GameObject FirstScene()
	{
		GameObject background = new("background");
		background.AddComponent<FullScreen>().Image = background.AddComponent<GUITexture>();
		GameObject game = new("game");
		game.AddComponent<LoadXML>();
		game.AddComponent<gameConfigs>();
		game.AddComponent<WebViewTest>();
		game.AddComponent<Facebook_Temp>();
		game.AddComponent<Analytics>();
		return game;
	}

	// A frame a line: page NAME [LEVEL], scene NAME, tap X Y (screen pixels), back, wait SECONDS, rate,
	// remind, or a static method of gameConfigs without arguments (rateUs, buyPro, promoUs, moreGames, ...).
	public static void Play(TextReader commands)
	{
		Engine.Frame();
		for (string line; (line = commands.ReadLine()) != null; )
		{
			string[] word = line.Split(' ');
			switch (word[0])
			{
			case "page": gameConfigs.mee.runActions(word[1], word.Length > 2 ? int.Parse(word[2]) : 0); break;
			case "scene":
				Engine.LoadScene(line.Substring(6));
				if (Application.loadedLevelName == "new menu") new GameObject("new menu").AddComponent<NewMenu>();
				break;
			case "tap": Engine.Frame(KeyCode.None, new Vector2(float.Parse(word[1]), float.Parse(word[2]))); continue;
			case "back": Engine.Frame(KeyCode.Escape); continue;
			case "wait": Time.time += float.Parse(word[1]); break;
			case "rate": RateMeListener.rateClicked(); break;
			case "remind": RateMeListener.remindMeClicked(); break;
			default:
				MethodInfo method = typeof(gameConfigs).GetMethod(line, BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes);
				if (method == null) Console.WriteLine("unknown command: " + line);
				else method.Invoke(null, null);
				break;
			}
			Engine.Frame();
		}
	}
}
