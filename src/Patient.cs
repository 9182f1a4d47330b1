/*
 * Holds scene references for a patient character's tools, holders and body parts, and animates the
 * character. Leaving walks it left off screen, after which SwapPatientsControl spawns a
 * replacement and destroys this one. Arriving walks it in to the treatment spot, makes it the
 * current patient and re-enables the parent button and playPatientButton1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Patient : MonoBehaviour {

	public GameObject pincetteItem;
	public GameObject shawingItem;
	public GameObject removedThorns;
	public GameObject eyeDropsBottleItem;
	public GameObject cottonPieceItem;
	public GameObject thermometerItem;
	public GameObject thermometerProgressBar;
	public GameObject noseDropsBottle;
	public GameObject iceBag;
	public GameObject spoon;
	public GameObject tickRemovalBottle;
	public GameObject cremeItem;
	public GameObject earLamp;
	public GameObject mouthSpray;
	public GameObject clampItem;
	public GameObject removedCreatures;
	public GameObject vakcineItem;
	public GameObject needleItem;
	public GameObject alcoholCotonItem;
	public GameObject ultraSoundItem;
	public GameObject cottonStickItem;
	public GameObject bandageItem;

	public GameObject shawingHolder;
	public GameObject pinceteThornsHolder;
	public GameObject eyeDropsHolder;
	public GameObject cottonHolder;
	public GameObject thermometerHolder;
	public GameObject noseDropsHolder;
	public GameObject sirupHolder;
	public GameObject tickRemoveHolder;
	public GameObject cremeHolder;
	public GameObject earLampHolder;
	public GameObject mouthSprayHolder;
	public GameObject removeCreaturesHolder;
	public GameObject vakcineHolder;
	public GameObject needleHolder;
	public GameObject alcoholCottonHolder;
	public GameObject ultrasoundHolder;
	public GameObject cottonStickHolder;
	public GameObject bandageHolder;

	public GameObject bandageImageHolder;
	public GameObject stomackPlace;
	public GameObject notAnimatedObjectsHolder;
	public GameObject bandagePlace;
	public GameObject injuryImage;


	public GameObject mouth;
	public GameObject ear;
	public GameObject nose;
	public GameObject forhead;

	public System.Collections.Generic.List<GameObject> characterMissionItems;


	public GameObject highfiveHand; 

	void Awake()
	{
		// Expects the high-five Button on the first grandchild of highfiveHand.
		highfiveHand.transform.GetChild(0).GetChild (0).GetComponent<Button>().onClick.AddListener(() => {
			LevelManager.levelManager.HighFivePressed();
		});
	}

	public void CharacterHappy()
	{
		mouth.GetComponent<Animator>().Play("MouthOpen", 0, 0);
	}
	
	public void CharacterUnhappy()
	{
		mouth.GetComponent<Animator>().Play("MouthClosed", 0, 0);
	}
	
	public void CharacterFinishedLeave()
	{
		StartCoroutine(CharacterLeaving());
	}
	
	IEnumerator CharacterLeaving()
	{
		// The parent button stays off while walking; the arriving character's CharacterComing
		// turns its parent's button back on.
		transform.parent.GetComponent<Button>().enabled = false;
		GetComponent<Animator>().Play("CharacterWalking", 0, 0);
		while (transform.localPosition.x > -900)
		{
			// Each step moves 17 units, at most once per frame since the wait cannot end before
			// the next frame. From x = -17 it takes 52 steps to reach -901, the first value not
			// above -900.
			yield return new WaitForSeconds(0.01f);
			transform.localPosition -= new Vector3(17, 0, 0);
		}
		// Must come last: this spawns the next patient and destroys this object.
		GetComponent<SwapPatientsControl>().CreatingNextPatient();
	}
	
	public void CharacterComingToOrdination()
	{
		StartCoroutine(CharacterComing ());
	}
	
	IEnumerator CharacterComing()
	{
		GetComponent<Animator>().Play("CharacterWalking", 0, 0);
		// A new patient starts at x = 853; after 52 steps it reaches -31, the first value not
		// above -17.
		while (transform.localPosition.x > -17)
		{
			yield return new WaitForSeconds(0.01f);
			transform.localPosition -= new Vector3(17, 0, 0);
		}
		// Snaps the overshoot back to x = -17 and registers this object as LevelManager's patient.
		GetComponent<SwapPatientsControl>().ChangeNameToPatient();
		transform.parent.GetComponent<Button> ().enabled = true;
		LevelManager.levelManager.playPatientButton1.enabled = true;
	}


}
