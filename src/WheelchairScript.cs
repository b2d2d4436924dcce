/*
 * Once taken, the wheelchair guides a frozen player through its positions in order and then
 * destroys itself. TakeItem hides the visible plane, disables the collider, freezes the player and
 * starts the sequence. Update then sends each waypoint as a pull target.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class WheelchairScript : MonoBehaviour
{
	public float speed = 0.1f;
	/// <summary>
	/// Waypoints are compared with the player's world position, so they are world coordinates.
	/// </summary>
	public Vector3[] positions = new Vector3[3];
	private GameObject playerObject;
	private bool toggle = false;
	private int posIndex = 0;
	/// <summary>
	/// Ensures SetPullTowardVector is sent once per waypoint rather than every frame.
	/// </summary>
	private bool justSetPull = false;
	
	public virtual void Start ()
	{
		playerObject = GameObject.Find("Player");
	}
	
	public virtual void Update ()
	{
		if (toggle == true) {
			Vector3 currentPos = positions[posIndex];
			if (justSetPull == false) {
				playerObject.SendMessage("SetPullTowardVector", currentPos);
				justSetPull = true;
			}
			// A squared distance of at most 1 means the player is within 1 unit of the waypoint.
			if ((playerObject.transform.position - currentPos).sqrMagnitude <= 1) {
				posIndex += 1;
				justSetPull = false;
				// After the last waypoint the object destroys itself, which ends the sequence.
				if (posIndex >= positions.Length) {
					Destroy(gameObject);
				}
			}
		}
	}

	public virtual void TakeItem ()
	{	
		GameObject plane = transform.Find("Plane").gameObject;
		plane.renderer.enabled = false;
		collider.enabled = false;
		playerObject.SendMessage("Freeze");
		toggle = true;
	}
	
	public virtual void Kill ()
	{
		Destroy(gameObject);
	}
	
}
