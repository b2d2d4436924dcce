/*
 * Moves a CharacterController creature forward at speed and changes its heading every wanderTime
 * seconds. It never attacks, and a sword clone destroys it through either a rigidbody collision or
 * a controller hit.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class WanderAINoAttackScript : MonoBehaviour
{
	public float speed = 1;
	public float wanderTime = 2;
	private float wander;
	private CharacterController charCont;
	private bool sidehit;
	
	public virtual void Start ()
	{
		charCont = transform.GetComponent<CharacterController>();
		wander = wanderTime;
		// Zeroing the countdown makes the first Update pick a heading at once.
		wanderTime = 0;
	}
	
	public virtual void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.name == "SwordPrefab(Clone)") {
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Controller movement reports contacts here rather than through OnCollisionEnter, so the sword
	/// check is repeated.
	/// </summary>
	public virtual void OnControllerColliderHit (ControllerColliderHit hit)
	{
		if (hit.gameObject.name == "SwordPrefab(Clone)") {
			Destroy(gameObject);
		}
	}
	
	public virtual void Update ()
	{
		float spd = speed;
		// The forward vector is read before any turn, so a new heading takes effect from the next
		// frame.
		Vector3 FWD = transform.forward;
		
		wanderTime -= Time.deltaTime;
		if (wanderTime <= 0) {
			wanderTime = wander;
			// Only the y quaternion component comes from the random rotation; the other components
			// stay as they were.
			var placeholderY = UnityEngine.Random.rotation.y;
			Quaternion rotation = transform.rotation;
			rotation.y = placeholderY;
			transform.rotation = rotation;
		}
		
		// SimpleMove takes a speed in units per second and applies gravity itself.
		charCont.SimpleMove(FWD * spd);
	}
	
}
