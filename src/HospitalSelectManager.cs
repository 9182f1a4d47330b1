using UnityEngine;

public class HospitalSelectManager : MonoBehaviour {

	/// <summary>
	/// Parent of the hospital entries ("World1" to "World4").
	/// </summary>
	public GameObject hospitalsHolder;

	public static HospitalSelectManager hospitalSelectManager;

	void Awake() {
		hospitalSelectManager = this;
	}

}
