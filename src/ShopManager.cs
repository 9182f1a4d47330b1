/*
 * Shows the shop's prices and which items are owned, and applies each purchase to the UI, saved
 * preferences and scene objects. Awake fills the four price labels from GlobalVariables. It then
 * marks items owned from either the static GlobalVariables flags or stored PlayerPrefs strings,
 * with each bundle also marking every cheaper item it contains, and moves some scene buttons when
 * ads are off. BuyInapp only forwards a product ID to the purchase singleton, while the four
 * purchase methods apply a purchase and use their ID only for the analytics event. In debug
 * builds, Update lets keyboard keys call those same purchase methods directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour {

	/// <summary>
	/// Labels that Awake fills with a price string; each falls back to a fixed dollar string when
	/// its GlobalVariables price is empty.
	/// </summary>
	public Text removeAdsPriceHolder;
	public Text hospital2PriceHolder;
	public Text hospital2and3PriceHolder;
	public Text allInappsPriceHolder;

	/// <summary>
	/// Frame images that mark an entry as owned; this class only ever enables them, never disables
	/// them.
	/// </summary>
	public Image removeAdsBoughtFrame;
	public Image hospital2BoughtFrame;
	public Image hospital2and3BoughtFrame;
	public Image allInappsBoughtFrame;

	/// <summary>
	/// Covers shown over the price once an item is owned. Each must be a direct child of the object
	/// carrying the entry's Button, because marking ownership disables transform.parent's Button,
	/// and a missing Button makes that call throw.
	/// </summary>
	public GameObject removeAdsBoughtPriceCover;
	public GameObject hospital2BoughtPriceCover;
	public GameObject hospital2and3BoughtPriceCover;
	public GameObject allInappsBoughtPriceCover;

	/// <summary>
	/// Popups handed to the Canvas MenuManager's ShowPopUpMenu by the matching purchase method.
	/// </summary>
	public GameObject removeAdsBoughtPopup;
	public GameObject hospital2BoughtPopup;
	public GameObject hospital23BoughtPopup;
	public GameObject allInappsBoughtPopup;

	public GameObject shopPopUpPanel;

	/// <summary>
	/// Static handle to this component, assigned at the end of Awake, so each newly awakened
	/// instance replaces the previous one.
	/// </summary>
	public static ShopManager shopManager;

	void Awake () {

		// A non-empty price string is shown as is; an empty one leaves a fixed fallback label. The
		// next three labels follow the same pattern.
		if (GlobalVariables.removeAdsPrice != "")
		{
			removeAdsPriceHolder.text = GlobalVariables.removeAdsPrice;
		}
		else 
		{
			removeAdsPriceHolder.text = "$1.99";
		}

		if (GlobalVariables.hospital2Price != "")
		{
			hospital2PriceHolder.text = GlobalVariables.hospital2Price;
		}
		else 
		{
			hospital2PriceHolder.text = "$1.99";
		}

		if (GlobalVariables.hospital23Price != "")
		{
			hospital2and3PriceHolder.text = GlobalVariables.hospital23Price;
		}
		else 
		{
			hospital2and3PriceHolder.text = "$2.99";
		}

		if (GlobalVariables.allInappsPrice != "")
		{
			allInappsPriceHolder.text = GlobalVariables.allInappsPrice;
		}
		else 
		{
			allInappsPriceHolder.text = "$4.99";
		}
		
		// Ownership is read from two places: the static flag for this run and the string saved in
		// PlayerPrefs, so a purchase saved in an earlier session still counts. The bundles mark ad
		// removal in their own blocks below, so this test need not include them.
		if (GlobalVariables.removeAdsOwned || PlayerPrefs.GetString("NemaReklama") == "tacno")
		{
			removeAdsBoughtFrame.enabled = true;
			removeAdsBoughtPriceCover.transform.parent.GetComponent<Button>().enabled = false;
			removeAdsBoughtPriceCover.SetActive(true);
		}
		
		// Item two counts as owned when it was bought alone, through either bundle, or when its
		// saved key holds the exact expected value.
		if (GlobalVariables.hospital2Owned || GlobalVariables.hospital23Owned || GlobalVariables.allInappsOwned ||  PlayerPrefs.GetString("OtkljucanaBolnica2") == "jeste")
		{
			hospital2BoughtFrame.enabled = true;
			hospital2BoughtPriceCover.transform.parent.GetComponent<Button>().enabled = false;
			hospital2BoughtPriceCover.SetActive(true);
		}
		
		// The pref path for the two-item bundle also requires ad removal to be owned, which
		// matches Hospital23Bought saving both. When this passes, three entries are marked; for
		// example, hospital23Owned true with every other flag false still covers the bundle, item
		// two and ad removal.
		if (GlobalVariables.hospital23Owned || GlobalVariables.allInappsOwned || (PlayerPrefs.GetString("OtkljucanaBolnica3") == "svakacast" && GlobalVariables.removeAdsOwned) || (PlayerPrefs.GetString("OtkljucanaBolnica3") == "svakacast" && PlayerPrefs.GetString("NemaReklama") == "tacno"))
		{
			hospital2and3BoughtFrame.enabled = true;
			hospital2and3BoughtPriceCover.transform.parent.GetComponent<Button>().enabled = false;
			hospital2and3BoughtPriceCover.SetActive(true);
			
			hospital2BoughtFrame.enabled = true;
			hospital2BoughtPriceCover.transform.parent.GetComponent<Button>().enabled = false;
			hospital2BoughtPriceCover.SetActive(true);
			
			removeAdsBoughtFrame.enabled = true;
			removeAdsBoughtPriceCover.transform.parent.GetComponent<Button>().enabled = false;
			removeAdsBoughtPriceCover.SetActive(true);
		}
		
		// The full bundle marks all four entries. A player with only allInappsOwned set skips the
		// first block but passes this one and the two above, so ad removal still ends up marked
		// here.
		if (GlobalVariables.allInappsOwned || (PlayerPrefs.GetString("OtkljucanaBolnica4") == "palalal" && GlobalVariables.removeAdsOwned) || (PlayerPrefs.GetString("OtkljucanaBolnica4") == "palalal" && PlayerPrefs.GetString("NemaReklama") == "tacno"))
		{
			allInappsBoughtFrame.enabled = true;
			allInappsBoughtPriceCover.transform.parent.GetComponent<Button>().enabled = false;
			allInappsBoughtPriceCover.SetActive(true);
			
			hospital2and3BoughtFrame.enabled = true;
			hospital2and3BoughtPriceCover.transform.parent.GetComponent<Button>().enabled = false;
			hospital2and3BoughtPriceCover.SetActive(true);
			
			hospital2BoughtFrame.enabled = true;
			hospital2BoughtPriceCover.transform.parent.GetComponent<Button>().enabled = false;
			hospital2BoughtPriceCover.SetActive(true);
			
			removeAdsBoughtFrame.enabled = true;
			removeAdsBoughtPriceCover.transform.parent.GetComponent<Button>().enabled = false;
			removeAdsBoughtPriceCover.SetActive(true);
		}


		
		// Once ads are off, controls are moved to new anchored positions chosen by scene build
		// index; indices other than 2, 3 and 4 leave the layout alone. The pref-based bundle paths
		// above also require ad removal, so they are covered by the first or last test here.
		if (GlobalVariables.removeAdsOwned || GlobalVariables.hospital23Owned || GlobalVariables.allInappsOwned || PlayerPrefs.GetString("NemaReklama") == "tacno")
		{
			if (Application.loadedLevel == 2)
			{
				// GameObject.Find must locate an active object with this exact name, or
				// GetComponent is called on null and throws.
				GameObject.Find("ButtonMoreGames").GetComponent<RectTransform>().anchoredPosition = new Vector2(-100,-110);
			}
			else if (Application.loadedLevel == 3)
			{
				GameObject.Find("BackButton").GetComponent<RectTransform>().anchoredPosition = new Vector2(100,-110);
				GameObject.Find("StarsNumberHolder").GetComponent<RectTransform>().anchoredPosition = new Vector2(-180,-110);
			}
			else if (Application.loadedLevel == 4)
			{
				// Scene 4 reaches its buttons through the LevelManager singleton instead of Find,
				// so that singleton must already be set when this runs.
				LevelManager.levelManager.settingsButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(100,-100);
				LevelManager.levelManager.shopButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-100,-100);
			}
		}

		shopManager = this;
	
	}

	public void BuyInapp(string ID)
	{
		// Starts a purchase by passing the product ID on; nothing local changes here, since that
		// is left to the purchase methods below.
		ZenvirixAndroidInApps.Instance.BuyInApp(ID);
	}
	
	/// <summary>
	/// Applies ad removal in this order: UI marks, then the static flag and saved pref, then banner
	/// hiding, then the sound and popup, then the same layout shift as Awake, and last the
	/// analytics event with ID. Calling it twice repeats every step, including the popup and the
	/// event.
	/// </summary>
	public void RemoveAdsBought(string ID)
	{
		removeAdsBoughtFrame.enabled = true;
		removeAdsBoughtPriceCover.transform.parent.GetComponent<Button>().enabled = false;
		removeAdsBoughtPriceCover.SetActive(true);
		
		GlobalVariables.removeAdsOwned = true;
		PlayerPrefs.SetString("NemaReklama","tacno");
		// Save writes preferences to disk right away rather than on quit, so the purchase is kept
		// even if the app is killed.
		PlayerPrefs.Save();
		// Needs an object with exactly this name, carrying that banner component, in every scene
		// where this method runs.
		GameObject.Find("ZenvirixBanner").GetComponent<ZenvirixBanner>().HideZenvirixBanner();
		ZenvirixCMS.Instance.HideBanner();
		SoundManager.Instance.PlayInappBoughtSound();
		
		GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(removeAdsBoughtPopup);
		
		if (Application.loadedLevel == 2)
		{
			GameObject.Find("ButtonMoreGames").GetComponent<RectTransform>().anchoredPosition = new Vector2(-100,-110);
		}
		else if (Application.loadedLevel == 3)
		{
			GameObject.Find("BackButton").GetComponent<RectTransform>().anchoredPosition = new Vector2(100,-110);
			GameObject.Find("StarsNumberHolder").GetComponent<RectTransform>().anchoredPosition = new Vector2(-180,-110);
		}
		else if (Application.loadedLevel == 4)
		{
			LevelManager.levelManager.settingsButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(100,-100);
			LevelManager.levelManager.shopButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-100,-100);
		}

		ZenvirixCMS.Instance.FlurryEvent("InappEvents","InappBought",ID);

	}
	
	/// <summary>
	/// Handles item two only. Unlike the bundle methods, it leaves the ad flag, banners and button
	/// layout untouched, and it sets hospital2Owned, which Awake tests directly.
	/// </summary>
	public void Hospital2Bought(string ID)
	{
		hospital2BoughtFrame.enabled = true;
		hospital2BoughtPriceCover.transform.parent.GetComponent<Button>().enabled = false;
		hospital2BoughtPriceCover.SetActive(true);
		
		GlobalVariables.hospital2Owned = true;
		
		PlayerPrefs.SetString("OtkljucanaBolnica2","jeste");
		// Stores 7 under this key; the bundle methods store the same value for each world they
		// include.
		PlayerPrefs.SetInt("World2UnlockAnimationPlayed",7);
		PlayerPrefs.Save();
		
		// In scene 3 the world's children are switched off by index, so the child order under
		// World2 must stay fixed for the intended objects to be hidden.
		if (Application.loadedLevel == 3)
		{
			GameObject.Find("World2").transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
			GameObject.Find("World2").transform.GetChild(1).gameObject.SetActive(false);
		}
		
		SoundManager.Instance.PlayInappBoughtSound();
		
		GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(hospital2BoughtPopup);

		ZenvirixCMS.Instance.FlurryEvent("InappEvents","InappBought",ID);
	}
	
	/// <summary>
	/// Applies the two-item bundle, which also includes item two and ad removal. It sets
	/// removeAdsOwned and hospital23Owned but not hospital2Owned; Awake still marks item two
	/// because that test accepts hospital23Owned.
	/// </summary>
	public void Hospital23Bought(string ID)
	{

		hospital2and3BoughtFrame.enabled = true;
		hospital2and3BoughtPriceCover.transform.parent.GetComponent<Button>().enabled = false;
		hospital2and3BoughtPriceCover.SetActive(true);
		
		hospital2BoughtFrame.enabled = true;
		hospital2BoughtPriceCover.transform.parent.GetComponent<Button>().enabled = false;
		hospital2BoughtPriceCover.SetActive(true);
		
		removeAdsBoughtFrame.enabled = true;
		removeAdsBoughtPriceCover.transform.parent.GetComponent<Button>().enabled = false;
		removeAdsBoughtPriceCover.SetActive(true);
		
		GlobalVariables.removeAdsOwned = true;
		GlobalVariables.hospital23Owned = true;
		
		// All three prefs are saved so Awake can rebuild this state in a later session without the
		// static flags.
		PlayerPrefs.SetString("NemaReklama","tacno");
		PlayerPrefs.SetString("OtkljucanaBolnica2","jeste");
		PlayerPrefs.SetString("OtkljucanaBolnica3","svakacast");
		
		PlayerPrefs.SetInt("World2UnlockAnimationPlayed",7);
		PlayerPrefs.SetInt("World3UnlockAnimationPlayed",7);
		
		PlayerPrefs.Save();
		GameObject.Find("ZenvirixBanner").GetComponent<ZenvirixBanner>().HideZenvirixBanner();
		ZenvirixCMS.Instance.HideBanner();
		
		if (Application.loadedLevel == 3)
		{
			// Same child-index hiding as Hospital2Bought, applied to World2 and World3.
			GameObject.Find("World2").transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
			GameObject.Find("World3").transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
			
			GameObject.Find("World2").transform.GetChild(1).gameObject.SetActive(false);
			GameObject.Find("World3").transform.GetChild(1).gameObject.SetActive(false);
		}
		
		SoundManager.Instance.PlayInappBoughtSound();
		GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(hospital23BoughtPopup);
		
		if (Application.loadedLevel == 2)
		{
			GameObject.Find("ButtonMoreGames").GetComponent<RectTransform>().anchoredPosition = new Vector2(-100,-110);
		}
		else if (Application.loadedLevel == 3)
		{
			GameObject.Find("BackButton").GetComponent<RectTransform>().anchoredPosition = new Vector2(100,-110);
			GameObject.Find("StarsNumberHolder").GetComponent<RectTransform>().anchoredPosition = new Vector2(-180,-110);
		}
		else if (Application.loadedLevel == 4)
		{
			LevelManager.levelManager.settingsButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(100,-100);
			LevelManager.levelManager.shopButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-100,-100);
		}

		ZenvirixCMS.Instance.FlurryEvent("InappEvents","InappBought",ID);
	}
	
	/// <summary>
	/// Applies the full bundle and marks all four entries. Only removeAdsOwned and allInappsOwned
	/// are set, because Awake's item-two, two-item and full-bundle tests each accept
	/// allInappsOwned, and the ad-removal test accepts removeAdsOwned.
	/// </summary>
	public void AllInappsBought(string ID)
	{
		hospital2and3BoughtFrame.enabled = true;
		hospital2and3BoughtPriceCover.transform.parent.GetComponent<Button>().enabled = false;
		hospital2and3BoughtPriceCover.SetActive(true);
		
		hospital2BoughtFrame.enabled = true;
		hospital2BoughtPriceCover.transform.parent.GetComponent<Button>().enabled = false;
		hospital2BoughtPriceCover.SetActive(true);
		
		removeAdsBoughtFrame.enabled = true;
		removeAdsBoughtPriceCover.transform.parent.GetComponent<Button>().enabled = false;
		removeAdsBoughtPriceCover.SetActive(true);
		
		allInappsBoughtFrame.enabled = true;
		allInappsBoughtPriceCover.transform.parent.GetComponent<Button>().enabled = false;
		allInappsBoughtPriceCover.SetActive(true);
		
		GlobalVariables.removeAdsOwned = true;
		GlobalVariables.allInappsOwned = true;
		
		PlayerPrefs.SetString("NemaReklama","tacno");
		PlayerPrefs.SetString("OtkljucanaBolnica2","jeste");
		PlayerPrefs.SetString("OtkljucanaBolnica3","svakacast");
		// Awake compares each unlock key against its exact value, so changing a value here means
		// changing the matching comparison there.
		PlayerPrefs.SetString("OtkljucanaBolnica4","palalal");
		
		PlayerPrefs.SetInt("World2UnlockAnimationPlayed",7);
		PlayerPrefs.SetInt("World3UnlockAnimationPlayed",7);
		PlayerPrefs.SetInt("World4UnlockAnimationPlayed",7);
		
		PlayerPrefs.Save();
		GameObject.Find("ZenvirixBanner").GetComponent<ZenvirixBanner>().HideZenvirixBanner();
		ZenvirixCMS.Instance.HideBanner();
		
		// Same child-index hiding as the other methods, extended to World4.
		if (Application.loadedLevel == 3)
		{
			GameObject.Find("World2").transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
			GameObject.Find("World3").transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
			GameObject.Find("World4").transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
			
			GameObject.Find("World2").transform.GetChild(1).gameObject.SetActive(false);
			GameObject.Find("World3").transform.GetChild(1).gameObject.SetActive(false);
			GameObject.Find("World4").transform.GetChild(1).gameObject.SetActive(false);
		}
		
		SoundManager.Instance.PlayInappBoughtSound();
		GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(allInappsBoughtPopup);
		
		if (Application.loadedLevel == 2)
		{
			GameObject.Find("ButtonMoreGames").GetComponent<RectTransform>().anchoredPosition = new Vector2(-100,-110);
		}
		else if (Application.loadedLevel == 3)
		{
			GameObject.Find("BackButton").GetComponent<RectTransform>().anchoredPosition = new Vector2(100,-110);
			GameObject.Find("StarsNumberHolder").GetComponent<RectTransform>().anchoredPosition = new Vector2(-180,-110);
		}
		else if (Application.loadedLevel == 4)
		{
			LevelManager.levelManager.settingsButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(100,-100);
			LevelManager.levelManager.shopButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-100,-100);
		}

		ZenvirixCMS.Instance.FlurryEvent("InappEvents","InappBought",ID);
	}


	// Update is called once per frame
	void Update () {
		//TEST
		if (!Debug.isDebugBuild)
		{
			// Outside development builds, the key shortcuts below are never reached.
			return;
		}
		// Each key calls a purchase method directly with a product ID string and skips BuyInapp,
		// so the UI, static flags and saved prefs change just as when that method is called from
		// elsewhere.
		if (Input.GetKeyDown("a")) 
		{
			RemoveAdsBought("inapp.removeads");
		}
		if (Input.GetKeyDown("s")) 
		{
			Hospital2Bought("inapp.buyhospital2");
		}
		if (Input.GetKeyDown("d")) 
		{
			Hospital23Bought("inapp.buyhospital3");
		}
		if (Input.GetKeyDown("f")) 
		{
			AllInappsBought("inapp.buyhospital4");
		}
	}

}
