/*
 * At start, asks the InventoryScript on SwordHand for the ending type. For bad, it swaps
 * DoctorGood for DoctorBad, retextures Quigley's Plane and sends Disable to Quigley; any other
 * value changes nothing.
 */
using UnityEngine;

[System.Serializable]
public class EndingControllerScript : MonoBehaviour 
{
	public Texture2D quigleyBadTexture;
	
	private GameObject inventoryObject;
	private string endingType;
	
	public virtual void Start() 
	{
		inventoryObject = GameObject.Find("SwordHand");
		endingType = ((InventoryScript)inventoryObject.GetComponent(typeof(InventoryScript))).GetEndingType() ;
		
		HandleEnding();
	}
	
	public virtual void Update() 
	{}
	
	public virtual void HandleEnding()
	{
		if (endingType == "bad") 
		{
			GameObject good = GameObject.Find("DoctorGood");
			Destroy(good);
			GameObject bad = GameObject.Find("DoctorBad");
			bad.SendMessage("Appear");
			
			GameObject quigley = GameObject.Find("Quigley");
			GameObject plane = quigley.transform.Find("Plane").gameObject;
			plane.renderer.material.mainTexture = quigleyBadTexture;
			quigley.SendMessage("Disable");
		}
	}
}
