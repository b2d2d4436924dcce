/*
 * Swims a creature along its facing at speed and turns it to a random heading every wanderTime
 * seconds. It switches to attacking when the player is within maxDistance of ActualWater but not
 * within maxTreeDistance of WhiteTree. While attacking, it faces the player, moves at attackSpeed,
 * rises until topY and then roars every roarTime seconds. Getting into tree range ends the attack
 * and turns it around. Collisions knock bridge sections loose, bounce it off terrain while
 * wandering, and damage the player.
 */
using System;
using UnityEngine;

[Serializable]
public class SeaMonsterScript : MonoBehaviour
{
	public float speed= 1;
	public float attackSpeed= 3;
	public float maxDistance= 100;
	public float maxTreeDistance= 25;
	public float wanderTime= 10;
	public float damage= 25;
	public AudioClip roarSound;
	public float roarTime= 10;
	private float wander;
	private float roar;
	private float topY;
	private bool attacking;
	private bool rising;
	private GameObject playerObject;
	private GameObject waterObject;
	private GameObject whiteTreeObject;
	private float fixedXRotation;
	private float fixedZRotation;
	
	public virtual void Start ()
	{
		playerObject = GameObject.Find("Player");
		waterObject = GameObject.Find("ActualWater");
		whiteTreeObject = GameObject.Find("WhiteTree");
		wander = wanderTime;
		roar = roarTime;
		// topY, the ceiling the creature is clamped to, is its start height plus its own height.
		topY = transform.position.y + transform.localScale.y;
	}
	
	public virtual void OnCollisionEnter ( Collision  collision  )
	{
		if (collision.gameObject.name == "BridgeSection") {
			if (collision.gameObject.GetComponent("Rigidbody") == null) {
				collision.gameObject.AddComponent("Rigidbody");
				// A section gets a Rigidbody only on its first hit, so each section is blasted
				// just once.
				collision.gameObject.rigidbody.AddExplosionForce(1000, transform.position, 5, 6);
			}
		} else if (collision.gameObject.name == "Terrain") {
			if (!attacking) transform.forward = (-1) * transform.forward;
		} else if (collision.gameObject.tag == "Player") collision.gameObject.SendMessageUpwards("ApplyPlayerDamage", damage);
	}
	
	public virtual void Update ()
	{
		float tSpeed = speed;
		float sightDistance= maxDistance * maxDistance;
		// Both distances use localPosition, so they match world distances only when these objects
		// share a parent frame.
		Vector3 tDirection= playerObject.transform.localPosition - waterObject.transform.localPosition;
		Vector3 tPosition= playerObject.transform.localPosition - whiteTreeObject.transform.localPosition;
		bool inSight= tDirection.sqrMagnitude < sightDistance;
		bool inTreeRange= tPosition.sqrMagnitude < maxTreeDistance * maxTreeDistance;
		if (attacking == true) {
			Vector3 lookAt= playerObject.transform.position;
			transform.LookAt(lookAt);
			tSpeed = attackSpeed;
			if (rising == true) {
				var position = transform.position;
				position.y += Time.deltaTime;
				transform.position = position;
			}
			if (inTreeRange == true) {
				attacking = false;
				if (inTreeRange == true) {
					// Restarting the wander countdown lets the reversed heading last a full period
					// before the next random turn.
					wanderTime = wander;
					transform.forward = (-1) * transform.forward;
				}
			}
		} else {
			tSpeed = speed;
			if (inSight == true) {
				if (inTreeRange == false) {
					attacking = true;
					rising = true;
					roarTime = roar;
				}
			}
			// These are quaternion components, not Euler angles. They are restored to the values
			// saved at the last random turn, which start at 0.
			var rotation = transform.rotation;
			rotation.x = fixedXRotation;
			transform.rotation = rotation;
			rotation = transform.rotation;
			rotation.z = fixedZRotation;
			transform.rotation = rotation;
		}
		wanderTime -= Time.deltaTime;
		if (wanderTime <= 0) {
			wanderTime = wander;
			if (!attacking) {
				// The saved x and z are written back into the random rotation, so only its y and w
				// come from the random value.
				fixedXRotation = transform.rotation.x;
				fixedZRotation = transform.rotation.z;
				transform.rotation = UnityEngine.Random.rotation;
				var rotation = transform.rotation;
				rotation.x = fixedXRotation;
				transform.rotation = rotation;
				rotation = transform.rotation;
				rotation.z = fixedZRotation;
				transform.rotation = rotation;
			}
		}
		roarTime -= Time.deltaTime;
		if (roarTime <= 0) {
			roarTime = roar;
			if (attacking && !rising) {
				audio.clip = roarSound;
				audio.Play();
			}
		}
		// The whole velocity is replaced every frame, so gravity and collision responses do not
		// carry over.
		rigidbody.velocity = tSpeed * transform.forward;
		if (transform.position.y > topY) {
			var position = transform.position;
			position.y = topY;
			transform.position = position;
			// Reaching the ceiling ends the rise with an immediate roar and restarts the roar
			// countdown.
			if (rising) {
				rising = false;
				roarTime = roar;
				audio.clip = roarSound;
				audio.Play();
			}
		}
	}
}
