/*
 * Hides the object, and its direct child named Plane if there is one, at Start, and shows them
 * again on Appear. Kill and Activate are aliases for Appear, so those messages reveal the object
 * instead of removing it.
 */
using UnityEngine;

[System.Serializable]
public class AppearScript : MonoBehaviour {
	private GameObject billboard;

	// Use this for initialization
	public void Start () {
		Transform billboardTransform = transform.Find("Plane");
		if (billboardTransform != null)
			billboard = billboardTransform.gameObject;
		
		Disappear();
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
	
	public void Appear () {
		if (renderer) {
			renderer.enabled = true;
		}
		if (billboard) {
			billboard.renderer.enabled = true;
		}
		if (collider) {	
			collider.enabled = true;
		}

	}

	public void Disappear () {
		if (renderer) {
			renderer.enabled = false;
		}
		if (billboard) {
			billboard.renderer.enabled = false;
		}
		if (collider) {	
			collider.enabled = false;
		}
	}
	
	public void Kill () {
		Appear();
	}
	
	public void Activate () {
		Appear();
	}
}
