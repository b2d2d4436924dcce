/*
 * TeleportPlayer moves the object named Player to the point given by teleportX, teleportY and
 * teleportZ, and can turn it as well.
 */
using System;
using UnityEngine;

[Serializable]
public class TeleporterScript : MonoBehaviour
{
	public float teleportX;
	public float teleportY;
	public float teleportZ;
	public float rotationY= -1;
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
	}
	
	public virtual void TeleportPlayer ()
	{
		GameObject player = GameObject.Find("Player");
		// Each axis is written in turn, and together they give the full target position.
		var position = player.transform.position;
		position.x = teleportX;
		player.transform.position = position;
		position = player.transform.position;
		position.y = teleportY;
		player.transform.position = position;
		position = player.transform.position;
		position.z = teleportZ;
		player.transform.position = position;
		// A negative rotationY leaves facing unchanged; otherwise it sets the yaw in degrees.
		if (rotationY >= 0) {
			// Pitch and roll are kept from the current Euler angles and only yaw is replaced. For
			// example, 90 faces the player along world +x.
			var eulerAngles = player.transform.rotation.eulerAngles;
			eulerAngles.y = rotationY;
			player.transform.rotation = Quaternion.Euler(eulerAngles);
		}
	}
}
