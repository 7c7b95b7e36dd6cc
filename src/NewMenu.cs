using UnityEngine;

// The "new menu" scene's script: each time the menu shows, it counts it and runs the Menu page.
public class NewMenu : MonoBehaviour {

	public static int showedtimes;

	void Start()
	{
		showedtimes++;
		gameConfigs.mee.runActions(LoadXML.MENU_page, 0);
	}
}
