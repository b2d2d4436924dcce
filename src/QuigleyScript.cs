/*
 * Enemy that stands still until Signal removes two barriers and arms it. Then it turns toward the
 * player and walks. Within minDistance it charges straight at attackSpeed without turning, until
 * the gap grows past minDistance + 2. Touching the player deals damage, other contacts are
 * ignored, and Deaden makes the bridge appear and removes the enemy.
 */
using UnityEngine;

[System.Serializable]
public class QuigleyScript : MonoBehaviour {
	
	public float speed = 1.0F;
	public float attackSpeed = 3.0F;
	public float minDistance = 10.0F;
	public float damage = 10.0F;
	
	private bool triggered = false;
	private bool charging = false;
	private GameObject playerObject;

	public void Start () {
		playerObject = GameObject.Find("Player");
	}
	
	public void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.tag == "Player") {
			collision.gameObject.SendMessageUpwards("ApplyPlayerDamage", damage);
		} else {
			Physics.IgnoreCollision(collision.collider, collider);
		}
	}
	
	public void Update () {
		MainCycle();
	}
	
	public void MainCycle () {
		float speedProxy = speed;
		Vector3 playerDirection = playerObject.transform.position;
		Vector3 difference = playerObject.transform.localPosition - transform.localPosition;
		if (charging) {
			speedProxy = attackSpeed;
			// The 2-unit margin stops it switching back and forth at the border: with minDistance
			// 10, a charge starts under 10 units and ends at 12.
			if (difference.sqrMagnitude >= (minDistance + 2) * (minDistance + 2)) {
				charging = false;
			}
		} else if (triggered) {
			transform.LookAt(playerDirection);
			if (difference.sqrMagnitude < minDistance * minDistance) {
				charging = true;
			}
		} else {
			speedProxy = 0;
		}
		rigidbody.velocity = transform.forward * speedProxy;
	}
	
	public void Signal() {
		triggered = true;
		Destroy(GameObject.Find("BarrierL"));
		Destroy(GameObject.Find("BarrierR"));
	}
	
	public void Deaden() {
		GameObject bridge =  GameObject.Find("Bridge");
		bridge.SendMessage("Appear");
		Destroy(gameObject);
	}
}
