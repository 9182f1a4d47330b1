/*
 * Checks the shop popup. It covers default prices, purchase requests that never pay, each bought
 * handler's effects, owned state read back from saved preferences, store prices replacing the
 * defaults, and test keys changing nothing. Objects are found by the names Scenes.Common builds
 * from each item, such as item + "BoughtFrame".
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest {

	static readonly string[] items = { "RemoveAds", "Hospital2", "Hospital23", "AllInapps" };

	/// <summary>
	/// An item counts as shown bought when its bought frame is enabled.
	/// </summary>
	static bool Bought(string item) => Find<Image>(item + "BoughtFrame").enabled;

	[Fact]
	public void TheShopShowsDefaultPricesAndTheStoreTakesNoPayment()
	{
		Do("click ShopButton");
		// These appear while every GlobalVariables price is "".
		Assert.Equal(new[] { "$1.99", "$1.99", "$2.99", "$4.99" }, System.Array.ConvertAll(items, item => Find<Text>(item + "Price").text));
		Do("click BuyRemoveAds", "click BuyAllInapps");
		Assert.True(Logged("[store] purchase asked: inapp.removeads; not paid"));
		Assert.True(Logged("[store] purchase asked: inapp.buyhospital4; not paid"));
		Assert.DoesNotContain(items, Bought);
		Assert.False(GlobalVariables.removeAdsOwned || GlobalVariables.allInappsOwned);
		Assert.Equal("", PlayerPrefs.GetString("NemaReklama"));
	}

	[Theory]
	[InlineData("RemoveAdsBought", 0, "NemaReklama", "tacno", true)]
	[InlineData("Hospital2Bought", 1, "OtkljucanaBolnica2", "jeste", false)]
	[InlineData("Hospital23Bought", 2, "OtkljucanaBolnica3", "svakacast", true)]
	[InlineData("AllInappsBought", 3, "OtkljucanaBolnica4", "palalal", true)]
	public void EachBoughtHandlerUnlocksSavesAndShowsItsPopup(string handler, int item, string key, string value, bool adsRemoved)
	{
		Load(3);
		Do("click ShopButton");
		// Calls the named public handler directly by reflection, with the product id "inapp.test".
		typeof(ShopManager).GetMethod(handler).Invoke(ShopManager.shopManager, new object[] { "inapp.test" });
		for (int i = 0; i < 4; i++)
			Assert.Equal(i <= item && (i > 0 || adsRemoved), Bought(items[i]));
		Assert.True(Find(items[item] + "PriceCover").activeSelf);
		Assert.False(Find<Button>("Buy" + items[item]).enabled);
		Assert.Equal(value, PlayerPrefs.GetString(key));
		Assert.NotNull(Find(items[item] + "BoughtPopup"));
		Assert.True(Logged("[sound] InappBoughtSound"));
		Assert.True(Logged("[analytics] InappEvents InappBought inapp.test"));
		Assert.Equal(adsRemoved, GlobalVariables.removeAdsOwned);
		Assert.Equal(adsRemoved, PlayerPrefs.GetString("NemaReklama") == "tacno");
		Assert.Equal(adsRemoved, !Find<ZenvirixBanner>("ZenvirixBanner").bannerShown);
		// With ads removed the BackButton ends at x = 100.
		Assert.Equal(adsRemoved, Find<RectTransform>("BackButton").anchoredPosition.x == 100);
		// Lock2 is still there only after buying just the ad removal; Lock4 is gone only after
		// buying all in-apps.
		Assert.Equal(item == 0, Find("Lock2") != null);
		Assert.Equal(item == 3, Find("Lock4") == null);
	}

	[Fact]
	public void OwnedStateIsReadBackFromThePreferencesOnTheNextLoad()
	{
		PlayerPrefs.SetString("NemaReklama", "tacno");
		PlayerPrefs.SetString("OtkljucanaBolnica3", "svakacast");
		Load(2);
		Do("click ShopButton");
		Assert.True(Bought("RemoveAds") && Bought("Hospital2") && Bought("Hospital23"));
		Assert.False(Bought("AllInapps"));
		// With ads removed, ButtonMoreGames moves to -100.
		Assert.Equal(-100, Find<RectTransform>("ButtonMoreGames").anchoredPosition.x);

		Load(3);
		Assert.Equal(-180, Find<RectTransform>("StarsNumberHolder").anchoredPosition.x);
		Load(4);
		Assert.Equal(100, Find<RectTransform>("SettingsButton").anchoredPosition.x);
		Assert.Equal(-100, Find<RectTransform>("ShopButton").anchoredPosition.x);

		// Hospital 3 counts as owned only with the ads removed too.
		PlayerPrefs.SetString("NemaReklama", "");
		Load(2);
		Do("click ShopButton");
		Assert.False(Bought("Hospital23"));
		Assert.Equal(0, Find<RectTransform>("ButtonMoreGames").anchoredPosition.x);
	}

	[Fact]
	public void AStorePriceReplacesTheDefault()
	{
		// Shown exactly as given, with its comma and currency sign.
		GlobalVariables.hospital2Price = "0,99 €";
		Load(2);
		Do("click ShopButton");
		Assert.Equal("0,99 €", Find<Text>("Hospital2Price").text);
	}

	[Fact]
	public void TheTestKeysDoNothingInAReleaseBuild()
	{
		Do("key a", "key s", "key d", "key f", "click ShopButton");
		Assert.DoesNotContain(items, Bought);
		// Nothing is logged at all, not even on opening the popup.
		Assert.Empty(Engine.log);
	}
}
