/*
 * Keeps a CharacterController floating at the surface of the object named ActualWater. Below the
 * surface its upward speed grows by one unit per second every second, and above the surface it
 * sinks at waterBobbing, so it oscillates around the surface.
 */
using UnityEngine;

[System.Serializable]
public class BobbingScript : MonoBehaviour {
	public float waterBobbing = 0.6F;
	
	private CharacterController charCont;
	private Vector3 moveDirection = Vector3.zero;
	private GameObject waterObject;
	
	public void Start () {
		waterObject = GameObject.Find("ActualWater");
		charCont = transform.GetComponent<CharacterController>();
		
	}
	
	public void FixedUpdate () {
		if (waterObject != null 
			&& waterObject.transform.position.y > transform.position.y) {
			moveDirection.y = moveDirection.y + Time.deltaTime;
		} else {
			moveDirection.y = - waterBobbing;
		}
		charCont.Move(moveDirection * Time.deltaTime);
	}
}
