/*
 * Plays the clip through the attached audio source when PlaySound is called, or, with waitOnEvent
 * set, only after Happen or Speak has run. Once playback has finished, it sends the configured
 * message to the trigger object if both are set, then destroys its own object.
 */
using UnityEngine;

[System.Serializable]
public class PhetaDoorScript : MonoBehaviour {
	public AudioClip clip;
	public bool waitOnEvent = false;
	public GameObject dieTriggerObject;
	public string dieTriggerFn = "";
	
	private bool toggle = false;
	private bool eventHappened = false;
	
	public void Start () {
	
	}
	
	public void Update () {
		if (toggle) {
			if (audio.isPlaying == false) {
				if (dieTriggerObject != null && dieTriggerFn != "")
					dieTriggerObject.SendMessage (dieTriggerFn);
				Destroy(gameObject);
			}
		}
	}
	
	public void PlaySound() {
		if (waitOnEvent == false || eventHappened == true) {
			audio.clip = clip;
			audio.Play ();
			toggle = true;
		}
	}
	
	public void Happen() {
		eventHappened = true;
	}
	
	public bool HasHappened() {
		return eventHappened;
	}
	
	public void Speak() {
		Happen ();
	}
}
