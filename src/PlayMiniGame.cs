/*
 * Loads, synchronously, the scene named by the caller.
 */
using UnityEngine;

public class PlayMiniGame : MonoBehaviour {

	public void ActivateMiniGame(string sceneName)
	{
		Application.LoadLevel(sceneName);
	}


}
