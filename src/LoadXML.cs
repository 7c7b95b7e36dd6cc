/*
 * Parses Resources/config.xml once, in Awake, and copies its values into static fields, so other
 * scripts can read them only after this component has woken. Each setting is the text of the
 * root's child element of that name, and each of the four page elements gives its children's texts
 * as an ordered action list. A missing asset or element, or a boolean or number that will not
 * parse, makes Awake throw.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

// Reads the game's config, Resources/config.xml, into the fields that gameConfigs reads.
public class LoadXML : MonoBehaviour {

	public const string MENU_page = "Menu", INGAME_page = "InGame", LEVELCOMPLETE_page = "LevelComplete", LEVELFAIL_page = "LevelFail";
	public const string ACTION_Admob = "Admob", ACTION_Chart = "Chartboost", ACTION_Rate = "Rate", ACTION_Promo = "Promo";

	public static bool ForMobile, popUpRequire;
	public static string ADMOB_ID, CHARTBOOST_ID, CHARTBOOST_ID2, imgPromoPath, imgPromoLinkTo, imgLinkTo, moreGamesPage, exitPage;
	public static float AdmobTimer;
	public static int AdmobMaxReq;
	public static List<string> MENUfs, INGAMEfs, LEVELCOMPLETEfs, LEVELFAILfs;

	XmlElement config;

	void Awake()
	{
		XmlDocument xml = new XmlDocument();
		xml.LoadXml(((TextAsset)Resources.Load("config")).text);
		config = xml.DocumentElement;
		// XmlConvert takes XML Schema forms, so a boolean must be true, false, 1 or 0.
		ForMobile = XmlConvert.ToBoolean(read("ForMobile"));
		ADMOB_ID = read("ADMOB_ID");
		CHARTBOOST_ID = read("CHARTBOOST_ID");
		CHARTBOOST_ID2 = read("CHARTBOOST_ID2");
		AdmobTimer = XmlConvert.ToSingle(read("AdmobTimer"));
		AdmobMaxReq = XmlConvert.ToInt32(read("AdmobMaxReq"));
		popUpRequire = XmlConvert.ToBoolean(read("popUpRequire"));
		imgPromoPath = read("imgPromoPath");
		imgPromoLinkTo = read("imgPromoLinkTo");
		imgLinkTo = read("imgLinkTo");
		moreGamesPage = read("moreGamesPage");
		exitPage = read("exitPage");
		MENUfs = actions(MENU_page);
		INGAMEfs = actions(INGAME_page);
		LEVELCOMPLETEfs = actions(LEVELCOMPLETE_page);
		LEVELFAILfs = actions(LEVELFAIL_page);
	}

	string read(string name)
	{
		// The indexer returns the first child element with this name; when there is none it
		// returns null and InnerText throws.
		return config[name].InnerText;
	}

	// A page's actions, in the file's order.
	List<string> actions(string page)
	{
		List<string> list = new List<string>();
		// ChildNodes holds every child node, not only elements, so a comment inside a page element
		// would also become an action.
		foreach (XmlNode action in config[page].ChildNodes)
			list.Add(action.InnerText);
		return list;
	}
}
