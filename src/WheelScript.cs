/*
 * Drifts an object back and forth along a random direction and spins it steadily. The leg length
 * is randomized at Start and slightly varied each time the direction reverses.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class WheelScript : MonoBehaviour
{
	public float speed = 1;
	public float rotateSpeed = 5;
	public float wanderTime = 2;
	private float wander;
	private Vector3 moveDirection;
	private Quaternion rotationDirection;
	
	public virtual void Start ()
	{
		wander = wanderTime;
		// Randomizes the first leg to between one and two times wanderTime; with 2 it lasts 2 to 4
		// seconds.
		wanderTime = wanderTime + wanderTime*UnityEngine.Random.value;
		// Each component is in 0 to 1, so the first leg heads into the positive octant of local
		// space.
		moveDirection = new Vector3(UnityEngine.Random.value,UnityEngine.Random.value,UnityEngine.Random.value);
		rotationDirection = UnityEngine.Random.rotation;
	}
	
	public virtual void Update ()
	{
		var spd = speed;
		wanderTime -= Time.deltaTime;
		if (wanderTime <= 0) {
			// wanderTime is zero or negative here, so the next leg is wander minus a random share
			// of the overshoot.
			wanderTime = wander + wanderTime*UnityEngine.Random.value;
			moveDirection = -1*moveDirection;
		}
		transform.Translate(spd * moveDirection * Time.deltaTime);
		// Spins by rotateSpeed degrees each frame around an axis built from the Euler angles of a
		// random rotation.
		transform.Rotate(rotationDirection.eulerAngles, rotateSpeed);
	}
	
}
