/*
 * Attaches a touched object tagged "Candy" to the crane's collider when the crane holds nothing,
 * stopping its animator and snapping the object and its first child to the collider's origin.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CraneCandyDetection : MonoBehaviour {
		
	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.tag.Equals ("Candy") && !CraneGameManager.gameManager.craneObject.GetComponent<CraneControlls>().candyGrabed) {
			coll.GetComponent<Animator> ().enabled = false;
			CraneGameManager.gameManager.craneObject.GetComponent<CraneControlls> ().candyGrabed = true;
			coll.transform.SetParent (CraneGameManager.gameManager.craneCollider.transform);
			coll.transform.localPosition = Vector3.zero;
			coll.transform.GetChild (0).localPosition = Vector3.zero;
		}
	}
	
}
