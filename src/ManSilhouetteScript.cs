/*
 * Once the player comes within maxDistance, fades out the "Plane" child's alpha and this object's
 * audio volume together, then destroys the object. Before the fade starts, volumeFadeValue copies
 * the audio's current volume each frame, so the volume fade begins from that level.
 */
using UnityEngine;

[System.Serializable]
public class ManSilhouetteScript : MonoBehaviour {
	
	public float fadeTime = 0.2f;
	public float volumeFadeTime = 0.03f;
	public AudioClip fadeSound;
	public float maxDistance = 40.0f;
	private bool fadeOut = false;
	
	private GameObject playerObject;
	private float alphaFadeValue = 1.0f;
	private float volumeFadeValue;
	
	private GameObject billboard;
	
	// Use this for initialization
	public virtual void Start () 
	{
		playerObject = GameObject.Find("Player");
		billboard = transform.Find("Plane").gameObject;
		Color tempColor = billboard.renderer.material.color;
		tempColor.a = alphaFadeValue;
		billboard.renderer.material.color = tempColor;
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		if (fadeOut)
		{			
			if (alphaFadeValue > 0)
			{
				// Alpha drops by deltaTime × fadeTime each frame. With 0.2 it takes about 5
				// seconds to go from 1 to 0, and the volume drops 0.03 per second.
				alphaFadeValue -= Mathf.Clamp01((Time.deltaTime) * fadeTime);
				volumeFadeValue -= Mathf.Clamp01((Time.deltaTime) * volumeFadeTime);
			}
			else
			{
				// Destruction happens on the first frame after alpha reaches zero or below. The
				// colour and volume writes below still run in that frame.
				Destroy(gameObject);
			}
			
			
			Color tempColor = billboard.renderer.material.color;
			tempColor.a = alphaFadeValue;
			billboard.renderer.material.color = tempColor;
			audio.volume = volumeFadeValue;
		}
		else
		{
			Vector3 playerVector = playerObject.transform.position - transform.position;
			if (playerVector.sqrMagnitude >= maxDistance * maxDistance)
			{}
			else
			{
				// The fade is triggered only while alpha is full. Alpha starts at 1, so the first
				// approach triggers it.
				if (alphaFadeValue >= 1.0f)
				{
					fadeOut = true;
				}
			}
			
			volumeFadeValue = audio.volume;
			
		}
	}
}
