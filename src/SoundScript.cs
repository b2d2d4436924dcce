/*
 * Plays snd on the attached AudioSource at start when immediately is set, or when Appear or
 * FadeEnable arrives. It can also play or stop a supplied clip on request.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundScript : MonoBehaviour
{
	public AudioClip snd;
	public bool immediately;
	
	public virtual void Start ()
	{
		if (immediately) PlaySound();
	}
	
	public virtual void Update ()
	{
	}
	
	public virtual void Appear ()
	{
		PlaySound();
	}
	
	public virtual void PlaySound ()
	{
		// When snd is unset, whatever is already playing is left alone.
		if (snd != null) {
			audio.clip = snd;
			audio.Play();
		}
	}
	
	public virtual void PlaySound ( AudioClip  sound  )
	{
		audio.clip = sound;
		audio.Play();
	}
	
	public virtual void PlaySuppliedSound ( AudioClip  sound  )
	{
		StopSound();
		PlaySound(sound);
	}
	
	public virtual void StopSound ()
	{
		audio.Stop();
	}
	
	public virtual void ErrorOut ()
	{
		audio.Stop();
	}
	
	public virtual void FadeEnable ()
	{
		PlaySound();
	}
}
