/*
 * Sends fn to each non-null entry in triggers when an object named Player enters this trigger
 * volume, then destroys itself so it fires only once.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class TripScript : MonoBehaviour
{
	public GameObject[] triggers = new GameObject[2];
	public string fn;
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
	}
	
	public virtual void OnTriggerEnter (Collider collider)
	{
		// Goes by the object's name rather than its tag, so other objects pass through without
		// effect.
		if (collider.gameObject.name == "Player") {
			foreach (GameObject go in triggers)
			{
				if (go != null) {
					go.SendMessage(fn);
				}
			}
			Destroy(gameObject);
		}
	}
}
