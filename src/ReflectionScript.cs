/*
 * Moves this object along x to follow the player, but only while the player's x is strictly
 * between leftLimit and rightLimit; its own y and z are kept. LoseArm swaps the texture on the
 * child named "Plane" and sends Appear to an object named "Arm" if one exists.
 */
using System;
using UnityEngine;

[Serializable]
public class ReflectionScript : MonoBehaviour
{
	public float leftLimit= 122.5405f;
	public float rightLimit= 140.5475f;
	public Texture noArmTexture;
	private GameObject playerObject;
	private GameObject billboard;
	
	public virtual void Start ()
	{
		playerObject = GameObject.Find("Player");
		billboard = transform.Find("Plane").gameObject;
	}
	
	public virtual void Update ()
	{
		if (playerObject.transform.position.x > leftLimit && playerObject.transform.position.x < rightLimit) {
			var position = transform.position;
			position.x = playerObject.transform.position.x;
			transform.position = position;
		}
	}
	
	public virtual void LoseArm ()
	{
		billboard.renderer.material.mainTexture = noArmTexture;
		GameObject armPoint = GameObject.Find("Arm");
		if (armPoint != null) armPoint.SendMessage("Appear");
	}
}
