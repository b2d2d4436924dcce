/*
 * Runs a boss that, after Activate adds a rigidbody and starts its music, jumps toward the player
 * each time a reload delay passes and lands again. It only takes damage while attacking and while
 * the player is above it. Each hit shortens the reload, speeds up the jump and shows the hit
 * texture on its Plane billboard for hitPause frames; at zero hit points it reveals the Head
 * object and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class DavidScript : MonoBehaviour 
{
	public float hitPoints = 1000.0f;
	public float speed = 1.0f;
	public float attackSpeed = 3.0f;
	
	public float maxDistance = 100.0f;
	public float povAngle = 45.0f;
	
	private bool observing;
	private bool attacking;
	
	public float reloadTime = 5.0f;
	
	public AudioClip bossMusic;
	
	public Texture2D normalTexture;
	public Texture2D hitTexture;
	public int hitPause = 3;
	
	private bool jumping;
	
	private int wasHit = -1;
	
	private GameObject playerObject;
	/// <summary>
	/// Set on each landing; it starts at zero, so the first jump comes once game time passes
	/// reloadTime.
	/// </summary>
	private float lastTime ;
	private GameObject billboard;
	
	public virtual void Start() 
	{
		playerObject = GameObject.Find("Player");
		billboard = transform.Find("Plane").gameObject;
	}
	
	public virtual void OnCollisionEnter(Collision collision) 
	{
		if (collision.gameObject.name == "Player") {
			collision.gameObject.SendMessageUpwards("ApplyPlayerDamage", 10.0f);
			// When the player is at or below the boss's bottom edge (its position minus half its y
			// scale), the boss is moved down one unit.
			if (collision.transform.position.y > transform.position.y-transform.localScale.y/2) ;
			else 
			{
					Vector3 m = transform.position;
					m.y = transform.position.y - 1;
			        transform.position = m;
			}
		}
		else 
		if (collision.gameObject.name != "SwordPrefab(Clone)")
		{
			// Any contact except the player or a sword clone ends the jump, freezes the body and
			// restarts the reload timer.
			jumping = false;
			rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			lastTime = Time.time;
		}
	}
	
	public virtual void Update() 
	{
		if (observing) 
		{
			if (attacking) 
			{
				if (jumping) {
					transform.Translate(attackSpeed*Vector3.forward*Time.deltaTime);
				}
				else 
				if (Time.time > reloadTime+lastTime)
				{
					Vector3 plrPos = playerObject.transform.position;
					plrPos.y = transform.position.y;
					
					transform.LookAt(plrPos);
					rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
					rigidbody.AddForce(Vector3.up*300);
					jumping = true;
				}
				
				if (wasHit == 0) {
			    	billboard.renderer.material.mainTexture = normalTexture;
			    	wasHit = -1;
			    } else 
			    if (wasHit > 0) wasHit--;
			} else attacking = true;
		}
	}
	
	public virtual void Activate() 
	{
	    observing = true;
	    
	    gameObject.AddComponent("Rigidbody");
	    
	    audio.clip = bossMusic;
		audio.Play();
	}
	
	public virtual void ApplyDamage(float damage)
	{
	    if (hitPoints <= 0) {
			return;
		}
		
		if (attacking) 
		{
			if (playerObject.transform.position.y > transform.position.y) {
			    hitPoints -= damage;
			    // With the defaults, three hits take reloadTime from 5 to 3.8 seconds and
			    // attackSpeed from 3 to 4.5.
			    reloadTime -= 0.4f;
			    attackSpeed += 0.5f;
			    
			    billboard.renderer.material.mainTexture = hitTexture;
			    if (hitPoints <= 0) {
			    	GameObject head = GameObject.Find("Head");
			    	head.renderer.enabled = true;
			    	head.collider.enabled = true;
			    	GameObject.Destroy(gameObject);
			    }
				wasHit = hitPause;
			}
		}
	}
}
