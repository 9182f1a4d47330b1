/*
 * Button handlers that restart or switch scenes. The three coroutine routes play a "LoadingAppear"
 * animation, disable buttons, and start loading "LoadingScene" in the background with activation
 * held back. They store in GlobalVariables.loadingLevelToLoad the level index that LoadingScript
 * later loads, wait one second, then let the scene activate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NavigationButtons : MonoBehaviour {


	public void RestartLevel()
	{
		Application.LoadLevel(Application.loadedLevel);
	}

	public void GoBackToMiniGameSelect()
	{
		Application.LoadLevel("MiniGameSelect");
	}

	public void GoToCharacterSelectScene()
	{
		StartCoroutine (AsyncGoToHospitalSelect());
	}
	
	IEnumerator AsyncGoToHospitalSelect()
	{
		GameObject.Find ("Loading").transform.GetChild(0).GetComponent<Animator> ().Play ("LoadingAppear", 0, 0);
		GetComponent<Button>().enabled = false;
		AsyncOperation async = Application.LoadLevelAsync("LoadingScene");
		// Holding activation keeps the current scene, and the loading animation, on screen until
		// the one-second wait ends.
		async.allowSceneActivation = false;
		GlobalVariables.loadingLevelToLoad = 3;
		GlobalVariables.lastLoadedLevel = 3;
		// Coming from build index 2, no ad is requested. Otherwise ShowInterstitial(5) is skipped
		// only when ads are removed or there is no internet, and the PlayerPrefs string also
		// matches the checked value.
		if (Application.loadedLevel != 2)
		{
			if (GlobalVariables.removeAdsOwned == false && ZenvirixAndroidInApps.internetOn)
			{
				ZenvirixCMS.Instance.ShowInterstitial (5);
			}
			else
			{
				if (PlayerPrefs.GetString("NemaReklama") != "tacno")
				{
					ZenvirixCMS.Instance.ShowInterstitial (5);
				}
			}
		}
		yield return new WaitForSeconds(1);
		async.allowSceneActivation = true;

	}

	public void GoToMainScene()
	{
		StartCoroutine(AsyncGoToMainScene());
		
	}
	
	IEnumerator AsyncGoToMainScene()
	{
		GameObject.Find ("Loading").transform.GetChild(0).GetComponent<Animator> ().Play ("LoadingAppear", 0, 0);
		GetComponent<Button>().enabled = false;
		// Assumes each hospital has at least three children, with Buttons on the first and third.
		foreach (Transform hospital in HospitalSelectManager.hospitalSelectManager.hospitalsHolder.transform)
		{
			hospital.GetChild(0).GetComponent<Button>().enabled = false;
			hospital.GetChild(2).GetComponent<Button>().enabled = false;
		}
		AsyncOperation async = Application.LoadLevelAsync("LoadingScene");
		async.allowSceneActivation = false;
		if (GlobalVariables.removeAdsOwned == false && ZenvirixAndroidInApps.internetOn)
			{
				ZenvirixCMS.Instance.ShowInterstitial (5);
			}
			else
			{
				if (PlayerPrefs.GetString("NemaReklama") != "tacno")
				{
					ZenvirixCMS.Instance.ShowInterstitial (5);
				}
			}
		// Set before the wait, so the value is in place before LoadingScene can activate.
		GlobalVariables.loadingLevelToLoad = 2;
		yield return new WaitForSeconds(1);		
		
		async.allowSceneActivation = true;
		
	}
	
	public void GoToLevelScene()
	{
		StartCoroutine(AsyncGoToLevelScene());
		
	}
	
	IEnumerator AsyncGoToLevelScene()
	{
		GameObject.Find ("Loading").transform.GetChild(0).GetComponent<Animator> ().Play ("LoadingAppear", 0, 0);
		// Here the back button is found by name instead of using this object's Button.
		GameObject.Find("BackButton").GetComponent<Button>().enabled = false;
		foreach (Transform hospital in HospitalSelectManager.hospitalSelectManager.hospitalsHolder.transform)
		{
			hospital.GetChild(0).GetComponent<Button>().enabled = false;
			hospital.GetChild(2).GetComponent<Button>().enabled = false;
		}
		AsyncOperation async = Application.LoadLevelAsync("LoadingScene");
		async.allowSceneActivation = false;
		GlobalVariables.loadingLevelToLoad = 4;
		
		yield return new WaitForSeconds(1);
		
		async.allowSceneActivation = true;
		
	}

	public void OpenDoctorPanel(GameObject doctorPanel)
	{
		GameObject.Find("Canvas").GetComponent<MenuManager>().ShowMenu(doctorPanel);
	}

}
