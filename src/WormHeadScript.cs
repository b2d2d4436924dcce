using System;

/// <summary>
/// Boss that wakes when the player comes within maxDistance, then seeks, lunges and shoots on
/// timers that shorten each time it takes damage.
/// </summary>
public class WormHeadScript : UnityEngine.MonoBehaviour
{
    public float hitPoints = 800;
    public float speed = 5.0F;		// Speed when patrolling
    public float attackSpeed = 8.0F;	// Speed when attacking
    public float jumpSpeed = 10;	// Vertical speed when lunging
    public float maxDistance = 30.0F;	// Must be within this distance for normal movement
    public float lungeTime = 8.0F;	// Attack every 8 seconds
    public float shootTime = 10.0F;	// Shoot every 10 seconds (if not attacking)
    public UnityEngine.GameObject projectile;
    public float damage = 10;		// Damage done to player
    public UnityEngine.AudioClip bossMusic;
    // Textures for each mood
    public UnityEngine.Texture2D normalTexture;
    public UnityEngine.Texture2D attackTexture;
    public UnityEngine.Texture2D hitTexture;
    public int hitPause = 3;
    /// <summary>
    /// Every slot must hold an object; ChangeSegmentSpeeds and OnDestroy walk all nine and a null
    /// entry would throw.
    /// </summary>
    public UnityEngine.GameObject[] segments = new UnityEngine.GameObject[9];
    public float attackFlashTime = 2;
    // Is the boss not doing anything?
    private bool frozen = true;
    /// <summary>
    /// Holds the starting lunge interval; lungeTime counts down and is reset to this, and each hit
    /// lowers it by one while that leaves it above zero.
    /// </summary>
    private float lunge;
    private bool attacking;
    private bool vulnerable;
    // Reference to player so we can ascetain distance
    private UnityEngine.GameObject playerObject;
    /// <summary>
    /// Holds the starting shoot interval; shootTime counts down and is reset to this, and each hit
    /// lowers it by two while that leaves it above zero.
    /// </summary>
    private float shoot;
    /// <summary>
    /// Frames left showing the hit texture; -1 means no hit pending, 0 means restore the normal
    /// texture this frame.
    /// </summary>
    private int wasHit = -1;
    // Sprite object reference (to change textures)
    private UnityEngine.GameObject billboard;
                
	// Use this for initialization
    public virtual void Start ()
    {
        playerObject = UnityEngine.GameObject.Find("Player");
        billboard = this.transform.Find("Plane").gameObject;
        shoot = shootTime;
        lunge = lungeTime;
    }

    // New behavior code: Come into vision, proceed to attack
    public virtual void OnCollisionEnter (UnityEngine.Collision collision)
	{
		if (collision.gameObject.tag == "Player")
			// Apply player damage if hit the player
			collision.gameObject.SendMessageUpwards("ApplyPlayerDamage", damage);
		// Stop attacking if hit by the sword
		else if (collision.gameObject.name == "SwordPrefab(Clone)")
		{
			attacking = false;
			ChangeSegmentSpeeds(speed);
		}
		else if (collision.gameObject.name == "WormHead" ||
            collision.gameObject.name == "WormSegment" ||
            collision.gameObject.name == "WormTail")
			// Ignore collision if the two objects / segments hit each other
			UnityEngine.Physics.IgnoreCollision(collision.collider, this.transform.root.collider);
		else
		{
			// Any other contact ends a lunge and closes the window in which the boss can be
			// damaged.
			attacking = false;
			vulnerable = false;
			ChangeSegmentSpeeds(speed);
			billboard.renderer.material.mainTexture = normalTexture;
		}
	}
	
