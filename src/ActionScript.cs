/*
 * A short-lived probe that stands for the player using the current inventory item. Start schedules
 * its own destruction after timeOut, Update pins it at a fixed offset from its parent, and the
 * first collision picks an effect from the pair of actionType and the struck object's name. Most
 * effects are messages such as ChangeInventory and RemoveFromInventory sent to the SwordHand
 * object. The probe is destroyed after any collision, whether or not a rule matched, and
 * SetActionType must run before Start for the rifle sound to be chosen.
 */
using UnityEngine;

[System.Serializable]
public class ActionScript : MonoBehaviour {

	public float timeOut = 0.5f;
	public AudioClip rifleClickSound;

	private string actionType;
	private GameObject player;

	// Use this for initialization
	public void Start () {
		// Inventory messages below go to the object named SwordHand, which is looked up once here.
		player = GameObject.Find("SwordHand");
		Invoke("Kill", timeOut);
		PlayAppropriateSound();
	}
	
	// Update is called once per frame
	public void Update () {
		// Held each frame at the same local offset AttackScript gives spawned weapons, with no
		// rotation relative to the parent.
		transform.localPosition = new Vector3(1.5F, 2.5F, 0);
		transform.localRotation = Quaternion.identity;
	}

	public void SetActionType (string currentAction) {
		actionType = currentAction;
	}

	public void OnCollisionEnter(Collision collision) {
			
		// Jar chain: an empty jar takes on what it touches, and a jar already holding water or
		// sulfur turns to acid on touching either a puddle or sulfur, destroying the touched
		// object each time.
		if (actionType == "jarEmpty") {
			if (collision.gameObject.name == "Puddle") {
				Destroy(collision.gameObject);
				player.SendMessage("ChangeInventory", "jarWater");
			} else if (collision.gameObject.name == "Sulfur") {
				Destroy(collision.gameObject);
				player.SendMessage("ChangeInventory", "jarSulfur");
			}
		} else if (actionType == "jarWater" || actionType == "jarSulfur") {
			if (collision.gameObject.name == "Puddle") {
				Destroy(collision.gameObject);
				player.SendMessage("ChangeInventory", "jarAcid");
			} else if (collision.gameObject.name == "Sulfur") {
				Destroy(collision.gameObject);
				player.SendMessage("ChangeInventory", "jarAcid");
			}
		} else if (actionType == "jarAcid") {
			// Acid removes the boss, reveals the object named Head by re-enabling its renderer and
			// collider, then spends the jar.
			if (collision.gameObject.name == "DavidBoss") {
				Destroy(collision.gameObject);
				GameObject head = GameObject.Find("Head");
				head.renderer.enabled = true;
				head.collider.enabled = true;
				player.SendMessage("RemoveFromInventory");
			}
		} else if (actionType.Contains("gear") 
			&& collision.gameObject.name.Contains("GearSlot")) {
			collision.gameObject.SendMessage("SetGear", actionType);
		} else if (actionType == "barnettRifle" && collision.gameObject.name == "Recharger") {
			player.SendMessage("ChargeRifle");
		} else if (actionType == "brick" && collision.gameObject.name == "WoodenGear") {
			collision.gameObject.SendMessage("Stuck");
			player.SendMessage("RemoveFromInventory");
		} else if (actionType == "illuminati" 
			&& collision.gameObject.name == "IlluminatiDoor") {
			Destroy(collision.gameObject);
		} else if (actionType == "illuminati" 
			&& collision.gameObject.name == "IlluminatiDoorFinal") {
			collision.gameObject.SendMessage("OpenDoor");		
		} else if (actionType == "rose" 
			&& collision.gameObject.name == "FamilyGrave") {
			collision.gameObject.SendMessage("AddRose");
			player.SendMessage("RemoveFromInventory");
		} else if (actionType == "book" 
			&& collision.gameObject.name == "Pulpit") {
			Destroy(collision.gameObject);
			player.SendMessage("RemoveFromInventory");
		} else if (actionType.StartsWith("key") ) {
			// A blank key goes nowhere at the gate; a charged key passes its element string to the
			// gate and reverts to keyBlank.
			if (actionType != "keyBlank" 
				&& collision.gameObject.name == "ElevatorGate") {
				collision.gameObject.SendMessage("AddElement", actionType);
				player.SendMessage("ChangeInventory", "keyBlank");
			} else if (collision.gameObject.name == "Baptism") {
				player.SendMessage("ChangeInventory", "keyWater");
			} else if (collision.gameObject.name == "Stove") {
				player.SendMessage("ChangeInventory", "keyFire");
			} else if (collision.gameObject.name == "Plant") {
				player.SendMessage("ChangeInventory", "keyEarth");
			} else if (collision.gameObject.name == "Organ") {
				collision.gameObject.SendMessage("PlaySound");
				player.SendMessage("ChangeInventory", "keyAir");
			} else if (collision.gameObject.name == "IronDoor") {
				player.SendMessage("RemoveFromInventory");
				GameObject playerGameObject = GameObject.Find("Player");
				playerGameObject.gameObject.SendMessageUpwards("Freeze");
				GameObject.Find("OutroController").SendMessage("FadeEnable");
			} else if (actionType == "keycard" 
				&& collision.gameObject.name == "SpaceDoorInsideLock") {
				collision.gameObject.SendMessage("PlaySound");
			} else if (actionType == "keycard" 
				&& collision.gameObject.name == "SpaceDoorOutsideLock" 
				&& ((PhetaDoorScript) collision.gameObject.GetComponent(typeof(PhetaDoorScript))).HasHappened()) {
				player.SendMessage("RemoveFromInventory");
				collision.gameObject.SendMessage("PlaySound");
			}
		} else if (actionType == "towerKey" 
			&& collision.gameObject.name == "TowerDoor") {
			Destroy(collision.gameObject);
			player.SendMessage("RemoveFromInventory");
		} else if (actionType == "floppyDisk" 
			&& collision.gameObject.name == "OfficeMac") {
			Destroy(collision.gameObject);
			GameObject sigil = GameObject.Find("Sigil");
			sigil.SendMessage("Appear");
			player.SendMessage("RemoveFromInventory");
		}
		// Reached on every collision, so the probe never outlives its first contact.
		Kill();
	}
	
	public void PlayAppropriateSound () {
		// Only the rifle has a sound, played as a click through this object's AudioSource.
		if (actionType == "barnettRifle") {
			audio.clip = rifleClickSound;
			audio.Play();
		}
	}

	public void Kill () {
		Destroy(gameObject);
	}
}
