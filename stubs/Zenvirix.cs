// Stand-ins for the maker's ad, billing and analytics plug-in (ZenvirixAndroidInApps, ZenvirixCMS,
// ZenvirixBanner), not the plug-in: they print what they were asked. The store never takes payment
// and there is no internet.
using UnityEngine;

public class ZenvirixAndroidInApps {

	public static ZenvirixAndroidInApps Instance = new ZenvirixAndroidInApps();
	public static bool internetOn = false;

	/// <summary>Answers not paid, so no bought handler runs.</summary>
	public void BuyInApp(string ID) => Engine.Print("[store] purchase asked: " + ID + "; not paid");
}

public class ZenvirixCMS {

	public static ZenvirixCMS Instance = new ZenvirixCMS();

	public void ShowInterstitial(int placement) => Engine.Print("[ad] interstitial " + placement);

	public void HideBanner() => Engine.Print("[ad] banner hidden");

	public void FlurryEvent(string category, string action, string label) => Engine.Print($"[analytics] {category} {action} {label}");
}

/// <summary>The banner ad; hiding it leaves its object active, since the shop finds it by name.</summary>
public class ZenvirixBanner : MonoBehaviour {

	public bool bannerShown = true;

	public void HideZenvirixBanner() {
		bannerShown = false;
	}
}
