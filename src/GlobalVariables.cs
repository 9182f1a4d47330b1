/// <summary>
/// Values kept across scenes: the build index LoadingScene opens next, the store's prices ("" until the
/// store names one) and what is owned.
/// </summary>
public class GlobalVariables {

	public static int loadingLevelToLoad;
	public static int lastLoadedLevel;

	public static string removeAdsPrice = "";
	public static string hospital2Price = "";
	public static string hospital23Price = "";
	public static string allInappsPrice = "";

	public static bool removeAdsOwned;
	public static bool hospital2Owned;
	public static bool hospital23Owned;
	public static bool allInappsOwned;

}
