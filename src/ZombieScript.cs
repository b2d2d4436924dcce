using System;

/// <summary>
/// Zombie that starts buried, rises when the player is near and above it, then walks toward the
/// player and backs away for a few frames after a hit.
/// </summary>
public class ZombieScript : UnityEngine.MonoBehaviour
{
    public float speed = 5.0F;		// Speed when patrolling
    public float attackSpeed = 8.0F;	// Speed when chasing
    public float riseSpeed = 0.05F;	// Speed when coming out of ground
    public float maxDistance = 30.0F;	// Must be within this distance for normal movement
    public float minDistance = 5.0F;	// Must be within this distance for attack movement
    public float damage = 10;		// Damage done to player
    // Textures for each mood
    public UnityEngine.Texture zombieTexture;
    public UnityEngine.Texture damageTexture;
    public int hitPause = 3;
    public bool diePerHit;
    private float topY;
    private bool inactive = true;	// Not moving
    private bool rising;		// Leaving ground
    private int wasHit = -1;
    // Reference to player so we can ascetain distance
    private UnityEngine.GameObject playerObject;
    // We need this if we want to move away :>
    private UnityEngine.CharacterController charCont;
    // Sprite object reference (to change textures)
    private UnityEngine.GameObject billboard;
                
	// Use this for initialization
    public virtual void Start ()
    {
		// Start below the ground to let us lift up from it
		topY = this.transform.position.y;
		// Sinks the zombie by twice its vertical scale plus 0.1; with scale 1 it starts 2.1 units
		// below its placed height.
		UnityEngine.Vector3 newPosition = this.transform.position;
		newPosition.y -= 2 * this.transform.localScale.y + 0.1F;
		this.transform.position = newPosition;
		
		// Find player object (seek)
        playerObject = UnityEngine.GameObject.Find("Player");
        billboard = this.transform.Find("Plane").gameObject;
    }
	
    // Damage player on touch, ignore other zombies
    public virtual void OnControllerColliderHit (UnityEngine.ControllerColliderHit collision)
	{
        // Compared with diePerHit, so the sword destroys the zombie only when diePerHit is true.
        bool die = true;
        if (collision.gameObject.tag == "Player")
			// Apply player damage if hit the player
			collision.gameObject.SendMessageUpwards("ApplyPlayerDamage", damage);
		else if (collision.gameObject.name == "Zombie")
			// Ignore collision if the two objects hit each other
			UnityEngine.Physics.IgnoreCollision(collision.collider, this.collider);
        else if (collision.gameObject.name == "SwordPrefab(Clone)" && this.diePerHit == die)
            UnityEngine.Object.Destroy(this.gameObject);
	}
	
	// Update is called every frame
    public virtual void  Update ()
    {
        // Nothing moves while the player's time is stopped, including rising, so rising and
        // walking stay in step.
        if (((FPSWalker)playerObject.GetComponent(typeof(FPSWalker))).IsTimeStopped() == false)
            this.MainCycle();
    }//end update
    public virtual void  MainCycle ()
    {
        if (inactive == false && rising == false)
        {
			// Moving over the ground
			// Notice that I allow time locking here; this is to prevent desync between rising
			// and either attacking or walking
	        float seekSpeed = this.speed;		// Constant speed!
	
	        UnityEngine.Vector3 destination = this.playerObject.transform.position;
	        destination.y = this.transform.position.y;	// Fix height when seeking
	        this.transform.LookAt (destination);
	        UnityEngine.Vector3 directionOfTravel = this.transform.forward;
			
			// Values of 0 and -1 both restore the normal texture here; only a positive count makes
			// the zombie flee.
			if (this.wasHit <= 0)
			{
				// Wasn't hit (begin normally)
				this.billboard.renderer.material.mainTexture = this.zombieTexture;
				this.wasHit = -1;
			}
			// Decrement if was hit (cannot decrement to less than zero)
			else if (this.wasHit > 0)
			{
					this.wasHit--;
					
					// Run away intead!
					directionOfTravel *= -1;
			}
	
	        UnityEngine.Vector3 distance = this.transform.position - this.playerObject.transform.position;
	        float sqrDistanceFromPlayer = distance.sqrMagnitude;
	        // Move between minDistance and maxdistance -> Close to player
	        if (sqrDistanceFromPlayer < this.minDistance*this.minDistance)
				// Run towards if just walking around
	            seekSpeed = this.attackSpeed;

    		// If gravity is here, SimpleMove seems to ignore it
    		// Calculate motion
            this.charCont.SimpleMove(directionOfTravel * seekSpeed);
        }
        // Moving uncontrollably
		else if (this.rising == true)
		{
			// Going upwards (still inactive)
			UnityEngine.Vector3 newPosition = this.transform.position;
			newPosition.y += this.riseSpeed;
			this.transform.position = newPosition;
			// Overshoot above the start height is clamped back to topY before walking begins.
			if (this.transform.position.y > this.topY)
			{
				// At surface
				UnityEngine.Vector3 finalPosition = this.transform.position;
				finalPosition.y = this.topY;
				this.transform.position = finalPosition;
				this.rising = false;
				
                /* Character controller unusable without gravity; so, change at some checkpoint to apply gravity
                 */
                this.gameObject.AddComponent("CharacterController");
                this.charCont = ((UnityEngine.CharacterController)this.transform.GetComponent(typeof(UnityEngine.CharacterController)));
			}
		}
		else
		{
			// Inactive
			// Until player pasts max distance	
	        UnityEngine.Vector3 distance = this.transform.position - this.playerObject.transform.position;
	        float sqrDistanceFromPlayer = distance.sqrMagnitude;

            // Move between minDistance and maxdistance
            if (sqrDistanceFromPlayer < this.maxDistance*this.maxDistance)
			{
				// Is within valid distance; now check if ahead of zombie
				if (this.playerObject.transform.position.y > this.transform.position.y)
				{
					// Zombie must move ahead of player
					this.inactive = false;
					this.rising = true;
				}
			}
		}
    }
    public virtual void  ApplyDamage ()
    {
		// Getting hit now
        billboard.renderer.material.mainTexture = damageTexture;
		wasHit = this.hitPause;
	}
}
