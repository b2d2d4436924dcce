/*
 * On the first TakeItem call, sends itemType to the "SwordHand" object's AddInventory and plays
 * the clip if one is set. Later calls do nothing.
 */
using UnityEngine;

[System.Serializable]
public class LifePodScript : MonoBehaviour {
	
	public string itemType = "sword";
	
	public AudioClip clip;
	
	private bool toggle = false;
	
	public virtual void TakeItem()
	{
		if (!toggle)
		{
			GameObject hand = GameObject.Find("SwordHand");
			hand.SendMessage("AddInventory", itemType);
			
			if ( clip )
            {
				audio.clip = clip;
				audio.Play();
			}
			
			toggle = true;
		}
	}
}
