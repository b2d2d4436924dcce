/*
 * Toggles every light on the direct children of "MainLights" and switches the ambient colour
 * between its starting value and a dim grey. TakeItem flips the state, and TurnOn flips it only
 * when the lights are off.
 */
using UnityEngine;

[System.Serializable]
public class LightSwitchScript : MonoBehaviour {
	
	private bool on = true;
	private Color normalLight;
	// Use this for initialization
	public virtual void Start () 
	{
		// Captured once, so turning the lights back on restores the scene's original ambient
		// colour.
		normalLight = RenderSettings.ambientLight;
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{}
	
	public virtual void TakeItem()
	{
		on = !on;
		
		GameObject mainLights = GameObject.Find("MainLights");

		
		foreach (Transform child in mainLights.transform)
		{
			if (child.gameObject.light != null)
				child.gameObject.light.enabled = on;
		}
		
		if (on)
			RenderSettings.ambientLight = normalLight;
		else
			RenderSettings.ambientLight = new Vector4(0.1f, 0.1f, 0.1f, 1);
	}
	
	public virtual void TurnOn()
	{
		if (!on)
			TakeItem();
	}
}
