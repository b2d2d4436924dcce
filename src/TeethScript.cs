/*
 * Waits until the player is within maxDistance, inside a cone of povAngle degrees around its
 * facing, and in clear line of sight. It then moves forward and back once before resting. On
 * contact it deals 10 damage to the player and puts the player two units away along x or z, as
 * chosen by direction.
 */
using System;
using UnityEngine;

[Serializable]
public class TeethScript : MonoBehaviour
{
	public float speed= 6;
	public float maxDistance= 100;
	public float povAngle= 45;
	public string direction= "z";
	private bool attacking;
	private GameObject playerObject;
	private float curDistance;
	
	public virtual void Start ()
	{
		playerObject = GameObject.Find("Player");
	}
	
	public virtual void OnCollisionEnter ( Collision  collision  )
	{
		if (collision.gameObject.tag == "Player") {
			collision.gameObject.SendMessageUpwards("ApplyPlayerDamage", 10f);
			if (direction == "x") {
				var position = collision.transform.position;
				// The sign of the current speed decides on which side of the teeth the player is
				// placed.
				position.x = transform.position.x - Mathf.Sign(speed) * 2;
				collision.transform.position = position;
			}
			if (direction == "y") {
			}
			if (direction == "z") {
				var position = collision.transform.position;
				position.z = transform.position.z - Mathf.Sign(speed) * 2;
				collision.transform.position = position;
			}
		}
	}
	
	public virtual void Update ()
	{
		if (attacking) {
			transform.Translate(speed * Vector3.forward * Time.deltaTime);
			// curDistance counts down from maxDistance as the teeth advance. At 0 the speed flips
			// and they retreat, counting back up to maxDistance, where they stop and drop the
			// Rigidbody. With speed 6 and maxDistance 100, each leg takes about 16.7 seconds.
			curDistance -= speed * Time.deltaTime;
			if (curDistance <= 0) speed = -1 * speed; else if (curDistance >= maxDistance) {
				Destroy(rigidbody);
				attacking = false;
				speed = -1 * speed;
			}
			// While attacking, a Rigidbody with gravity off and all motion frozen is added when
			// missing, so collisions are reported while Translate still drives the movement.
			if (gameObject.GetComponent("Rigidbody") == null) {
				gameObject.AddComponent("Rigidbody");
				rigidbody.useGravity = false;
				rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			}
		} else {
			float tMaxDistance = maxDistance * maxDistance;
			Vector3 tDirection = playerObject.transform.localPosition - transform.localPosition;
			float tAngle = Vector3.Angle(transform.forward, tDirection);
			bool tPOVCheck = Mathf.Abs(tAngle) < povAngle;
			bool tDistanceCheck = tDirection.sqrMagnitude < tMaxDistance;
			if (tPOVCheck) {
				if (tDistanceCheck) {
					RaycastHit hit = new RaycastHit();
					// The ray runs from the pivot toward the player and must hit the player first,
					// so walls block detection.
					if (Physics.Raycast(transform.position, tDirection, out hit, maxDistance) && hit.collider.gameObject == playerObject) {
						curDistance = maxDistance;
						attacking = true;
					}
				}
			}
		}
	}
}
