using UnityEngine;

public class GraveScript : MonoBehaviour {
	public Material roseMaterial;

	private bool activated;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public virtual void AddRose() {
		// Each grave counts only once toward the church door.
		if (!activated) {
			activated = true;
			renderer.material = roseMaterial;
			GameObject door = GameObject.Find("ChurchDoor");
			((ChurchDoorScript) door.GetComponent(typeof(ChurchDoorScript))).SubtractRose();
		}	
	}
}
