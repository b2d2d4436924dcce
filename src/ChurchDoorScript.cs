using UnityEngine;

/// <summary>
/// A door that is removed once enough roses have been delivered.
/// </summary>
[System.Serializable]
public class ChurchDoorScript : MonoBehaviour {
	public int roses = 5;
	
	// Use this for initialization
	void Start () {
		return;
	}
	
	// Update is called once per frame
	void Update () {
		return;
	}
	
	public void SubtractRose() {
		roses -= 1;
		if(roses <= 0) {
			// Roses at zero or below remove the door, and any later SubtractRose finds no object.
			Destroy(this.gameObject);		
		}
	}
}
