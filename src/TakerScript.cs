/*
 * Holds a short-lived probe at a fixed offset from its parent. It sends TakeItem to the first
 * thing it touches and then destroys itself, and in any case it is destroyed after timeOut
 * seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class TakerScript : MonoBehaviour
{
	public float timeOut= 0.5f;
	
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
		collision.gameObject.SendMessageUpwards("TakeItem", SendMessageOptions.DontRequireReceiver);
		Kill();
	}
	
	public virtual void Kill ()
	{
		Destroy(gameObject);
	}
}
