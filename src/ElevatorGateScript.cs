/*
 * Records elemental keys delivered through AddElement, lighting the matching button's texture, and
 * destroys the gate once all four are held. Unknown names are ignored, and repeats only reapply
 * the texture.
 */
using UnityEngine;

[System.Serializable]
public class ElevatorGateScript : MonoBehaviour 
{
	public GameObject[] buttons = new GameObject[4];
	public Texture[] buttonTextures = new Texture[4];
	private bool[] elements = new bool[4];
	
	public virtual void Start() 
	{}
	
	public virtual void Update() 
	{}
	
	public virtual void AddElement(string element)
	{
		int index = -1;
		if (element == "keyAir") index = 0;
		else
		if (element == "keyEarth") index = 1;
		else
		if (element == "keyFire") index = 2;
		else
		if (element == "keyWater") index = 3;
		
		if (index != -1) {
			buttons[index].renderer.material.mainTexture = buttonTextures[index];
			elements[index] = true;
			if (HasAllElements()) 
			    Destroy(gameObject);
		}
	}
	
	public virtual bool HasAllElements() 
	{
		foreach (bool a in elements)
		  if (!a) return false;
		  
		return true;
	}
}
