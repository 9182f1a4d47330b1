using UnityEngine;

public class MenuManager : MonoBehaviour {

	/// <summary>
	/// Set when a popup opens; crane taps are ignored while it is set.
	/// </summary>
	public bool popupOpened;

	private GameObject currentMenu;

	/// <summary>
	/// Closes the menu shown before and opens the given one, which needs a Menu.
	/// </summary>
	public void ShowMenu(GameObject menu)
	{
		if (currentMenu != null)
		{
			currentMenu.GetComponent<Menu>().IsOpen = false;
		}
		currentMenu = menu;
		menu.SetActive(true);
		menu.GetComponent<Menu>().IsOpen = true;
	}

	public void ShowPopUpMenu(GameObject popup)
	{
		popup.SetActive(true);
		popup.GetComponent<Menu>().IsOpen = true;
		popupOpened = true;
	}

}
