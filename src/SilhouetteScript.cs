/*
 * Fades the material's alpha in when the player comes within maxDistance and out when the player
 * leaves. The object is kept turned toward the player on the horizontal plane. A fade runs to
 * completion before distance is checked again. PlayFadeSound plays fadeSound when called.
 */
using System;
using UnityEngine;

[Serializable]
public class SilhouetteScript : MonoBehaviour
{
	public float fadeTime= 0.2f;
	public AudioClip fadeSound;
	public float maxDistance= 40;
	private bool fadeIn;
	private bool fadeOut;
	private GameObject playerObject;
	private float alphaFadeValue;
	
	public virtual void Start ()
	{
		playerObject = GameObject.Find("Player");
		var color = renderer.material.color;
		// alphaFadeValue starts at 0, so the object begins invisible.
		color.a = alphaFadeValue;
		renderer.material.color = color;
	}
	
	public virtual void Update ()
	{
		if (fadeIn == true) {
			// fadeTime scales the rate per second, so 0.2 takes about five seconds. Alpha can step
			// slightly past 1 or 0 before the fade stops.
			if (alphaFadeValue < 1) alphaFadeValue += Mathf.Clamp01(Time.deltaTime * fadeTime); else fadeIn = false;
		} else if (fadeOut == true) {
			if (alphaFadeValue > 0) alphaFadeValue -= Mathf.Clamp01(Time.deltaTime * fadeTime); else fadeOut = false;
		}
		if (fadeIn || fadeOut) {
			var color = renderer.material.color;
			color.a = alphaFadeValue;
			renderer.material.color = color;
		} else {
			Vector3 tDirection = playerObject.transform.position - transform.position;
			if (tDirection.sqrMagnitude > maxDistance * maxDistance) {
				// Only a fully visible object starts fading out, and only a fully hidden one fades
				// in.
				if (alphaFadeValue >= 1) fadeOut = true;
			} else if (alphaFadeValue <= 0) fadeIn = true;
		}
		Vector3 lookAt = playerObject.transform.position;
		lookAt.y = transform.position.y;
		transform.LookAt(lookAt);
	}
	
	public virtual void PlayFadeSound ()
	{
		audio.clip = fadeSound;
		audio.Play();
	}
}
