/*
 * Turns this object about its vertical axis to face the player every frame. It pauses while the
 * player's time is stopped, and Disable ends the turning for good.
 */
using UnityEngine;

[System.Serializable]
public class LookAtPlayerScript : MonoBehaviour {
	
	GameObject playerObject;
	bool toggle = true;
	
	// Use this for initialization
	public virtual void Start ()
	{
		playerObject = GameObject.Find("Player");
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		if (toggle)
		{
			FPSWalker fpsWalker = (FPSWalker)playerObject.GetComponent(typeof(FPSWalker));
			if (!fpsWalker.IsTimeStopped())
			{
				Vector3 playerPoint = playerObject.transform.position;
				// Matching the target's height to its own keeps the rotation to yaw, so the object
				// never tilts up or down.
				playerPoint.y = transform.position.y;
				transform.LookAt(playerPoint);
			}
		}
	}
	
	public virtual void Disable()
	{
		toggle = false;
	}
}
