/*
 * Moves a creature that wanders in random headings until it spots the player, then chases at
 * attackSpeed. Spotting needs the player within povAngle of forward, within maxDistance, and to be
 * the first thing a ray hits. It damages the player on contact, turns around on other bumps while
 * wandering, and stops chasing past twice maxDistance.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class TyrannosaurScript : MonoBehaviour
{
	public float speed = 1;
	public float attackSpeed = 3;
	public float maxDistance = 100;
	public float povAngle = 45;
	public float wanderTime = 2;
	public float damage = 25;
	/// <summary>
	/// Holds the inspector value of wanderTime, which is counted down and restored from this copy.
	/// </summary>
	private float wander;
	private bool attacking = false;
	private GameObject playerObject;
	
	public virtual void Start ()
	{
		playerObject = GameObject.Find("Player");
		wander = wanderTime;
	}
	
	public virtual void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.tag == "Player") {
			// Passes damage as the amount to the ApplyPlayerDamage handler on the player or one of
			// its parents.
			collision.gameObject.SendMessageUpwards("ApplyPlayerDamage", damage);
		}
		else if (attacking == false) {
			// Flipping forward reverses the wander heading after hitting anything while not
			// chasing.
			transform.forward = -1 * transform.forward;
		}
	}
	
	public virtual void Update ()
	{
		float spd = speed;
		
		if (attacking == true) {
			Vector3 playerObjectAdjYPosition = playerObject.transform.position;
			// Using its own height as the target's y keeps it upright while facing the player.
			playerObjectAdjYPosition.y = transform.position.y;
			transform.LookAt(playerObjectAdjYPosition);
			spd = attackSpeed;
			Vector3 posDiff = playerObject.transform.localPosition - transform.localPosition;
			// Compares against the square of twice maxDistance; with maxDistance 100, the chase
			// ends once the player is more than 200 away.
			if (posDiff.sqrMagnitude > ( 2 * maxDistance * 2 * maxDistance)) {
				attacking = false;
			}
		}
		else {
			float pdistsqr = maxDistance*maxDistance;
			Vector3 diffPos = playerObject.transform.localPosition - transform.localPosition;
			float angle = Vector3.Angle(transform.forward, diffPos);
			bool inFOV = Mathf.Abs(angle) < povAngle;
			bool inRange = diffPos.sqrMagnitude < pdistsqr;
			if (inFOV == true) {
				if (inRange == true) {
					RaycastHit hit = new RaycastHit();
					
					// The ray must reach the player before any other collider, so walls block
					// detection.
					if (Physics.Raycast(transform.position, diffPos, out hit, maxDistance)) {
						if (hit.collider.gameObject == playerObject) {
							attacking = true;
						}
					}
				}
			}
		}
		
		wanderTime -= Time.deltaTime;
		// The timer runs while chasing too, but the heading changes only while wandering.
		if (wanderTime <= 0) {
			wanderTime = wander;
			
			if (attacking == false) {
				float placeholderX = transform.rotation.x;
				float placeholderZ = transform.rotation.z;
				// Takes a random rotation and keeps the old x and z quaternion components.
				transform.rotation = UnityEngine.Random.rotation;
				Quaternion rotation = transform.rotation;
				rotation.x = placeholderX;
				transform.rotation = rotation;
				rotation = transform.rotation;
				rotation.z = placeholderZ;
				transform.rotation = rotation;
			}
		}
		
		// Sets velocity straight from the heading every frame, so collisions don't carry over
		// motion between frames.
		rigidbody.velocity = spd * transform.forward;
	}
	
}
