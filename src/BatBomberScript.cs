/*
 * Flying enemy with three modes kept in flags: wandering, an attack run that drops one projectile
 * when it reaches the player, and a return to its start position. Update picks the mode and fixes
 * the bat's height for that mode. It caps the height at seven units above the start and sets the
 * rigidbody velocity directly along the heading.
 */
using UnityEngine;

[System.Serializable]
public class BatBomberScript : MonoBehaviour { 
	public float speed = 3;
	public float attackSpeed = 6;
	public float minDistance = 5;
	public float maxDistance = 30;
	public float wanderTime = 5;
	public float shootTime = 10;
	public GameObject projectile;
	
	private float wander;
	private bool attacking = false;
	private bool gliding = false;
	private bool departing = false;
	private bool shot = false;
	private GameObject playerObject;
	private float topY;
	private Vector3 startPosition;
	
	public void Start () {
		playerObject = GameObject.Find("Player");
		topY = transform.position.y + 7;
		wander = wanderTime;
		startPosition = transform.position;

	}
	
	public void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.name == "SwordPrefab(Clone)") {
			Destroy(gameObject);
		} else if (!attacking) {
			transform.forward = (-1) * transform.forward;
		}
	}

	public void Update () {
		float speedAux = speed;
		Vector3 direction = playerObject.transform.localPosition 
			- transform.localPosition;
		if (attacking) {
			float sqrMinDistance = minDistance * minDistance;
			if (!gliding) {
				Vector3 playerPosition = playerObject.transform.position;
				playerPosition.y = transform.position.y;
				transform.LookAt(playerPosition);
			}
			speedAux = attackSpeed;
			// Squared lengths are compared, and the abort range is twice maxDistance, so with 30
			// it breaks off beyond 60 units (3600 squared).
			if (direction.sqrMagnitude > 2 * maxDistance * 2 * maxDistance) {
				attacking = false;
			} else if (direction.sqrMagnitude < sqrMinDistance) {
				// gliding makes the drop happen once per run and stops the bat turning toward the
				// player while it passes over.
				if (!gliding) {
					gliding = true;
					GameObject newProjectile = (GameObject) Instantiate(projectile, 
						new Vector3(transform.position.x, transform.position.y, 
						transform.position.z), transform.rotation);
					Physics.IgnoreCollision(newProjectile.collider, collider);
					shot = true;
				}
			} else if (gliding) {
				gliding = false;
				shot = false;
				attacking = false;
				departing = true;
			}
		} else if (departing) {
			speedAux = attackSpeed;
			transform.LookAt(startPosition);
			Vector3 positionDifference = transform.position - startPosition;
			// It goes back to wandering once it is within one unit of the start (squared length
			// 1).
			if (positionDifference.sqrMagnitude <= 1) {
				departing = false;
			}
		}	else {
			float sqrMaxDistance = maxDistance * maxDistance;
			// Range alone starts an attack here, with no view-angle or line-of-sight test.
			if (direction.sqrMagnitude < sqrMaxDistance) {
				attacking = true;
			}
			wanderTime -= Time.deltaTime;
			if (wanderTime <= 0) {
				wanderTime = wander;
				if (!attacking) {
					// A random rotation replaces the heading, but the previous quaternion's x and
					// z components are written back into it.
					float x = transform.rotation.x;
					float z = transform.rotation.z;
					transform.rotation = Random.rotation;
					Quaternion rotation = transform.rotation;
					rotation.x = x;
					transform.rotation = rotation;
					rotation = transform.rotation;
					rotation.z = z;
					transform.rotation = rotation;
				}
			}
		}
		if (attacking) {
			Vector3 position = transform.position;
			position.y = playerObject.transform.position.y + 3;
			transform.position = position;
		} else if (departing) {
			Vector3 position = transform.position;
			position.y = startPosition.y;
			transform.position = position;
		}
		if (transform.position.y > topY) {
			Vector3 position = transform.position;
			position.y = topY;
			transform.position = position;
		}
		rigidbody.velocity = speedAux * transform.forward;

	}
}
