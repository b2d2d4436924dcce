/*
 * Carries out the side effects of taking an item: TakeItem messages the player and the listed
 * extras, silences a DialogScript on the same object, and can destroy the object.
 */
using UnityEngine;

[System.Serializable]
public class AfterTakingScript : MonoBehaviour {
	
	public string fn = string.Empty;
	public string extra_fn = string.Empty;
	public bool destroyOnTrigger = true;
	public bool disableOnTrigger = false;
	public bool shutupable = true;
	public GameObject[] extras = new GameObject[3]; 
	private bool toggle = false;
	
	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
	
	public void TakeItem () {
		bool justNull = true;
		// With disableOnTrigger set, only the first call has any effect, because toggle is set
		// after it; otherwise every call repeats the effects.
		if (!toggle || !disableOnTrigger) {
			if (fn != string.Empty) {
				GameObject playerGameObject = GameObject.Find("Player");
				playerGameObject.SendMessageUpwards(fn);
			}
			
			for (var i = 0; i < extras.Length; i++)
				if (extras[i] != null)
					extras[i].SendMessage(extra_fn);
			
			// justNull is always true here, so this test only needs shutupable to be true.
			if (gameObject.GetComponent(typeof(DialogScript)) != null && shutupable == justNull)
				gameObject.SendMessage("ShutUp");
			
			if(destroyOnTrigger)
				Destroy(gameObject);		
			if(!toggle)
				toggle = true;
		}
	}
	
	public void Kill () {
		Destroy(gameObject);
	}
}
