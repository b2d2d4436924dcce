/*
 * Waits runTime seconds after Start, then sends each obj entry the method name at the same index
 * in fn, and finally destroys its own game object.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class TimeTriggerScript : MonoBehaviour
{
	public GameObject[] obj = new GameObject[2];
	/// <summary>
	/// Paired with obj by index, so it must have at least as many entries as obj.
	/// </summary>
	public string[] fn = new string[2];
	public int runTime = 0;
	private float startTime;
	
	public virtual void Start ()
	{
		startTime = Time.time;
	}
	
	public virtual void Update ()
	{
		if ((Time.time - startTime) >= runTime) {
			for (int i = 0; i < obj.Length; i++) {
				obj[i].SendMessageUpwards(fn[i]);
			}
			// Destroying the trigger makes the messages go out only once.
			Destroy(gameObject);
		}
	}
	
}
