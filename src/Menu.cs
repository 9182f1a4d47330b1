/*
 * Drives a menu panel's open state through its Animator's "IsOpen" bool and deactivates objects on
 * request.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {

	
	private Animator _animator;

	public bool IsOpen
	{
		get { return _animator.GetBool("IsOpen"); }
		set { _animator.SetBool("IsOpen", value); }
	}

	public void Awake()
	{
		_animator = this.GetComponent<Animator>();


		var rectTransform = GetComponent<RectTransform>();
		// Zero offsets put the panel's edges on its anchors.
		rectTransform.offsetMax = rectTransform.offsetMin = Vector2.zero;
	}



	public void ResetObject()
	{
		gameObject.SetActive(false);
	}


	public void DisableObject(string gameObjectName)
	{
		GameObject objectToDisable = GameObject.Find(gameObjectName);
		// Find skips inactive objects, so unknown or hidden names do nothing.
		if (objectToDisable != null)
		{
			if (objectToDisable.activeSelf)
				objectToDisable.SetActive(false);
		}
	}



}
