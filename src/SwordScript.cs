/*
 * Holds a sword at a fixed offset from its parent and sends ApplyDamage with swordDamage to
 * whatever it hits. It destroys itself after timeOut seconds, or on hitting anything not tagged
 * Player.
 */
using System;
using UnityEngine;

[Serializable]
public class SwordScript : MonoBehaviour
{
	public float timeOut= 3;
	public float swordDamage= 100;
	
	public virtual void Start ()
	{
		Invoke("Kill", timeOut);
	}
	
	public virtual void Update ()
	{
		transform.localPosition = new Vector3(1.5f, 2.5f, 0);
		transform.localRotation = Quaternion.identity;
	}
	
	public virtual void OnCollisionEnter ( Collision  collision  )
	{
		collision.gameObject.SendMessageUpwards("ApplyDamage", swordDamage, SendMessageOptions.DontRequireReceiver);
		if (collision.gameObject.tag != "Player") Kill();
	}
	
	public virtual void Kill ()
	{
		Destroy(gameObject);
	}
}
