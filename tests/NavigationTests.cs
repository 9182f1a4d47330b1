/*
 * Checks scene changes through the buttons, when the interstitial shows, how menus open, close and
 * hide, and that the dialog buttons reach their manager. Scene numbers are the build indexes
 * Scenes.Start sets.
 */
using UnityEngine;
using Xunit;

public class NavigationTests : GameTest {

	[Fact]
	public void ScenesChangeThroughTheButtons()
	{
		// PlayButton goes through LoadingScene, index 0, to hospital select, index 3, within 3
		// seconds.
		Do("click PlayButton", "wait 3");
		Assert.Equal(3, Application.loadedLevel);
		Assert.True(Logged("[scene] 0 LoadingScene loaded"));
		Assert.Equal(3, GlobalVariables.lastLoadedLevel);

		Do("click EnterWorld1", "wait 3", "click RestartButton", "wait 0.02");
		// Entering world 1 and restarting each load Level once.
		Assert.Equal(2, Count("[scene] 4 Level loaded"));

		Do("click MiniGamesButton", "wait 0.02", "click PlayLevelButton", "wait 0.02");
		// The third Level load comes through the mini-game select scene.
		Assert.Equal(3, Count("[scene] 4 Level loaded"));

		Do("click BackButton", "wait 3", "click BackButton", "wait 3");
		// Back from Level leads to hospital select, and back again to the main menu.
		Assert.Equal(2, Application.loadedLevel);
		Do("click MiniGamesButton", "wait 0.02");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void InterstitialShowsOnlyWhenLeavingTheLevelWithAdsNotRemoved()
	{
		const string ad = "[ad] interstitial 5";
		Do("click PlayButton");
		Assert.False(Logged(ad));

		Load(3);
		Do("click EnterWorld1");
		Assert.False(Logged(ad));

		Load(4);
		Do("click BackButton");
		Assert.True(Logged(ad));

		Engine.log.Clear();
		// The preference ShopTests shows is saved when ads are removed; with it set, leaving the
		// level logs no ad.
		PlayerPrefs.SetString("NemaReklama", "tacno");
		Load(4);
		Do("click BackButton");
		Assert.False(Logged(ad));
	}

	[Fact]
	public void MenusOpenCloseAndHide()
	{
		Load(4);
		GameObject doctorMenu = LevelManager.levelManager.doctorMenu;
		// Set off zero so the test can see that opening the menu puts it back at 0.
		doctorMenu.GetComponent<RectTransform>().offsetMax = new Vector2(5, 5);
		Do("click DoctorButton");
		Assert.True(doctorMenu.GetComponent<Menu>().IsOpen);
		Assert.Equal(0, doctorMenu.GetComponent<RectTransform>().offsetMax.x);

		Do("click CraneGameButton");
		Assert.False(doctorMenu.GetComponent<Menu>().IsOpen);
		Assert.True(Find<Menu>("CranePanel").IsOpen);

		Do("click ShopButton");
		Assert.True(LevelManager.levelManager.menuManager.popupOpened);
		Assert.True(Find<Menu>("ShopPopUpPanel").IsOpen);

		doctorMenu.GetComponent<Menu>().ResetObject();
		Assert.False(doctorMenu.activeSelf);
		// A name with no active object is passed too, and nothing must throw.
		doctorMenu.GetComponent<Menu>().DisableObject("SettingsButton");
		doctorMenu.GetComponent<Menu>().DisableObject("NoSuchObject");
		Assert.Null(Find("SettingsButton"));
	}

	[Fact]
	public void DialogButtonsReachTheManager()
	{
		Load(4);
		DialogSavePictureManager dialog = Find<DialogSavePictureManager>("DialogSavePictureManager");
		Do("click DialogYes");
		Assert.True(dialog.dialogResult);
		Do("click DialogNo", "click DialogClose");
		Assert.False(dialog.dialogResult);
		Assert.False(dialog.dialogState);
	}
}
