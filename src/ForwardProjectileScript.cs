/*
 * Launches a projectile straight ahead at speed and destroys it after ttl seconds. On impact it
 * damages the player, removes a TankDoor, or simply disappears.
 */
using UnityEngine;

public class ForwardProjectileScript : MonoBehaviour {
	public float speed = 10f;
	public float damage = 10f;
	public float ttl = 25f;	
	
	void Start () { rigidbody.velocity = transform.forward * speed; }

	// Update is called once per frame
	void Update () {
		ttl -= Time.deltaTime;
		if (ttl <= 0) Destroy(gameObject);
	}
	
	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.name == "Tank") {
			// Later contacts with the Tank are ignored, and this hit does not destroy the
			// projectile.
			Physics.IgnoreCollision(collision.collider, collider);
		}
		else if (collision.gameObject.tag == "Player") {
			collision.gameObject.SendMessage("ApplyPlayerDamage", damage);
			Destroy(gameObject);
		}
		else if (collision.gameObject.name == "TankDoor") {
			Destroy(collision.gameObject);
			Destroy(gameObject);
		}
		else Destroy(gameObject);
	}
	
	public virtual void SetDamage(float dam) { damage = dam; }
}
