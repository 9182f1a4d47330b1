/*
 * Holds four audio sources assigned by the scene and plays each on request. Instance points to
 * whichever SoundManager woke last.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioSource craneSound;
	public AudioSource bacteriaKillSound;
	public AudioSource successParticleSound;
	public AudioSource inappBoughtSound;

	public static SoundManager Instance;

	void Awake() {
		Instance = this;
	}

	public void PlayCraneSound() {
		craneSound.Play ();
	}

	public void PlayBacteriaKillSound() {
		bacteriaKillSound.Play ();
	}

	public void PlaySuccessParticleSound() {
		successParticleSound.Play ();
	}

	public void PlayInappBoughtSound() {
		inappBoughtSound.Play ();
	}

}
