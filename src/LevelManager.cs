using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {

	public MenuManager menuManager;
	public GameObject doctorMenu;
	public GameObject successParticle;
	public GameObject transitionAnimationHolder;
	public GameObject settingsButton;
	public GameObject shopButton;

	public GameObject patient;
	public GameObject nextPatient;
	public GameObject[] deceasedCharacters;
	public GameObject patientesMenuPatientsHolder;
	public Button playPatientButton1;

	public static LevelManager levelManager;

	void Awake() {
		levelManager = this;
	}

	/// <summary>
	/// A new patient arrives untreated: its mission items shown, unhappy, and no high five yet.
	/// </summary>
	public void SetCharactersMissions(GameObject character) {
		Patient characterPatient = character.GetComponent<Patient> ();
		foreach (GameObject missionItem in characterPatient.characterMissionItems) {
			missionItem.SetActive (true);
		}
		characterPatient.highfiveHand.SetActive (false);
		characterPatient.CharacterUnhappy ();
	}

	/// <summary>
	/// A treatment ended: the current patient's first remaining mission is done. With none left the
	/// patient is happy and offers the high five.
	/// </summary>
	public void FinishedUsingItem() {
		Patient currentPatient = patient.GetComponent<Patient> ();
		if (currentPatient.characterMissionItems.Count > 0) {
			currentPatient.characterMissionItems[0].SetActive (false);
			currentPatient.characterMissionItems.RemoveAt (0);
		}
		if (currentPatient.characterMissionItems.Count == 0) {
			currentPatient.CharacterHappy ();
			currentPatient.highfiveHand.SetActive (true);
		}
	}

	/// <summary>
	/// The patient walks out while the next one walks in; the buttons come back when it arrives.
	/// </summary>
	public void HighFivePressed() {
		patient.GetComponent<Patient> ().highfiveHand.SetActive (false);
		playPatientButton1.enabled = false;
		patient.GetComponent<Patient> ().CharacterFinishedLeave ();
		nextPatient.GetComponent<Patient> ().CharacterComingToOrdination ();
	}

}
