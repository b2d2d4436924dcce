/*
 * Rocks an object about its local z axis in turns. It waits rockTime seconds, rotates by
 * rotateSpeed each frame for pauseTime seconds, then reverses direction and starts over.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UnusedRockingScript : MonoBehaviour
{
	public float rotateSpeed = 5;
	public float rockTime = 5;
	public float pauseTime = 3;
	/// <summary>
	/// rock and pause keep the inspector durations so that the countdown fields can be restored
	/// after each cycle.
	/// </summary>
	private float rock;
	private float pause;
	private int direction = -1;
	private Vector3 rotationDirection;
	
	public virtual void Start ()
	{
		rock = rockTime;
		pause = pauseTime;
		rotationDirection = new Vector3(0,0,1);
	}
	
	public virtual void Update ()
	{
		rockTime -= Time.deltaTime;
		if (rockTime <= 0) {
			// The pause countdown only starts after rockTime has run out, so rotation happens in
			// the second phase.
			pauseTime -= Time.deltaTime;
			if (pauseTime <= 0) {
				direction = -1 * direction;
				rockTime = rock;
				pauseTime = pause;
			}
			else {
				// Rotates by a fixed number of degrees per frame, not per second.
				transform.Rotate( rotationDirection, direction * rotateSpeed );
			}
		}
	}
}
