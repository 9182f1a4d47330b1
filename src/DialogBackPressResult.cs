/*
 * Forwards a dialog's result and state to the DialogSavePictureManager component, which is looked
 * up by object name on every call.
 */
using UnityEngine;

public class DialogBackPressResult : MonoBehaviour {

	public void SetResult(bool result)
	{
		GameObject.Find ("DialogSavePictureManager").GetComponent<DialogSavePictureManager> ().SetDialogResult(result);
	}

	public void SetState(bool state)
	{
		GameObject.Find ("DialogSavePictureManager").GetComponent<DialogSavePictureManager> ().SetDialogState (state);
	}

}
