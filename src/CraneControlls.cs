/*
 * Swings the crane back and forth by chaining four phase coroutines started by name, each moving
 * the z angle until it leaves its range and then starting the next while canGrab holds. A click
 * stops the phases and plays the grab animation, and ContinueMoving later restarts the phase
 * stored in currentMovement. StartCraneRotation must run first, as it caches the animator and the
 * collider holder's start position.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class CraneControlls : MonoBehaviour {

	/// <summary>
	/// 0 before the first phase, then 1 to 4 for the current or last phase; Update and
	/// ContinueMovingCoroutine branch on it.
	/// </summary>
	public int currentMovement = 0;

	public Animator anim;

	public bool canGrab;
	public bool candyGrabed;

	public GameObject craneColliderHolder;
	private Vector3 craneColliderStartPosition;

	public MenuManager menuManager;

	public void StartCraneRotation() {
		canGrab = true;
		candyGrabed = false;
		craneColliderStartPosition = craneColliderHolder.transform.localPosition;
		anim = transform.GetChild (0).GetComponent<Animator> ();
		// From the zero angle set by StartGameCoroutine, Q1's loop does not run and it passes
		// straight to Q2.
		StartCoroutine ("MoveCraneQ1");
	}

	public void ContinueMoving() {
		StartCoroutine (ContinueMovingCoroutine ());
	}

	private IEnumerator ContinueMovingCoroutine() {
		yield return new WaitForSeconds (0.2f);
		switch (currentMovement) {
		case 1:
			StartCoroutine ("MoveCraneQ1");
			break;
		case 2:
			StartCoroutine ("MoveCraneQ2");
			break;
		case 3:
			StartCoroutine ("MoveCraneQ3");
			break;
		case 4:
			StartCoroutine ("MoveCraneQ4");
			break;
		}
		// Runs just after the phase starts, returning the collider holder to where
		// StartCraneRotation recorded it.
		craneColliderHolder.transform.localPosition = craneColliderStartPosition;
	}

	private IEnumerator MoveCraneQ1() {
		Vector3 craneRotationEulerAngles = GetComponent<RectTransform> ().localRotation.eulerAngles;
		Quaternion craneRotation = GetComponent<RectTransform> ().localRotation;
		canGrab = true;
		currentMovement = 1;
		while (craneRotationEulerAngles.z > 0 && craneRotationEulerAngles.z <= CraneGameManager.gameManager.maxCraneAngle) {
			craneRotationEulerAngles.z += CraneGameManager.gameManager.craneRotationSpeed;
			craneRotation.eulerAngles = craneRotationEulerAngles;
			GetComponent<RectTransform> ().localRotation = craneRotation;
			yield return new WaitForSeconds (0.02f);
		}
		if (canGrab) {
			StartCoroutine ("MoveCraneQ2");
		}
	}

	private IEnumerator MoveCraneQ2() {
		Vector3 craneRotationEulerAngles = GetComponent<RectTransform> ().localRotation.eulerAngles;
		Quaternion craneRotation = GetComponent<RectTransform> ().localRotation;
		canGrab = true;
		currentMovement = 2;
		// Widened by one step so the angle Q1 leaves just past maxCraneAngle still qualifies; e.g.
		// limit 30 and speed 2 leave Q1 at 32, which Q2 lowers until it goes below 0.
		while (craneRotationEulerAngles.z >= 0 && craneRotationEulerAngles.z <= CraneGameManager.gameManager.maxCraneAngle + CraneGameManager.gameManager.craneRotationSpeed) {
			craneRotationEulerAngles.z -= CraneGameManager.gameManager.craneRotationSpeed;
			craneRotation.eulerAngles = craneRotationEulerAngles;
			GetComponent<RectTransform> ().localRotation = craneRotation;
			yield return new WaitForSeconds (0.02f);
		}
		if (canGrab) {
			// Q3 re-reads localRotation, which Unity reports between 0 and 360, so Q2's negative
			// angle arrives as one near 360.
			StartCoroutine ("MoveCraneQ3");
		}
	}

	private IEnumerator MoveCraneQ3() {
		Vector3 craneRotationEulerAngles = GetComponent<RectTransform> ().localRotation.eulerAngles;
		Quaternion craneRotation = GetComponent<RectTransform> ().localRotation;
		canGrab = true;
		currentMovement = 3;
		while (craneRotationEulerAngles.z >= 360 - CraneGameManager.gameManager.maxCraneAngle && craneRotationEulerAngles.z <= 360) {
			craneRotationEulerAngles.z -= CraneGameManager.gameManager.craneRotationSpeed;
			craneRotation.eulerAngles = craneRotationEulerAngles;
			GetComponent<RectTransform> ().localRotation = craneRotation;
			yield return new WaitForSeconds (0.02f);
		}
		if (canGrab) {
			StartCoroutine ("MoveCraneQ4");
		}
	}

	private IEnumerator MoveCraneQ4() {
		Vector3 craneRotationEulerAngles = GetComponent<RectTransform> ().localRotation.eulerAngles;
		Quaternion craneRotation = GetComponent<RectTransform> ().localRotation;
		canGrab = true;
		currentMovement = 4;
		// Same one-step margin for the angle Q3 leaves below 360 minus maxCraneAngle; once the
		// angle passes 360, Q1 reads it back as a small positive angle.
		while (craneRotationEulerAngles.z <= 360 && craneRotationEulerAngles.z >= 360 - CraneGameManager.gameManager.maxCraneAngle - CraneGameManager.gameManager.craneRotationSpeed) {
			craneRotationEulerAngles.z += CraneGameManager.gameManager.craneRotationSpeed;
			craneRotation.eulerAngles = craneRotationEulerAngles;
			GetComponent<RectTransform> ().localRotation = craneRotation;
			yield return new WaitForSeconds (0.02f);
		}
		if (canGrab) {
			StartCoroutine ("MoveCraneQ1");
		}
	}

	/// <summary>
	/// Stopping by string works because each phase was started with its name string.
	/// </summary>
	public void StopAllMovementCoroutines() {
		StopCoroutine ("MoveCraneQ1");
		StopCoroutine ("MoveCraneQ2");
		StopCoroutine ("MoveCraneQ3");
		StopCoroutine ("MoveCraneQ4");
	}

	void Update () {
		// Clicks count only while a phase accepts grabs, the game is running, no popup is open and
		// no UI element is selected.
		if (Input.GetMouseButtonDown (0) && canGrab && !CraneGameManager.gameManager.gameFinished && !menuManager.popupOpened && EventSystem.current.currentSelectedGameObject == null) {
		switch (currentMovement) {
			case 1:
				canGrab = false;
				StopAllMovementCoroutines();
				anim.Play("CraneGrabCandy", 0, 0);
				break;
			case 2:
				canGrab = false;
				StopAllMovementCoroutines();
				anim.Play("CraneGrabCandy", 0, 0);
				break;
			case 3:
				canGrab = false;
				StopAllMovementCoroutines();
				anim.Play("CraneGrabCandy", 0, 0);
				break;
			case 4:
				canGrab = false;
				StopAllMovementCoroutines();
				anim.Play("CraneGrabCandy", 0, 0);
				break;
			}		
		// Plays for every accepted click, even when currentMovement is 0 and no case matched.
		SoundManager.Instance.PlayCraneSound();
		}
	}
}
