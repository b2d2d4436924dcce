/*
 * Reads the saved Ending preference at start; for sixSigils it shows the Sigil, removes Whispers
 * and destroys itself. Otherwise, once Signal arrives, it fires projectiles from its own position
 * at random intervals, each given a randomly chosen texture through SetTexture.
 */
using UnityEngine;

[System.Serializable]
public class DyingAntagonistScript : MonoBehaviour 
{
	public float shootTime = 0.5f;
	public GameObject projectile;
	public Texture2D[] textures = new Texture2D[3];
	private string endingType;
	private float shoot;
	private int shootIndex;
	
	private GameObject playerObject;
	private bool toggle;
	private bool six;
	
	public virtual void Start() 
	{
		shoot = shootTime;
		// The interval is redrawn from shoot to twice shoot; the default 0.5 gives 0.5 to 1 second
		// between shots.
		shootTime = shoot + shoot*Random.value;
		playerObject = GameObject.Find("Player");
		endingType = PlayerPrefs.GetString("Ending");
		HandleEnding();
	}
	
	public virtual void Update() 
	{
		if (toggle && !six)
		{
			shootTime-=Time.deltaTime;
			if (shootTime <= 0.0f) {
				shootTime = shoot + shoot*Random.value;
				// The upper bound is exclusive, so any index up to textures.Length minus 1 can be
				// picked.
				shootIndex = Random.Range(0, textures.Length);
		   		GameObject projectileObject = (GameObject)Instantiate(projectile, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation);
		        Physics.IgnoreCollision(projectileObject.collider, collider);
		        projectileObject.SendMessage("SetTexture", textures[shootIndex]);
			}
		}
	}
	
	public virtual void HandleEnding()
	{
		if (endingType == "sixSigils") 
		{
			GameObject sigil = GameObject.Find("Sigil");
			sigil.SendMessage("Appear");
			GameObject whispers = GameObject.Find("Whispers");
			Destroy(whispers);
			Destroy(gameObject);
		}
	}
	
	public virtual void Signal() 
	{
		toggle = true;
	}
}
