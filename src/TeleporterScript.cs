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
		// Each axis is written separately; all three always overwrite the player position.
		var temp21 = teleportX;
		var temp22 = player.transform.position;
		temp22.x = temp21;
		player.transform.position = temp22;
		var temp23 = teleportY;
		var temp24 = player.transform.position;
		temp24.y = temp23;
		player.transform.position = temp24;
		var temp25 = teleportZ;
		var temp26 = player.transform.position;
		temp26.z = temp25;
		player.transform.position = temp26;
		// A negative rotationY leaves facing unchanged; otherwise it sets the yaw in degrees.
		if (rotationY >= 0) {
			var temp27 = rotationY;
			var temp28 = player.transform.rotation.eulerAngles;
			temp28.y = temp27;
			player.transform.rotation = Quaternion.Euler(temp28);
		}
	}
}
