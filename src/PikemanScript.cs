/*
 * Boss that stays idle until Activate gives it a rigidbody and music. After that, each frame it
 * faces the Player on the horizontal plane and moves forward. It throws pikes when in range and
 * off cooldown. Below the jump threshold it also jumps and throws while falling, and below the
 * knife threshold it spawns a knife at takeoff. Damage speeds it up, starts a retreat and swaps
 * its billboard texture for a few frames. At zero hit points it reveals the Head object and
 * destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class PikemanScript : MonoBehaviour {
	public float hitPoints = 1000.0F;
	public float speed = 1.0F;
	public float attackSpeed = 3.0F;
	public float retreatSpeed = 8.0F;
	public float jumpSpeed = 8.0F;
	public float maxDistance = 100.0F;
	public float povAngle = 45.0F;
	public float reloadTime = 5.0F;
	public float retreatTime = 2.0F;
	public AudioClip bossMusic;
	public Texture2D normalTexture;
	public Texture2D hitTexture;
	public int hitPause = 3;
	public GameObject pike;
	public GameObject knife;
	public float jumpHPTreshold = 700.0F;
	public float knifeHPThreshold = 300.0F;
	
	private bool observing = false;
	private bool attacking = false;
	private bool jumping = false;
	private int wasHit = -1;
	private GameObject playerObject;
	private float lastTime;
	private float reload;
	private float retreat;
	private GameObject billboard;

	public void Start () {
		playerObject = GameObject.Find("Player");
		billboard = transform.Find("Plane").gameObject;
		
		// Inspector values become the reset lengths, and the live timers start at zero, so the
		// first attack is not delayed.
		reload = reloadTime;
		retreat = retreatTime;
		reloadTime = 0;
		retreatTime = 0;
	}
	
	public void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.name == "Player") {
			collision.gameObject.SendMessageUpwards("ApplyPlayerDamage", 10.0F);
			// When the player touches at or below the boss's lower half (its position minus half
			// its y scale), the boss is moved down one unit.
			if (collision.transform.position.y <= (transform.position.y - transform.localScale.y / 2)) {
				Vector3 pos = transform.position;
				pos.y = transform.position.y - 1;
				transform.position = pos;
			}
		} else if (collision.gameObject.name != "SwordPrefab(Clone)") {
			// Touching anything but a sword clone ends a jump, which allows the next one.
			jumping = false;
			lastTime = Time.time;
		}
	}
	
	public void Update () {
		float speedProxy = speed;
		if (observing) {
			//look at player
			if (attacking) {
				Vector3 point = playerObject.transform.position;
				point.y = transform.position.y;
				
				transform.LookAt(point);	
				speedProxy = attackSpeed;
				//Billboarding
				if (wasHit == 0) {
					billboard.renderer.material.mainTexture = normalTexture;
					wasHit = -1;
				} else if (wasHit > 0) {
					wasHit --;
				}
				
				if (reloadTime > 0)
					reloadTime -= Time.deltaTime;
				
				Vector3 difference = playerObject.transform.localPosition - transform.localPosition;
				bool isInCardinalRange = difference.sqrMagnitude < maxDistance * maxDistance;
				// The squared bound is 1.414 times maxDistance squared, so the radius is about
				// 1.19 times maxDistance: about 119 units when maxDistance is 100.
				bool isInDiagonalRange = difference.sqrMagnitude < (1.414F * maxDistance * maxDistance);//Actually, 1.414 * 1.414 = 2.
				
				if ((hitPoints <= jumpHPTreshold) && (jumping == false)) {
					if (isInDiagonalRange && !(reloadTime>0) && !(retreatTime>0)) {
						Vector3 vec = rigidbody.velocity;
						vec.y = jumpSpeed;
						rigidbody.velocity = vec;
						jumping = true;
						if (hitPoints <= knifeHPThreshold) {
							GameObject d4c = (GameObject)Instantiate(knife, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation);
							Physics.IgnoreCollision(d4c.collider, transform.collider);
						}
					}
				}
				
				// Throws when grounded within maxDistance or while falling in a jump, but only
				// once both the reload and retreat timers have expired; each throw restarts the
				// reload timer.
				if ((jumping == false && isInCardinalRange == true) || (jumping == true && rigidbody.velocity.y < 0.0F))
				if (!(reloadTime>0) && !(retreatTime>0)) {
					GameObject spear = (GameObject)Instantiate(pike, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation);
					// Throws made in the air aim at the player's middle instead of level.
					if (jumping == true)
						spear.SendMessage("Adjust");
					Physics.IgnoreCollision(spear.collider, transform.collider);
					reloadTime = reload;
				}
				
				if (retreatTime > 0) {
					// A negative speed backs the boss away along its facing while the retreat
					// timer runs.
					speedProxy = -1 * retreatSpeed;
					retreatTime -= Time.deltaTime;
				}
				
				//calculate movement direction
				Vector3 relativeVelocity = speedProxy * transform.forward;
				// x and z are replaced, while y keeps the physics fall and jump motion;
				// relativeVelocity.y stays zero while the facing is level.
				Vector3 vec1 = rigidbody.velocity;
				vec1.x = relativeVelocity.x;
				rigidbody.velocity = vec1;
				Vector3 vec2 = rigidbody.velocity;
				vec2.y = rigidbody.velocity.y + relativeVelocity.y;
				rigidbody.velocity = vec2;
				Vector3 vec3 = rigidbody.velocity;
				vec3.z = relativeVelocity.z;
				rigidbody.velocity = vec3;
			} else {
				// The first observing frame only sets attacking, so the chase starts on the frame
				// after.
				attacking = true;
			}
		}
	}
	
	public void Retreat () {
		// Restarts the retreat timer and clears jumping, so a new jump can start once the timers
		// expire.
		retreatTime = retreat;
		jumping = false;
	}
	
	public void Activate () {
		observing = true;
		gameObject.AddComponent("Rigidbody");
		audio.clip = bossMusic;
		audio.Play();
	}
	
	public void ApplyDamage(float damage) {
		if (hitPoints <= 0)
			return;
		
		// Damage counts only once attacking; each hit adds 0.5 to attack speed and 0.3 to jump
		// speed for the rest of the fight.
		if (attacking) {
			hitPoints -= damage;
			//Billboarding
			billboard.renderer.material.mainTexture = hitTexture;
			attackSpeed += .5F;
			jumpSpeed += .3F;
			retreatTime = retreat;
			if (hitPoints <= 0) {
				GameObject head = GameObject.Find("Head");
				head.renderer.enabled = true;
				head.collider.enabled = true;
				Destroy(gameObject);
			}
			wasHit = hitPause;
		}
	}
}
