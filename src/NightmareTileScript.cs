/*
 * The first Toggler call sends the player upward messages to show a random nightmare texture and
 * play a random sound. Later calls do nothing.
 */
using UnityEngine;

[System.Serializable]
public class NightmareTileScript : MonoBehaviour {

	public Texture[] nightmares = new Texture[5];
	public AudioClip[] sounds = new AudioClip[4];
	
	private bool toggle = false;
	// Use this for initialization
	public virtual void Start () {}
	
	// Update is called once per frame
	public virtual void Update () 
	{}
	
	public virtual void Toggler(GameObject player)
	{
		if (!toggle)
		{
			toggle = true;
			// The int overload of Random.Range excludes its upper bound, so the indices run 0–4
			// and 0–3, matching the default array sizes.
			int nightmareIndex = Random.Range(0, 5);
			int soundIndex = Random.Range(0, 4);
			
			player.SendMessageUpwards("ShowNightmare", nightmares[nightmareIndex]);
			player.SendMessageUpwards("PlaySound", sounds[soundIndex]);
		}
	}
}
