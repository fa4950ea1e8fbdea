// The build's settings
public static class APvDZ_Platform {
	/// <summary>
	/// Plain static fields, not constants, so any code can change them at run time; these are the
	/// editor defaults.
	/// </summary>
	public static PLATFORM current = PLATFORM.EDITOR;
	public static bool isLite = true;
	public static bool canUpgrade = true;
	public static bool isShopCoins = true;
	public static bool canCheat = true;
	public static bool isStandAlone = true;
	public static string prefix = "com.example.apvdz";
	public static string buyLink = "";
	public static int review_level_number = 3;
	public static string review_link = "http://game-site.example/";
	public static string social_link = "http://game-site.example/";
}
