/*
 * Holds the crane game's tuning values and shared references, published through the static
 * gameManager set in Start, so other components can reach it only after Start runs. StartGame
 * spawns random candies, resets the score and sets the crane swinging; each point advances the
 * progress bar, and GameCompleted plays the ending and shows the doctor menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CraneGameManager : MonoBehaviour {

	public float craneRotationSpeed;
	public float maxCraneAngle;

	public GameObject craneObject;
	public GameObject craneCollider;

	public int maxPoints;
	/// <summary>
	/// Static score shared with CraneGameAnimationEvents; reset only after StartGameCoroutine's
	/// one-second wait.
	/// </summary>
	public static int points;

	public GameObject[] candys;
	public Vector3[] candyPositions;

	public Image progressBar;
	public float progressBarFillSpeed;
	private float onePointFillAmount = 0;

	public bool gameFinished;

	public static CraneGameManager gameManager;

	void Start() {
		candyPositions = new Vector3[] {new Vector3(-258, -219, 0), new Vector3(85, -203, 0), new Vector3(304, -314, 0), new Vector3(121, -474, 0), new Vector3(-134, -448, 0)};
		gameManager = this;
	}

	public void UpdateProgressBar() {
		progressBar.fillAmount += progressBarFillSpeed;
		StartCoroutine (FillProgressBar ());
	}

	private IEnumerator FillProgressBar() {
		// Steps the bar toward points times onePointFillAmount, stopping within 0.01 of it or at
		// 1; e.g. maxPoints 5 gives 0.2 per point, so after the second point it stops once fill
		// reaches 0.39.
		while (progressBar.fillAmount < (points * onePointFillAmount) - 0.01f) {
			progressBar.fillAmount += progressBarFillSpeed;
			yield return new WaitForSeconds (0.02f);
			if(progressBar.fillAmount >= 1) {
				break;
			}
		}
	}

	public void GameCompleted() {
		StartCoroutine (GameCompletedCoroutine ());
	}

	private IEnumerator GameCompletedCoroutine() {
		gameFinished = true;
		SoundManager.Instance.PlaySuccessParticleSound ();
		LevelManager.levelManager.successParticle.particleSystem.Play ();
		yield return new WaitForSeconds (1.5f);
		LevelManager.levelManager.transitionAnimationHolder.GetComponent<Animator> ().Play ("TransitionAnimation",0 ,0);
		yield return new WaitForSeconds (0.45f);
		Debug.Log ("Game finished!");
		LevelManager.levelManager.menuManager.ShowMenu (LevelManager.levelManager.doctorMenu);
		LevelManager.levelManager.FinishedUsingItem ();
	}

	public void StartGame() {
		StartCoroutine (StartGameCoroutine ());
	}

	private IEnumerator StartGameCoroutine() {
		yield return new WaitForSeconds (0.1f);
		progressBar.fillAmount = 0;
		// Only the zeroed angles are applied, so the crane starts at zero rotation whatever the
		// manager's own rotation is.
		Quaternion craneRotation = GetComponent<RectTransform> ().localRotation;
		craneRotation.eulerAngles = Vector3.zero;
		craneObject.GetComponent<RectTransform> ().localRotation = craneRotation;

		float startAnimationTime = 0;
		for (int i = 0; i < candyPositions.Length; ++i) {
			int randomCandy = Random.Range(0, candys.Length);
			GameObject candy = Instantiate(candys[randomCandy], Vector3.zero, candys[randomCandy].transform.rotation) as GameObject;
			candy.transform.SetParent(gameObject.transform);
			candy.transform.localScale = Vector3.one;
			candy.transform.localPosition = candyPositions[i];
			// Each candy starts its idle animation 0.22 further into the cycle than the previous
			// one, 0 through 0.88 for the five positions.
			candy.GetComponent<Animator>().Play("EarBacteriaGameIdle", 0, startAnimationTime);
			startAnimationTime += 0.22f;
		}
		yield return new WaitForSeconds (1);
		points = 0;
		onePointFillAmount = 1.0f/maxPoints;
		gameFinished = false;
		craneObject.GetComponent<CraneControlls> ().StartCraneRotation ();


	}

}
