/*
 * Trigger pickup that reacts once, and only to objects tagged Player. A Key raises the shared key
 * count. Any other type needs at least one key, spends it and sends OpenDoor to the player. After
 * applying, it plays its sound at its own position and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class PickupScript : MonoBehaviour {
	public PickupType pickup = PickupType.Key;
	public AudioClip sound;
	
	private bool used = false;
	
	public void Start () {
	
	}
	
	public bool ApplyPickup (GameObject player) {
		switch (pickup) {
		case PickupType.Key:
			PhetaWalker.numKeys++;
			break;
		case PickupType.Door:
			PhetaWalker.numKeys--;
			player.SendMessage("OpenDoor");
			break;
		}
		return true;
	}
	
	public void OnTriggerEnter (Collider collision) {
		if (used)
			return;
		if (collision.gameObject.tag != "Player")
			return;
		if (pickup != PickupType.Key && PhetaWalker.numKeys <= 0)
			return;
		if (!ApplyPickup(collision.gameObject))
			return;
		used = true;
		AudioSource.PlayClipAtPoint(sound, transform.position, 1.0F);
		Destroy(gameObject);
	}
	
	public void Reset () {
		if (collider == null) {
			gameObject.AddComponent(typeof(BoxCollider));
		}
		collider.isTrigger = true;
	}
}
