/*
 * Drives a hopping creature that waits lungeTime seconds, then leaps forward in a random heading
 * and waits again after it next touches something. Update runs the cycle only while the player's
 * FPSWalker reports time is running; otherwise it freezes the body. A sword clone destroys it, and
 * a landing on a plain Tile paints that tile with splatTexture.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ToadScript : MonoBehaviour
{
	public float speed = 5;
	public float jumpSpeed = 3;
	public float lungeTime = 0.5f;
	public Texture splatTexture;
	private GameObject playerObject;
	/// <summary>
	/// Holds the inspector value of lungeTime, because lungeTime itself is counted down and
	/// restored from this copy.
	/// </summary>
	private float lunge;
	private bool lunging = false;

	public virtual void Start ()
	{
		playerObject = GameObject.Find("Player");
		lunge = lungeTime;
	}

	public virtual void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.name == "SwordPrefab(Clone)") {
			Destroy(gameObject);
		}
		else if ((collision.gameObject.name == "Tile") && (collision.gameObject.GetComponent("DestroyOnStepScript")==null)) {
			// Tiles that carry a DestroyOnStepScript keep their texture.
			collision.gameObject.renderer.material.mainTexture = splatTexture;
		}
		// Any collision restarts the countdown, so the next leap comes lungeTime seconds after
		// landing.
		lungeTime = lunge;
		lunging = false;
	}

	public virtual void Update ()
	{
		if ((((FPSWalker) playerObject.GetComponent(typeof(FPSWalker))).IsTimeStopped()) == false) {
			if (rigidbody.useGravity == false) {
				rigidbody.useGravity = true;
			}
			mainCycle();
		}
		else {
			// Zeroing velocity and turning off gravity holds the body in mid-air while time is
			// stopped.
			rigidbody.velocity = Vector3.zero;
			rigidbody.useGravity = false;
		}
	}

	public virtual void mainCycle ()
	{
		float spd = speed;
		if (lungeTime > 0) {
			lungeTime -= Time.deltaTime;
			
			// Runs once per countdown, since lungeTime stays at or below zero until a collision
			// restores it.
			if (lungeTime <= 0) {
				lunging = true;
				float placeholderX = transform.rotation.x;
				float placeholderZ = transform.rotation.z;
				// Picks a random rotation, then puts back the old x and z quaternion components.
				transform.rotation = UnityEngine.Random.rotation;
				Quaternion rotation = transform.rotation;
				rotation.x = placeholderX;
				transform.rotation = rotation;
				rotation = transform.rotation;
				rotation.z = placeholderZ;
				transform.rotation = rotation;
				
				Vector3 velocity = rigidbody.velocity;
				velocity.y = jumpSpeed;
				
				Vector3 impulse = spd * transform.forward;
				velocity.x = impulse.x;
				// The vertical speed is jumpSpeed plus the vertical part of the forward push; with
				// speed 5 and a level forward, the leap is 5 forward and 3 up.
				velocity.y = velocity.y + impulse.y;
				velocity.z = impulse.z;
				rigidbody.velocity = velocity;
				
			}
		}
	}

}
