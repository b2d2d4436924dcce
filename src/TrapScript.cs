/*
 * Makes a trap plate that sinks by nearly its own height when Activate is called and sends fn to
 * trigger. Update raises it again after downTime seconds, and only then can it fire again.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class TrapScript : MonoBehaviour
{
	public float downTime = 2.0f;
	public GameObject trigger;
	/// <summary>
	/// The method name sent to trigger on each press.
	/// </summary>
	public string fn;
	private bool toggle = false;
	private float lastTime;
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
		if (toggle == true) {
			// A downTime of zero or less leaves the trap down for good, so it never fires again.
			if (downTime > 0) {
				// Counts time since Activate reset the timer to zero; with downTime 2 the plate
				// rises on the first frame at least 2 seconds later.
				lastTime = lastTime + Time.deltaTime;
				if (lastTime >= downTime) {
					toggle = false;
					Vector3 position = transform.position;
					// Adds back the amount Activate subtracted, returning the plate to its earlier
					// height.
					position.y =  transform.position.y + (transform.localScale.y - 0.01f);
					transform.position = position;
				}
			}
		}
	}
	
	public virtual void Activate (bool heavy)
	{
		if (toggle == false) {
			toggle = true;
			lastTime = 0;
			Vector3 position = transform.position;
			position.y =  transform.position.y - (transform.localScale.y - 0.01f);
			transform.position = position;
			if (trigger != null) {
				trigger.SendMessage(fn);
			}
		}
	}
}
