/*
 * Handles the Stuck message by sending Stuck to the object named CrushCeiling and destroying each
 * non-null entry in doors.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class WoodenGearScript : MonoBehaviour
{
	public GameObject[] doors = new GameObject[2];
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
	}
	
	public virtual void Stuck ()
	{
		GameObject.Find("CrushCeiling").SendMessage("Stuck");
		foreach (GameObject d in doors)
		{
			if (d != null) {
				Destroy(d);
			}
		}
	}
	
}
