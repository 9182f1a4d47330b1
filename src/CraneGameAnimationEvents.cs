/*
 * Handles the end of a grab: scoring and resuming the swing when something was caught, resuming
 * only when nothing was, and playing the kill animation on the caught object.
 */
using UnityEngine;

public class CraneGameAnimationEvents : MonoBehaviour {

	public void AlowCraneToGrabAndContinueMoving() {
		if (CraneGameManager.gameManager.craneObject.GetComponent<CraneControlls> ().candyGrabed) {
			CraneGameManager.gameManager.craneObject.GetComponent<CraneControlls> ().ContinueMoving ();
			CraneGameManager.gameManager.craneObject.GetComponent<CraneControlls> ().candyGrabed = false;
			CraneGameManager.points++;
			CraneGameManager.gameManager.UpdateProgressBar ();
			// Compared after the increment, so reaching maxPoints starts the completion sequence,
			// and the caught object is still destroyed afterwards.
			if (CraneGameManager.points == CraneGameManager.gameManager.maxPoints) {
				CraneGameManager.gameManager.GameCompleted();
			}
			if (CraneGameManager.gameManager.craneCollider.transform.childCount > 0) {
				Destroy (CraneGameManager.gameManager.craneCollider.transform.GetChild (0).gameObject);
			}
		}
	}

	public void IfNotCachedThanContinue() {
		if (CraneGameManager.gameManager.craneCollider.transform.childCount == 0) {
			CraneGameManager.gameManager.craneObject.GetComponent<CraneControlls> ().ContinueMoving ();

		}
	}

	public void PlayKilledAnimation() {
		if (CraneGameManager.gameManager.craneCollider.transform.childCount > 0) {
			SoundManager.Instance.PlayBacteriaKillSound();
			// Re-enables the animator that CraneCandyDetection disabled when it attached the
			// object.
			CraneGameManager.gameManager.craneCollider.transform.GetChild (0).gameObject.GetComponent<Animator> ().enabled = true;
			CraneGameManager.gameManager.craneCollider.transform.GetChild (0).gameObject.GetComponent<Animator> ().Play ("EarbacteriaGameKilled", 0, 0);
		}
	}
}
