// The PlayerPrefs keys.
public class gameEnum {
	public const string NoAds = "NoAds";
}
