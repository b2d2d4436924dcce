/*
 * Drives an enemy toward the player at attackSpeed. It freezes in place with gravity off while the
 * player's FPSWalker reports that time is stopped. Within minDistance it stops turning and glides
 * straight along its last facing. A sword hit destroys it, collisions with Medusa are ignored, and
 * touching the player deals 10 damage.
 */
using System;
using UnityEngine;

[Serializable]
public class SnakeScript : MonoBehaviour
{
	public float attackSpeed= 6;
	public float minDistance= 5;
	private GameObject playerObject;
	private bool gliding;
	
	public virtual void Start ()
	{
		playerObject = GameObject.Find("Player");
	}
	
	public virtual void OnCollisionEnter ( Collision  collision  )
	{
		if (collision.gameObject.name == "SwordPrefab(Clone)") Destroy(gameObject); else if (collision.gameObject.name == "Medusa") Physics.IgnoreCollision(collision.collider, collider); else if (collision.gameObject.name == "Player") collision.gameObject.SendMessage("ApplyPlayerDamage", 10f);
	}
	
	public virtual void Update ()
	{
		// The Player object must carry an FPSWalker. Gravity comes back on the first frame after
		// time resumes.
		if (!((FPSWalker)playerObject.GetComponent(typeof(FPSWalker))).IsTimeStopped()) {
			if (rigidbody.useGravity == false) rigidbody.useGravity = true;
			mainCycle();
		} else {
			rigidbody.velocity = Vector3.zero;
			rigidbody.useGravity = false;
		}
	}
	
	public virtual void mainCycle ()
	{
		float tSpeed= attackSpeed;
		Vector3 tDirection= playerObject.transform.localPosition - transform.localPosition;
		float tMinDistance= minDistance * minDistance;
		if (gliding == false) {
			Vector3 lookAt= playerObject.transform.position;
			lookAt.y = transform.position.y;
			transform.LookAt(lookAt);
		}
		tSpeed = attackSpeed;
		// gliding is decided after the turn, so it takes effect from the next frame.
		if (tDirection.sqrMagnitude < tMinDistance) gliding = true; else gliding = false;
		Vector3 tVelocity= tSpeed * transform.forward;
		var velocity = rigidbody.velocity;
		velocity.x = tVelocity.x;
		rigidbody.velocity = velocity;
		velocity = rigidbody.velocity;
		// y keeps the current fall from gravity and adds the facing's y, which is near zero after
		// a level LookAt.
		velocity.y += tVelocity.y;
		rigidbody.velocity = velocity;
		velocity = rigidbody.velocity;
		velocity.z = tVelocity.z;
		rigidbody.velocity = velocity;
	}
	
	/// <summary>
	/// Changes the speed used by later frames.
	/// </summary>
	public virtual void SetSpeed ( float  speed  )
	{
		attackSpeed = speed;
	}
}
