/*
 * Controls a flying enemy that wanders, turns to chase the player within maxDistance, and keeps a
 * standoff distance. In range, it fires projectile bursts when a ray reaches the player. Update
 * runs MainCycle only while the player's FPSWalker reports time is running; otherwise it zeroes
 * both velocities. Its height stays pinned to where it started unless followPlayer lets it track
 * the player vertically while attacking.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UFOScript : MonoBehaviour
{
	public float speed = 1;
	public float attackSpeed = 3;
	public float minDistance = 5;
	public float maxDistance = 30;
	public float wanderTime = 2;
	public float shootTime = 10;
	/// <summary>
	/// Shots per burst; repeatTimes counts down from it.
	/// </summary>
	public int repeating = 8;
	public float range = 25;
	public GameObject projectile;
	public bool followPlayer;
	public bool shortRange;
	private float wander;
	private bool attacking = false;
	private int repeatTimes;
	private GameObject playerObject;
	/// <summary>
	/// Height at Start, reused to pin the craft when followPlayer is false.
	/// </summary>
	private float topY;
	/// <summary>
	/// Holds the inspector value of shootTime, which is counted down between bursts and restored
	/// from this copy.
	/// </summary>
	private float shoot;
	
	public virtual void Start ()
	{
		playerObject = GameObject.Find("Player");
		topY = transform.position.y;
		
		shoot = shootTime;
		wander = wanderTime;
		repeatTimes = repeating;
	}
	
	public virtual void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.name == "SwordPrefab(Clone)") {
			Destroy(gameObject);
		}
		else if (attacking == false) {
			transform.forward = -1 * transform.forward;
		}
	}
	
	public virtual void Update ()
	{
		if ( ((FPSWalker) playerObject.GetComponent(typeof(FPSWalker))).IsTimeStopped() == false ) {
			MainCycle();
		}
		else {
			var zLength = 0;
			var zLengthAngle = 0;
			rigidbody.velocity = new Vector3(zLength, zLength, zLength);
			rigidbody.angularVelocity = new Vector3(zLengthAngle, zLengthAngle, zLengthAngle);
		}
	}	
	
	public virtual void MainCycle ()
	{
		float spd = speed;
		var dist = playerObject.transform.localPosition - transform.localPosition;
		
		if (attacking == true) {
			float mindstsqr = minDistance * minDistance;
			bool mindist = dist.sqrMagnitude < mindstsqr;
			Vector3 playerPos = playerObject.transform.position;
			playerPos.y = transform.position.y;
			transform.LookAt(playerPos);
			// With minDistance 5, it closes at attackSpeed beyond 5 units, stands still between 4
			// and 5, and backs away at twice speed inside 4.
			if(mindist == false) {
				spd =  attackSpeed;
			}
			else if(dist.sqrMagnitude < (minDistance-1) * (minDistance-1))  {
				spd = -2 * spd;
			}
			else {
				spd = 0;
			}
			
			// Without shortRange the chase ends past twice maxDistance, 60 for the default 30;
			// with shortRange it ends just past maxDistance, at 31.
			if ((shortRange == false && dist.sqrMagnitude > (2 * maxDistance * 2 * maxDistance)) || (shortRange == true && dist.sqrMagnitude > ((maxDistance+1) * (maxDistance+1)))) {
				attacking = false;
			}
		}
		else {
			float pdistsqr = maxDistance*maxDistance;
			if (dist.sqrMagnitude < pdistsqr) {
				attacking = true;
			}
		}
		
		wanderTime -= Time.deltaTime;
		if (wanderTime <= 0) {
			wanderTime = wander;
			
			if (attacking == false) {
				float placeholderX = transform.rotation.x;
				float placeholderZ = transform.rotation.z;
				// Random rotation with the old x and z quaternion components put back.
				transform.rotation = UnityEngine.Random.rotation;
				Quaternion rotation = transform.rotation;
				rotation.x = placeholderX;
				transform.rotation = rotation;
				rotation = transform.rotation;
				rotation.z = placeholderZ;
				transform.rotation = rotation;
			}
		}
		
		// The shot timer only runs down while the player is within range.
		if (dist.sqrMagnitude < range * range) {
			shootTime -= Time.deltaTime;
			RaycastHit hit = new RaycastHit();
			// Once the timer has expired, every frame with a clear ray to the player fires one
			// shot. With repeating 8, a burst is eight shots, then shootTime restarts from shoot.
			if ((shootTime <= 0) && (Physics.Raycast(transform.position, dist, out hit, maxDistance))) { 
				if (hit.collider.gameObject == playerObject) {
					GameObject clone = (GameObject) Instantiate(projectile, new Vector3((transform.position.x), (transform.position.y), (transform.position.z)), transform.rotation);
					// Stops the new projectile from colliding with the craft that fired it.
					Physics.IgnoreCollision(clone.collider, collider);
					repeatTimes--;
					if (repeatTimes <= 0 ) {
						shootTime = shoot;
						repeatTimes = repeating;
					}
				}
			}
		}
		rigidbody.velocity = spd * transform.forward;
		
		if (followPlayer == false){
			// Exact equality is enough here because the position is only ever set to topY itself.
			if (transform.position.y == topY)
				return;
			Vector3 position = transform.position;
			position.y = topY;
			transform.position = position;
			return;
		}
		
		// Changes only the vertical speed, keeping the craft between 1 and 3 units above the
		// player's y.
		if (followPlayer && attacking) {
			Vector3 velocity = rigidbody.velocity;
			if (transform.position.y < playerObject.transform.position.y + 1)
				 velocity.y = speed;
			else if (transform.position.y > playerObject.transform.position.y + 3)
				 velocity.y = -speed;
			else 
				 velocity.y = 0;
			rigidbody.velocity = velocity;
		}
	}
}
