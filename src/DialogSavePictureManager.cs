using UnityEngine;

/// <summary>
/// Keeps what the save-picture dialog's buttons report through DialogBackPressResult.
/// </summary>
public class DialogSavePictureManager : MonoBehaviour {

	public bool dialogResult;
	public bool dialogState;

	public void SetDialogResult(bool result)
	{
		dialogResult = result;
	}

	public void SetDialogState(bool state)
	{
		dialogState = state;
	}

}
