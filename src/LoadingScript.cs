/*
 * Waits one second, then loads the level index stored in GlobalVariables.loadingLevelToLoad.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour {


	IEnumerator Start()
	{

		yield return new WaitForSeconds(1);

		Application.LoadLevel(GlobalVariables.loadingLevelToLoad);
	}




}
