/*
 * Projectile that flies forward at a fixed speed, restores that velocity if it is ever fully
 * stopped, and destroys itself after ttl seconds. Contacts with the player, its graphics, main
 * cameras or another object with the same name are ignored from then on; any other contact
 * destroys it.
 */
using UnityEngine;

[System.Serializable]
public class PlayerProjectileScript : MonoBehaviour {
	public float speed = 10.0F;
	public float damage = 10.0F;
	public float ttl = 25.0F;
	
	private GameObject playerObject;

	public void Start () {
		rigidbody.velocity = transform.forward * speed;
	}
	
	public void Update () {
		MainCycle();
	}
	
	public void MainCycle () {
		if (rigidbody.velocity == Vector3.zero) {
			rigidbody.velocity = transform.forward * speed;
		}
		ttl -= Time.deltaTime;
		if (ttl <= 0.0F) {
			Destroy(gameObject);
		}
	}
	
	public void OnCollisionEnter(Collision collision) {
		if ( (collision.gameObject.name == "Player") 
		    || (collision.gameObject.name == "Graphics")
		    || collision.gameObject.name.StartsWith("Main Camera")
		    || (collision.gameObject.name == name) ) { //FIX FOR ORIGIN
			Physics.IgnoreCollision(collision.collider, collider);
		} else {
			Destroy(gameObject);
		}
	}
}
