/*
 * Signal sends the message named fn to the signal object, passing a trigger on to it.
 */
using System;
using UnityEngine;

[Serializable]
public class SignalScript : MonoBehaviour
{
	public string fn= string.Empty;
	public GameObject signal;
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
	}
	
	public virtual void Signal ()
	{
		signal.SendMessage(fn);
	}
}
