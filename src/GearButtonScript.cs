/*
 * Teleports the player to one of three destinations set in the inspector, chosen by the pair of
 * gears in GearSlotA and GearSlotB. TakeItem reads both slots and proceeds only when neither holds
 * gearNone. ProcessGears then starts a fade on IntroController and moves the player according to
 * the unordered pair. TeleportBack returns the player to the back coordinates.
 */
using UnityEngine;

public class GearButtonScript : MonoBehaviour {
	public float teleportABx;
	public float teleportABy;
	public float teleportABz;
	public float teleportACx;
	public float teleportACy;
	public float teleportACz;
	public float teleportBCx;
	public float teleportBCy;
	public float teleportBCz;
	public float backTx;
	public float backTy;
	public float backTz;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public virtual void TakeItem() {
		GameObject slotA = GameObject.Find ("GearSlotA");
		GameObject slotB = GameObject.Find ("GearSlotB");
		// Nothing happens unless both slot objects exist and both hold a gear.
		if (slotA != null && slotB != null && ((GearSlotScript) slotA.GetComponent(typeof(GearSlotScript))).GetGear() != "gearNone" && ((GearSlotScript) slotB.GetComponent(typeof(GearSlotScript))).GetGear() != "gearNone") 
		ProcessGears(((GearSlotScript) slotA.GetComponent(typeof(GearSlotScript))).GetGear(), ((GearSlotScript) slotB.GetComponent(typeof(GearSlotScript))).GetGear());
	}
	
	public virtual void ProcessGears(string gearSlotA, string gearSlotB) {
		GameObject controller = GameObject.Find("IntroController");
		// The fade is requested for any filled pair, including one that selects no destination.
		controller.SendMessage("InitializeFade");
		// Order does not matter: A with B and B with A both pick the AB point. A duplicate pair
		// such as two gearA matches no branch, so the player stays put.
		if ((gearSlotA == "gearA" && gearSlotB == "gearB")|| (gearSlotA == "gearB" && gearSlotB == "gearA")) TeleportPlayer(teleportABx, teleportABy, teleportABz);
		else if ((gearSlotA == "gearA" && gearSlotB == "gearC")|| (gearSlotA == "gearC" && gearSlotB == "gearA")) TeleportPlayer(teleportACx, teleportACy, teleportACz);
		else if ((gearSlotA == "gearB" && gearSlotB == "gearC") || (gearSlotA == "gearC" && gearSlotB == "gearB")) TeleportPlayer(teleportBCx, teleportBCy, teleportBCz);
	}
	
	public virtual void TeleportPlayer(float teleX, float teleY, float teleZ) {
		GameObject player = GameObject.Find("Player");
		Vector3 position = player.transform.position;
		position.x = teleX;
		position.y = teleY;
		position.z = teleZ;
		// All three coordinates are overwritten, so the player's previous position has no effect
		// on where they land.
		player.transform.position = position;
	}	
	
	public virtual void TeleportBack() {
		TeleportPlayer(backTx, backTy, backTz);
	}
}
