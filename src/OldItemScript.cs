/*
 * Pressing E spawns a copy of the item rigidbody at this object's position and rotation, at most
 * once per reloadTime seconds, and keeps it from colliding with the root object's collider.
 */
using UnityEngine;

[System.Serializable]
public class OldItemScript : MonoBehaviour {
	public Rigidbody item;
	public float reloadTime = 0.5F;
	/// <summary>
	/// Starts at -10 so the first use passes the reload check immediately.
	/// </summary>
	private float lastShot = -10.0F;
	
	public void Update () {
		if(Input.GetKeyDown ("e"))
			UseItem ();
	}
	
	public void UseItem() {
		if (Time.time > reloadTime + lastShot) {
			Rigidbody d4c = (Rigidbody)Instantiate (item, transform.position, transform.rotation);
			Physics.IgnoreCollision(d4c.collider, transform.root.collider);
			lastShot = Time.time;
		}
	}
}
