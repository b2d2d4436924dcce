/*
 * Sends a configurable message to the player when the player enters this trigger or when Appear is
 * called, and sends a second message to each non-null extras object. It then removes itself if
 * destroyOnTrigger is set.
 */
using UnityEngine;

public class GeneralTriggerScript : MonoBehaviour {
	public string fn = "SlowDown";
	public string extra_fn = "Stuck";
	public bool destroyOnTrigger = true;
	public GameObject[] extras = new GameObject[3];
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider collision) {
		if (collision.gameObject.name == "Player") processTrigger(collision.gameObject);
	}
	
	public virtual void processTrigger(GameObject obj) {
		// Appear passes null, so the player is looked up by name.
		if (obj == null) obj = GameObject.Find("Player");
		// An empty fn skips the player message, but the extras still receive theirs.
		if (fn != string.Empty) obj.SendMessageUpwards(fn);	
		for (int i=0, count=extras.Length; i<count; i++) if (extras[i] != null) extras[i].SendMessage(extra_fn);
		if (destroyOnTrigger) Destroy(gameObject);
	}
	
	public virtual void Kill() {
		Destroy(gameObject);
	}
	
	public virtual void Appear() {
		processTrigger(null);
	}
}
