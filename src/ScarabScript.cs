/*
 * Drives an enemy that waits sunk below its start height and rises when the player comes within
 * maxDistance while standing above it. Once risen, it turns toward the player and lunges again and
 * again. Update runs one of three states: dormant, rising, or active, where a countdown sets off
 * each lunge. OnCollisionEnter damages the player, dies to a sword hit, and ends a lunge on
 * touching anything else.
 */
using System;
using UnityEngine;

[Serializable]
public class ScarabScript : MonoBehaviour
{
	public float speed= 5;
	public float jumpSpeed= 3;
	public float riseSpeed= 0.05f;
	public float maxDistance= 30;
	public float lungeTime= 0.5f;
	public float damage= 10;
	private float topY;
	private bool inactive= true;
	private bool rising;
	private float lunge;
	private bool lunging;
	private GameObject playerObject;
	
	public virtual void Start ()
	{
		topY = transform.position.y;
		var position = transform.position;
		// Sinks the object by its own height plus 0.1. For example, a start y of 2 with scale y 1
		// leaves it at 0.9.
		position.y -= transform.localScale.y + 0.1f;
		transform.position = position;
		playerObject = GameObject.Find("Player");
		// lunge keeps the configured countdown so that each lunge can restart lungeTime from it.
		lunge = lungeTime;
	}
	
	public virtual void OnCollisionEnter ( Collision  collision  )
	{
		if (collision.gameObject.tag == "Player") collision.gameObject.SendMessageUpwards("ApplyPlayerDamage", damage); else if (collision.gameObject.name == "SwordPrefab(Clone)") Destroy(gameObject); else if (collision.gameObject.name == "Scarab") Physics.IgnoreCollision(collision.collider, collider); else {
			// Landing on ground or touching any other object ends the lunge and restarts the
			// countdown, so the next lunge waits a full lungeTime.
			lungeTime = lunge;
			lunging = false;
		}
	}
	
	public virtual void Update ()
	{
		if (inactive == false && rising == false) {
			if (lunging == false) {
				Vector3 lookAt = playerObject.transform.position;
				lookAt.y = transform.position.y;
				transform.LookAt(lookAt);
			}
			if (lungeTime > 0) {
				lungeTime -= Time.deltaTime;
				if (lungeTime <= 0) {
					lunging = true;
					var velocity = rigidbody.velocity;
					velocity.y = jumpSpeed;
					rigidbody.velocity = velocity;
					// The jump sets y to jumpSpeed, then replaces x and z with speed along the
					// facing. The facing was levelled by LookAt, so adding its y changes little.
					Vector3 tVelocity = speed * transform.forward;
					velocity = rigidbody.velocity;
					velocity.x = tVelocity.x;
					rigidbody.velocity = velocity;
					velocity = rigidbody.velocity;
					velocity.y += tVelocity.y;
					rigidbody.velocity = velocity;
					velocity = rigidbody.velocity;
					velocity.z = tVelocity.z;
					rigidbody.velocity = velocity;
				}
			}
		} else if (rising == true) {
			var position = transform.position;
			// riseSpeed is added once per frame, not scaled by time.
			position.y += riseSpeed;
			transform.position = position;
			if (transform.position.y > topY) {
				position = transform.position;
				position.y = topY;
				transform.position = position;
				rising = false;
				// The Rigidbody is added only once the rise ends, so rising moves the transform
				// directly. Freezing rotation keeps the enemy upright while it lunges.
				gameObject.AddComponent("Rigidbody");
				rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
			}
		} else {
			Vector3 tDirection = transform.position - playerObject.transform.position;
			if (tDirection.sqrMagnitude < maxDistance * maxDistance) {
				if (playerObject.transform.position.y > transform.position.y) {
					inactive = false;
					rising = true;
				}
			}
		}
	}
}
