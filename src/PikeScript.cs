/*
 * Short-lived thrust that aims at the Player object in Start and then flies forward at a fixed
 * speed until ttl runs out. Hitting the player sends damage and shifts the player along the pike's
 * horizontal facing by knockback units. Hitting a sword clone destroys it silently. Any other
 * destruction tells PikemanBoss to retreat.
 */
using UnityEngine;

[System.Serializable]
public class PikeScript : MonoBehaviour {
	public float speed = 8.0F;
	public float damage = 10.0F;
	public float ttl = 0.25F;
	public float knockback = 20.0F;
	
	private GameObject playerObject;
	private bool shouldRetreat = true;
	private bool adjust = false;

	public void Start () {
		playerObject = GameObject.Find("Player");
		Vector3 point = playerObject.transform.position;
		// Adjust changes the aim only if it is called before Start runs; it raises the target by
		// half the player's y scale, and otherwise the pike aims level.
		if (adjust == true) {
			point.y = point.y + playerObject.transform.localScale.y / 2;
		} else {
			point.y = transform.position.y;
		}
		transform.LookAt(point);
	}
	
	public void Update () {
		rigidbody.velocity = speed * transform.forward;
		ttl -= Time.deltaTime;
		if (ttl <=0 ) {
			Destroy(gameObject);
		}
	}
	
	public void Adjust () {
		adjust = true;
	}
	
	public void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.tag == "Player") {
			playerObject.SendMessage("ApplyPlayerDamage", damage);
			playerObject.transform.position = playerObject.transform.position
						+ new Vector3(transform.forward.x, 0, transform.forward.z) * knockback;
		} else if (collision.gameObject.name == "SwordPrefab(Clone)") {
			shouldRetreat = false;
			Destroy(gameObject);
		}
	}
	
	public void OnDestroy() {
		GameObject pm = GameObject.Find("PikemanBoss");
		if (pm != null && shouldRetreat == true)
			pm.SendMessage("Retreat");
	}
}
