using System;
using UnityEngine;

/// <summary>
/// Turns the view with the mouse. On the Player (axes MouseX) it turns the body about y with the
/// "Mouse X" axis; on the Main Camera (axes MouseY) it pitches the camera about x with the "Mouse Y"
/// axis. FPSWalker switches it off with SetEnabled(false) while the player is stoned, frozen in ice
/// or has the camera screwed, and back on with SetEnabled(true).
/// </summary>
[Serializable]
public class MouseLook : MonoBehaviour
{
	public enum RotationAxes { MouseX, MouseY }
	public RotationAxes axes = RotationAxes.MouseX;
	public float sensitivityX = 15F;
	public float sensitivityY = 15F;
	public float minimumY = -60F;
	public float maximumY = 60F;

	public virtual void Update ()
	{
		if (axes == RotationAxes.MouseX) {
			transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
		}
		else {
			// Pitch is kept in -180..180 so that the clamp works on both sides of level.
			float pitch = transform.localEulerAngles.x;
			if (pitch > 180) pitch -= 360;
			pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * sensitivityY, minimumY, maximumY);
			transform.localEulerAngles = new Vector3(pitch, transform.localEulerAngles.y, 0);
		}
	}

	public virtual void SetEnabled (bool on)
	{
		enabled = on;
	}
}
