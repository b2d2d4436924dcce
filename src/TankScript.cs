/*
 * On the first TakeItem message it fires one projectile that ignores collisions with this object.
 * Later messages do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class TankScript : MonoBehaviour
{
	public GameObject projectile;
	private bool shot;
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
	}
	
	public virtual void TakeItem ()
	{
		if (!shot) {
			// The spawn point is half the scale to the right and half the scale minus one up. For
			// example, scale 4 puts it 2 right and 1 up.
			GameObject tProjectile= (GameObject)GameObject.Instantiate(projectile, new Vector3(transform.position.x + transform.localScale.x / 2, transform.position.y + transform.localScale.y / 2 - 1, transform.position.z), transform.rotation);
			Physics.IgnoreCollision(tProjectile.collider, collider);
			shot = true;
		}
	}
}
