/*
 * Holds at most one gear in a slot, exchanging it with the inventory on SwordHand and showing a
 * matching texture on the child Plane. SetGear fills only an empty slot and TakeItem empties only
 * a filled one. GearButtonScript reads the result through GetGear.
 */
using UnityEngine;

public class GearSlotScript : MonoBehaviour {
	public Texture gearNone;
	public Texture gearA;
	public Texture gearB;
	public Texture gearC;

	private string gearType = "gearNone";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public virtual void RefreshGear() {
		GameObject plane = transform.Find("Plane").gameObject;
		if (gearType == "gearA") plane.renderer.material.mainTexture = gearA;
		else if (gearType == "gearB") plane.renderer.material.mainTexture = gearB;
		else if (gearType == "gearC") plane.renderer.material.mainTexture = gearC;
		else plane.renderer.material.mainTexture = gearNone;
	}
	
	public virtual void SetGear(string gear) {
		// An occupied slot ignores the new gear, and no RemoveFromInventory is sent.
		if (gearType == "gearNone") {
			GameObject inventory = GameObject.Find("SwordHand");
			inventory.SendMessage("RemoveFromInventory");
			gearType = gear;
			RefreshGear();
		}
	}
	
	public virtual string GetGear() { return gearType; }
	
	public virtual void TakeItem() {
		if (gearType != "gearNone") {
			GameObject inventory = GameObject.Find("SwordHand");
			// The gear's name is returned to the inventory before the slot is cleared.
			inventory.SendMessage("AddInventory", gearType);
			gearType = "gearNone";
			RefreshGear();
		}
	}
}