	// Update is called every frame
    public virtual void  Update ()
    {
        if (frozen)
		{
			// Not attacking, but waking up and getting ready
			UnityEngine.Vector3 distance = this.transform.position - playerObject.transform.position;
			float sqrDistanceFromPlayer = distance.sqrMagnitude;
			
			// Squared distances avoid a square root; with maxDistance 30 the boss wakes inside 900
			// squared units.
			if (sqrDistanceFromPlayer < maxDistance*maxDistance)
			{
				// Start attacking
				frozen = false;
                this.audio.clip = this.bossMusic;
                this.audio.Play();
			}
		}
		else
		{
			float seekSpeed = this.speed;
			
            if (this.attacking)
                seekSpeed = this.attackSpeed;
            else
            {
			    // True if not attacking
			    UnityEngine.Vector3 destination = this.playerObject.transform.position;
			    // While lunging the head keeps its current facing, so the jump carries on in a
			    // straight line.
			    destination.y = this.transform.position.y;	// Fix height when seeking
			    this.transform.LookAt (destination);
            }
			
			if (this.wasHit == 0)
			{
				this.billboard.renderer.material.mainTexture = this.normalTexture;
				this.wasHit = -1;
			}
			// Decrement if was hit (cannot decrement to less than zero)
			else if (this.wasHit > 0)
					this.wasHit--;
			
			// Countdown to attack
			this.lungeTime -= UnityEngine.Time.deltaTime;
			// The attack texture is shown only over the normal one, so a hit texture is not
			// replaced until wasHit restores it.
			if (this.lungeTime < this.attackFlashTime && this.billboard.renderer.material.mainTexture == this.normalTexture)
				// Flash before attacking
				this.billboard.renderer.material.mainTexture = this.attackTexture;
			
			// With the defaults this fires 8 seconds after waking and then every lunge seconds;
			// after four hits lunge is 4.
			if (this.lungeTime <= 0)
			{
				// Special attack: Lunge up
				this.lungeTime = this.lunge;	// Reset attack counter
				this.attacking = true;	// In attack state
				this.vulnerable = true;	// Can be hit
				this.ChangeSegmentSpeeds(attackSpeed);
				UnityEngine.Vector3 lungeVelocity = this.rigidbody.velocity;
				lungeVelocity.y = this.jumpSpeed;
				this.rigidbody.velocity = lungeVelocity;
			}
			
			this.shootTime -= UnityEngine.Time.deltaTime;
			if (shootTime <= 0)
			{
				// Special attack: shoot
				this.shootTime = this.shoot;	// Reset shoot counter
				
				// No shot is fired mid-lunge or while a hit or warning texture is showing, but the
				// timer still resets.
				if (this.attacking == false && 
					this.billboard.renderer.material.mainTexture == this.normalTexture)
				{
					// Instantiate at body origin, then ignore collisions
                    UnityEngine.GameObject clone = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(this.projectile, new UnityEngine.Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z), this.transform.rotation)));
					// The projectile spawns at the head's centre and would otherwise collide with
					// it at once.
					UnityEngine.Physics.IgnoreCollision(clone.collider, this.collider);
				}
			}

    		// Calculate motion
			UnityEngine.Vector3 motion = seekSpeed*this.transform.forward;
			UnityEngine.Vector3 velocity = this.rigidbody.velocity;
		    // Horizontal speed is replaced outright, while the vertical part is added to so the
		    // lunge's upward speed and gravity carry through.
		    velocity.x = motion.x;
			this.rigidbody.velocity = velocity;
			velocity = this.rigidbody.velocity;
			velocity.y += motion.y;
			this.rigidbody.velocity = velocity;
			velocity = this.rigidbody.velocity;
            velocity.z = motion.z;
			this.rigidbody.velocity = velocity;
			
		}//end else
    }//end update

    public virtual void ApplyDamage(float damage)
	{
        // Damage only lands during a lunge, and one hit closes that window until the next lunge.
        if ((hitPoints <= 0) || (vulnerable == false)) return;
		hitPoints -= damage;

        // Each hit makes the boss faster and shortens its timers; e.g. with default values, after
        // three hits attackSpeed is 11 and the lunge interval is 5.
        speed += 0.2F;
        attackSpeed += 1;
        attackFlashTime -= 0.2F;
        if (lunge > 1) lunge -= 1;
        if (shoot > 2) shoot -= 2;

		// Getting hit now
        billboard.renderer.material.mainTexture = hitTexture;

		if (hitPoints <= 0)
		{
			// Boss dead
			UnityEngine.GameObject head = UnityEngine.GameObject.Find("Head");
			// Killing the boss reveals the object named Head and makes it collidable.
			head.renderer.enabled = true;
			head.collider.enabled = true;

			// Destroying the head triggers OnDestroy, which removes the segments and the door.
			UnityEngine.Object.Destroy(this.gameObject);
		}
		// Pause and don't hurt player
		wasHit = this.hitPause;
		this.vulnerable = false;
    }

    /// <summary>
    /// Segments take the head's current speed so they keep pace when it switches between seeking
    /// and lunging.
    /// </summary>
    public virtual void ChangeSegmentSpeeds(float newSpeed)
    {
        foreach (UnityEngine.GameObject g in segments)
        {
            g.SendMessage("ChangeSpeed", newSpeed);
        }
    }

    public virtual void OnDestroy()
    {
        foreach (UnityEngine.GameObject g in segments)
        {
            UnityEngine.Object.Destroy(g);
        }

        UnityEngine.GameObject finalDoor = UnityEngine.GameObject.Find("LighthouseDoor");
        UnityEngine.Object.Destroy(finalDoor);
    }
}
