/*
 * Counts ttl seconds down, then spawns the prefab that matches the type given through SetType at
 * this object's position and rotation, and destroys itself.
 */
using System;
using UnityEngine;

[Serializable]
public class ResurrectSkeletonScript : MonoBehaviour
{
	public float ttl= 10;
	public GameObject resurrectLegion;
	public GameObject resurrectNazi;
	public GameObject resurrectSchool;
	private string type= string.Empty;
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
		ttl -= Time.deltaTime;
		if (ttl <= 0) {
			// Only "Legion", "Nazi" and "School" spawn anything. With the default empty type, or
			// any other string, the object is destroyed without a replacement.
			if (type == "Legion") GameObject.Instantiate(resurrectLegion, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation); else if (type == "Nazi") GameObject.Instantiate(resurrectNazi, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation); else if (type == "School") GameObject.Instantiate(resurrectSchool, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation);
			Destroy(gameObject);
		}
	}
	
	public virtual void SetType ( string  newType  )
	{
		type = newType;
	}
	
	public virtual void OnApplicationQuit ()
	{
		Destroy(gameObject);
	}
}
