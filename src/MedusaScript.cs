/*
 * Boss behaviour. Activate starts observing and plays bossMusic, and the next Update switches to
 * attacking. From then on, each frame it faces the player and moves forward at attackSpeed, backs
 * away while retreating, and fires snake projectiles on a timer. When its forward ray reaches the
 * visible player under normal light, it turns the player to stone. If the player holds the
 * "mirror" at that moment, it takes 9999 damage instead. Hits speed it up and shorten its timings.
 * At zero hitPoints it reveals "Head", turns the lights on and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class MedusaScript : MonoBehaviour {

	public float hitPoints = 1000;
	public float attackSpeed = 3;
	public float minDistance = 3;
	public float maxDistance = 100;
	public AudioClip bossMusic;
	public Texture2D normalTexture;
	public Texture2D hitTexture;
	public int hitPause = 3;
	public float retreatingTime = 3;
	public GameObject snakeProjectile;
	public float shootTime = 10;

	private bool observing = false;
	private bool attacking = false;
	private bool jumping = false;
	private bool stonedPlayer = false;
	private float retreating = 0;
	/// <summary>
	/// -1 means the hit texture is not showing. A positive value counts the frames left before the
	/// normal texture returns, so hitPause is counted in frames.
	/// </summary>
	private int wasHit = -1;
	
	private GameObject playerObject;
	private float shoot;
	private GameObject billboard;
	
	// Use this for initialization
	public virtual void Start () 
	{
		playerObject = GameObject.Find("Player");
		shoot = shootTime;
		billboard = transform.Find("Plane").gameObject;
		
	}
	
	public virtual void OnCollisionEnter(Collision collision)
	{
		// The player takes 10 damage on contact, and any object whose name contains "Statue" is
		// destroyed.
		if (collision.gameObject.name == "Player")
			collision.gameObject.SendMessageUpwards("ApplyPlayerDamage", 10.0f);
		
		else if (collision.gameObject.name.Contains("Statue"))
			Destroy(collision.gameObject);
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{	
		float tempSpeed = attackSpeed;
		if (observing)
		{
			if (attacking)
			{
				Vector3 playerPoint = playerObject.transform.position;
				playerPoint.y = transform.position.y;
				transform.LookAt(playerPoint);
				
				if (wasHit == 0)
				{
					billboard.renderer.material.mainTexture = normalTexture;
					wasHit = -1;
				}
				else if (wasHit > 0)
					wasHit--;
				
				Vector3 playerMagma = transform.position - playerPoint;
				// Once the player is stoned, getting close no longer starts a retreat.
				if (stonedPlayer == false)
				{
					if (playerMagma.sqrMagnitude >= minDistance*minDistance)
					{}
					else
						retreating = retreatingTime;
				}
				
				if (retreating > 0)
				{
					// A negative speed reverses the forward motion. With attackSpeed 3, it moves
					// at -6 while retreating.
					tempSpeed *= -2;
					retreating -= Time.deltaTime;
				}
				
				Vector3 relativeVelocity = tempSpeed * transform.forward;
				Vector3 velocity = rigidbody.velocity;
				velocity.x = relativeVelocity.x;
				// Horizontal velocity is replaced and vertical velocity is kept and added to, so
				// gravity still acts on the body.
				velocity.y = rigidbody.velocity.y + relativeVelocity.y;
				velocity.z = relativeVelocity.z;
				rigidbody.velocity = velocity;
				
				RaycastHit hit = new RaycastHit();
				// LightSwitchScript's dark ambient colour has red 0.1, so the gaze check is
				// skipped while the lights are off.
				if (RenderSettings.ambientLight.r != 0.1f && 
						Physics.Raycast(transform.position, transform.forward, out hit, maxDistance) && 
						hit.collider.gameObject.name == "Player" && 
						billboard.renderer.isVisible)
                {
					GameObject swordHand = GameObject.Find("SwordHand");
					if (swordHand != null && ((string)swordHand.GetComponent<InventoryScript>().GetCurrentInventoryItem() == "mirror"))
						ApplyDamage(9999);
					else
					{
						stonedPlayer = true;
						hit.collider.SendMessage("TurnToStone");
					}

						
				}
				
				shootTime -= Time.deltaTime;
				if (shootTime <= 0) {
					GameObject bullFire = (GameObject)Instantiate(
						snakeProjectile, 
						new Vector3(transform.position.x, transform.position.y, transform.position.z), 
						transform.rotation
						);
					// Each projectile moves 1 faster than the boss's current attackSpeed.
					bullFire.GetComponent<SnakeScript>().SetSpeed(attackSpeed + 1);
					Physics.IgnoreCollision(bullFire.collider, collider);
					
					shootTime = shoot;
				}
			}
			else
				attacking = true;
		}
	}
	
	public virtual void Activate()
	{
		observing = true;
		audio.clip = bossMusic;
		audio.Play();
	}
	
	public virtual void ApplyDamage(float damage)
	{
		if (hitPoints <= 0)
			return;
		
		if (attacking)		
		{
			hitPoints -= damage;
			
			// Each hit makes her faster and shoot sooner, and shortens the retreat. The shot interval
			// drops by 1 second a hit while that leaves it above zero.
			attackSpeed += 0.4f;
			if (shoot > 1.0f) shoot -= 1.0f;
			retreatingTime -= 0.1f;
			// After a hit, the next shot comes after retreatingTime seconds instead of the full
			// interval.
			shootTime = retreatingTime;
			billboard.renderer.material.mainTexture = hitTexture;
			if (hitPoints <= 0)
			{
				GameObject head = GameObject.Find("Head");
				head.renderer.enabled = true;
				head.collider.enabled = true;
				
				// Hardcoded
				GameObject lightSwitch = GameObject.Find("LightSwitch");
				lightSwitch.SendMessage("TurnOn");

				Destroy(gameObject);
			}
			
			// These still run after Destroy, which takes effect only once the current frame has
			// finished.
			wasHit = hitPause;
			retreating = retreatingTime;
		}
	}
}
