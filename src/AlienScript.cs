/*
 * Enemy that moves forward until it sees the player, then faces them and keeps its distance
 * between minDistance and maxDistance. In that range it fires projectiles at randomized intervals
 * whenever its forward ray hits the player. Update drives the movement through the
 * CharacterController, and the collision callbacks handle contact with the player or a sword
 * clone.
 */
using UnityEngine;

[System.Serializable]
public class AlienScript : MonoBehaviour { 
	public float speed = 1;
	public float attackSpeed = 3;
	public float maxDistance = 100;
	public float minDistance = 5;
	public float shootTime = 4;
	public float povAngle = 45;
	public GameObject projectile;

	private float shoot;
	private CharacterController charCont;
	private bool attacking = false;
	private GameObject playerObject;

	public void Start () {
		shoot = shootTime;
		// shoot keeps the base interval, and each wait is drawn between one and two times that
		// value, so 4 gives a wait of 4 to 8 seconds.
		shootTime = shoot + shoot * Random.value;
		playerObject = GameObject.Find("Player");
		charCont = transform.GetComponent<CharacterController>();
	}
	
	public void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.name == "SwordPrefab(Clone)") {
			Destroy(gameObject);
		}
	}
		
	public void OnControllerColliderHit (ControllerColliderHit hit) {
		if (!attacking && hit.gameObject.tag != "Player") {
			// While not attacking, a hit above its pivot on anything other than the player
			// reverses its heading.
			if (hit.point.y > transform.position.y) {
				transform.Rotate(0, 180, 0);
			}
		}
		if (hit.gameObject.tag == "Player") {
			hit.gameObject.SendMessageUpwards("ApplyPlayerDamage", 10.0F);
		} else if (hit.gameObject.name == "SwordPrefab(Clone)") {
			Destroy(gameObject);
		} 
	}
		
	public void Update () {
		RaycastHit hit = new RaycastHit();
		float speedAux = speed;
		if (attacking) {
			speedAux = attackSpeed;
			Vector3 playerPosition = playerObject.transform.position;
			transform.LookAt(playerPosition);
			Vector3 direction = playerObject.transform.localPosition 
				- transform.localPosition;
			// Too close means backing off at attackSpeed, too far means giving up, and in between
			// it stands still and counts down to the next shot.
			if (direction.sqrMagnitude < minDistance * minDistance) {
				speedAux *= -1;
			} else if (direction.sqrMagnitude > maxDistance * maxDistance) {
				attacking = false;
			} else {
				speedAux = 0;
				shootTime -= Time.deltaTime;
				if (shootTime <= 0) {
					shootTime = shoot + shoot * Random.value;
					// It fires only with a clear forward line to the player, and the timer is
					// reset either way.
					if (Physics.Raycast(transform.position, transform.forward, out hit, maxDistance)
						&& hit.collider.gameObject == playerObject) {
						GameObject newProjectile = (GameObject) Instantiate(projectile, 
							new Vector3(transform.position.x, transform.position.y, 
							transform.position.z), transform.rotation);
						Physics.IgnoreCollision(newProjectile.collider, collider);
					}
				}
			}
		} else {
			float sqrMaxDistance = maxDistance * maxDistance;
			Vector3 playerDistance = playerObject.transform.localPosition 
				- transform.localPosition;
			float playerAngle = Vector3.Angle(transform.forward, playerDistance);
			bool playerPOV = Mathf.Abs(playerAngle) < povAngle;
			bool playerWithinDistance = playerDistance.sqrMagnitude < sqrMaxDistance;
			if (playerPOV) {
				if (playerWithinDistance) {
					// Spotting the player needs all three checks: within povAngle of forward,
					// within maxDistance, and an unobstructed ray to the player.
					if(Physics.Raycast(transform.position, playerDistance, out hit, maxDistance) 
						&& hit.collider.gameObject == playerObject) {
						attacking = true;
					}
				}
			}
		}
		charCont.SimpleMove(transform.forward * speedAux);
		
		
	}
}
