/*
 * Keeps a running sum of the values reported by the figures and resolves the puzzle as soon as the
 * sum matches or overshoots answer.
 */
using UnityEngine;

public class GeomancyControllerScript : MonoBehaviour {	
	public GameObject door;
	public int answer;
	public int sum;

	// Use this for initialization
	void Start () {
		sum = 0;
	}
	
	public virtual void AddValue(int val) {
		sum += val;
		CheckValue();
	}
	
	public virtual void RemoveValue(int val) {
		sum -= val;
		CheckValue();
	}
	
	public virtual void CheckValue() {
		// An exact match removes the door, while overshooting sends 1000 damage to the player.
		// Either way the controller is destroyed.
		if (sum == answer) {
			Destroy(door);
			Destroy(gameObject);
		}
		else if (sum > answer) {
			GameObject player = GameObject.Find("Player");
			player.SendMessage("ApplyPlayerDamage", 1000.0f);
			Destroy(gameObject);
		}
	}
}
