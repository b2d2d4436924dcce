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
			int index1;
			int index2;
			index1 = Random.Range(0, 5);
			index2 = Random.Range(0, 4);
			
			player.SendMessageUpwards("ShowNightmare", nightmares[index1]);
			player.SendMessageUpwards("PlaySound", sounds[index2]);
		}
	}
}
