/*
 * Turns a character into the current patient, or spawns a random replacement off screen to the
 * right as the next patient and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwapPatientsControl : MonoBehaviour {

	public void ChangeNameToPatient()
	{
		gameObject.name = "Patient";
		LevelManager.levelManager.patient = gameObject;
		transform.localPosition = new Vector3(-17, -66, 0);
		GetComponent<Animator>().Play("IdleState", 0, 0);
	}

	public void CreatingNextPatient()
	{
		// Integer Random.Range excludes the upper bound, giving 0 to Length - 1.
		int randomPatient = Random.Range(0, LevelManager.levelManager.deceasedCharacters.Length);
		GameObject instantiatedPatient = Instantiate(LevelManager.levelManager.deceasedCharacters[randomPatient], Vector3.zero, LevelManager.levelManager.deceasedCharacters[randomPatient].transform.rotation) as GameObject;
		instantiatedPatient.transform.SetParent(LevelManager.levelManager.patientesMenuPatientsHolder.transform.GetChild(0));
		// Set after SetParent, which keeps the world transform by default.
		instantiatedPatient.transform.localScale = Vector3.one;
		instantiatedPatient.transform.localPosition = new Vector3(853, -66, 0);
		instantiatedPatient.name = "NextPatient";
		LevelManager.levelManager.nextPatient = instantiatedPatient;
		LevelManager.levelManager.SetCharactersMissions(LevelManager.levelManager.nextPatient);
		// Destroy takes effect at frame end, after the setup above.
		Destroy(this.gameObject);
	}
}
