/*
 * Enemy projectile aimed at the Player in Start. It flies straight, or, with no gravity and no
 * shootMiddle, is pushed by a force toward the top of the player. Seekers re-aim every frame until
 * within tooClose. Each projectile counts down ttl and dies at zero, and freezes in place while
 * time is stopped unless freezable is off. On hitting the player it freezes them, is reflected
 * toward a target when the player is heavy, or deals damage with optional knockback.
 */
using UnityEngine;

[System.Serializable]
public class ProjectileScript : MonoBehaviour {
	public float speed = 10.0F;
	public float damage = 10.0F;
	public float ttl = 25.0F;
	public string type = "normal";
	public float tooClose = 5.0F;
	public bool shootMiddle;
	public bool freezer;
	public GameObject reflectTarget;
	public bool freezable = true;
	public float knockback;
	
	private bool seeker = false;
	private bool reflector = false;
	private bool reflected = false;
	private bool highBaller = false;
	private GameObject playerObject;

	public void Start () {
		playerObject = GameObject.Find("Player");
		// Read as (has a rigidbody with gravity) or shootMiddle; only then is the velocity set
		// directly toward the player's position.
		if (rigidbody != null && rigidbody.useGravity == true || shootMiddle) {
			transform.LookAt(new Vector3(playerObject.transform.position.x, playerObject.transform.position.y, playerObject.transform.position.z));
			rigidbody.velocity = transform.forward * speed;
		} else {
			// highBaller aims at the player's position plus its y scale, and seekers keep using
			// that raised point.
			highBaller = true;
			transform.LookAt(new Vector3(playerObject.transform.position.x, playerObject.transform.position.y + playerObject.transform.localScale.y, playerObject.transform.position.z));
			// The force is speed times 100: 1000 along forward with the default speed of 10.
			rigidbody.AddForce(transform.forward * speed * 100);
		}
		if (type == "seeker")
			seeker = true;
		else if (type == "reflect")
			reflector = true;	
	}
	
	public void Update () {
		if (!freezable || !(playerObject.GetComponent(typeof(FPSWalker)) as FPSWalker).IsTimeStopped()) {
			MainCycle();
		} else {
			rigidbody.velocity = Vector3.zero;
		}
	}
	
	public void MainCycle () {
		if (seeker) {
			Vector3 playerDirection;
			if (highBaller) {
				playerDirection = new Vector3(playerObject.transform.position.x, playerObject.transform.position.y + playerObject.transform.localScale.y, playerObject.transform.position.z);
			} else {
				playerDirection = new Vector3(playerObject.transform.position.x, playerObject.transform.position.y, playerObject.transform.position.z);
			}
			transform.LookAt(playerDirection);
			rigidbody.velocity = transform.forward * speed;	
			Vector3 difference = transform.position - playerObject.transform.position;
			// Seeking stops for good within tooClose (5 units by default), after which the
			// projectile keeps its last heading.
			if (difference.sqrMagnitude < tooClose * tooClose)
				seeker = false;
		} else if (rigidbody.velocity == Vector3.zero) {
			rigidbody.velocity = transform.forward * speed;
		}
		ttl -= Time.deltaTime;
		
		if (ttl <= 0.0F) {
			Destroy(gameObject);
		}
	}
	
	public void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.name == "LivingRock" || collision.gameObject.name == "UFO"
		    || collision.gameObject.name.StartsWith("Worm") || collision.gameObject.name == "D4C"
		    || collision.gameObject.name == "Cloud" || collision.gameObject.name == "LavaSnake"
		    || (collision.gameObject.name == name) ) { //FIX FOR ORIGIN
			// Contact between this projectile and these named objects is no longer reported, so
			// they pass through each other.
			Physics.IgnoreCollision(collision.collider, collider);
		} else if (collision.gameObject.tag == "Player") {
			if (freezer) {
				collision.gameObject.SendMessage("TurnToIce", 5.0F);
				Destroy(gameObject);
			} else if (reflector && (collision.gameObject.GetComponent(typeof(FPSWalker)) as FPSWalker).GetHeavy() && reflectTarget != null) {
				transform.LookAt(new Vector3(reflectTarget.transform.position.x, reflectTarget.transform.position.y, reflectTarget.transform.position.z));
				Physics.IgnoreCollision(reflectTarget.collider, collider, false);
				rigidbody.velocity = transform.forward * speed;
				reflected = true;
			} else {
				collision.gameObject.SendMessage("ApplyPlayerDamage", damage);
				if (knockback > 0) {
					collision.gameObject.transform.position = collision.gameObject.transform.position
						+ new Vector3(transform.forward.x, 0, transform.forward.z) * knockback;
				}
				Destroy(gameObject);
			}
		} else {
			Destroy(gameObject);
		}
	}
	
	public void SetReflectTarget (GameObject target) {
		reflectTarget = target;
	}
	
	public bool GetReflected () {
		return reflected;
	}
	
	public void SetSpeed (float spd) {
		speed = spd;
	}
	
	public void SetTimeout (float timeout) {
		ttl = timeout;
	}
	
	public void SetTexture(Texture2D texture) {
		if (renderer != null)
			renderer.material.mainTexture = texture;
	}
}
