/*
 * ChangeSkybox, also reached through Activate, sets the scene's skybox material and fog color to
 * the configured values.
 */
using System;
using UnityEngine;

[Serializable]
public class SkyboxScript : MonoBehaviour
{
	public Material box;
	public Color color;
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
	}
	
	public virtual void ChangeSkybox ()
	{
		RenderSettings.skybox = box;
		RenderSettings.fogColor = color;
	}
	
	public virtual void Activate ()
	{
		ChangeSkybox();
	}
}
