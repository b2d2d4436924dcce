/*
 * Sinks this tile once when Activate is called and sends TilePress to the object named Tiledoor;
 * nothing sets toggle back, so later calls do nothing.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class TileScript : MonoBehaviour
{
	private bool toggle = false;
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
	}
	
	public virtual void Activate (bool heavy)
	{
		if (toggle == false) {
			toggle = true;
			Vector3 position = transform.position;
			// Lowers by localScale.y minus 0.01; for example, a scale of 0.2 drops the tile by
			// 0.19.
			position.y =  transform.position.y - (transform.localScale.y - 0.01f);
			transform.position = position;
			GameObject.Find("Tiledoor").SendMessage("TilePress");
		}
	}
}
