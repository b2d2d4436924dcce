/*
 * Drives an enemy that wanders in random directions and, once the player is within maxDistance and
 * below it, rises above the player, shrinks out of sight, charges at attackSpeed for attackTime,
 * grows back, fires one projectile and then waits waitTime before it can engage again. MainCycle
 * runs this with flags and leaves the shrink and grow steps to Fold; Update skips it while the
 * player's time stop is active.
 */
using UnityEngine;

[System.Serializable]
public class DFourCScript : MonoBehaviour 
{
	public float speed = 1.0f;
	public float attackSpeed = 3.0f;
	public float maxDistance = 10.0f;
	public float minDistance = 5.0f;
	
	public float wanderTime = 2.0f;
	public float attackTime = 2.0f;
	public float waitTime = 2.0f;
	
	public float damage = 10.0f;
	/// <summary>
	/// Hold the wander, attack and wait durations copied in Start; the public fields then serve as
	/// countdowns and are reset from these copies.
	/// </summary>
	private float wander;
	private float attack;
	private float wait;
	private bool engaging;
	private bool attacking;
	
	private bool folding;
	private bool unfolding;
	private bool shooting;
	
	private GameObject playerObject;
	
	public GameObject projectile;
	
	public virtual void Start() 
	{
		playerObject = GameObject.Find("Player");
				
		wander = wanderTime;
		attack = attackTime;
		wait = waitTime;
		
		// Zeroing the wait countdown lets the first engagement happen at once; later waits are
		// restored from the copy in wait.
		waitTime = 0;
	}
	
	public virtual void OnCollisionEnter(Collision collision) 
	{
		// Contact only hurts the player while engaged but not yet charging. A sword clone destroys
		// the enemy only while it is visible, so it survives while folded and hidden. Any other
		// hit while wandering makes it turn back.
		if (collision.gameObject.tag == "Player" && engaging && !attacking)
		    collision.gameObject.SendMessageUpwards("ApplyPlayerDamage", damage);
		else if (collision.gameObject.name == "SwordPrefab(Clone)" && renderer.enabled)
		    GameObject.Destroy(gameObject);
		   	else if (!engaging && !attacking)
		    transform.forward = -1*transform.forward;
	}
	
	public virtual void Update()
	{
		// While time is stopped the enemy halts and none of its countdowns advance.
		if (!((FPSWalker)playerObject.GetComponent(typeof(FPSWalker))).IsTimeStopped()) MainCycle(); else rigidbody.velocity = new Vector3(0f, 0f, 0f);
	}
	
	public virtual void MainCycle()
	{
	float v = speed;
		
		
		if (attacking)
		{
			v = attackSpeed;
			
			
			if (folding || unfolding) { 
				v = 0f;
				Fold();
			} else
			{
			attackTime -= Time.deltaTime;
			// When the charge ends, unfolding starts and a shot is queued; the wander branch fires
			// it only after unfolding finishes.
			if (attackTime <= 0){
				attackTime = attack;
				attacking = false;
				engaging = false;
				unfolding = true;
				shooting = true;
				waitTime = wait;
			}
			}
		} else
		if (engaging)
		{
			
			// Movement waits for folding to finish. After that, the squared distance is tested
			// against (2*maxDistance) squared, so the enemy breaks off beyond twice maxDistance;
			// with maxDistance 10, that is a squared distance over 400.
			if (folding || unfolding) { 
				v = 0f;
				Fold();
			} else
			if ((playerObject.transform.localPosition - transform.localPosition).sqrMagnitude > 2*maxDistance*2*maxDistance)
			{
				engaging = false;
				attacking = false;
				unfolding = true;
			} 
			else
			
			if (!attacking)
			    attacking = true;
			
			
		}
		else
		if (unfolding) {
			v = 0f;
			Fold();
		}
		else
		{
		
			if (shooting)
			{
				GameObject projectileObject = (GameObject)Instantiate(projectile, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation);
				Physics.IgnoreCollision(projectileObject.collider, collider);
				shooting = false;
			}
		
			float maxDistanceSqr = maxDistance*maxDistance;
			Vector3 diff = playerObject.transform.localPosition - transform.localPosition;
			
			// Engages only if the player is within maxDistance, lower than this enemy, and the
			// post-attack wait has run out.
			if (diff.sqrMagnitude < maxDistanceSqr) 
			if ((playerObject.transform.position.y < transform.position.y) && waitTime <= 0)
			{
				FacePlayerDirection();
			
				engaging = true;
				folding = true;
			}
			
			if (waitTime > 0) waitTime -= Time.deltaTime;
		}

		
		
		wanderTime -= Time.deltaTime;
		if (wanderTime <= 0)
		{
			wanderTime = wander;
			if (!engaging && !attacking)
			FaceRandomDirection();
		}

		rigidbody.velocity = v*transform.forward;

	}
	
	public virtual void FacePlayerDirection()
	{
		Vector3 plrPos = playerObject.transform.position;
		Vector3 newPos = transform.position;
		// Lifts the enemy to the player's height plus the player's y scale plus 1, then looks at
		// the player at that same height so the charge stays level.
		newPos.y = playerObject.transform.position.y + playerObject.transform.localScale.y + 1f;
		transform.position = newPos;
		plrPos.y = transform.position.y;
		transform.LookAt(plrPos);
	}
	
	public virtual void FaceRandomDirection()
	{
	// After the random rotation, the old raw x and z quaternion components are copied back, so
	// only y and w come from the random one.
	float oldRotX = transform.rotation.x;
		float oldRotZ = transform.rotation.z;
		transform.rotation = Random.rotation;
		
		Quaternion transRot = transform.rotation;
		transRot.x = oldRotX;
		transform.rotation = transRot;
		transRot = transform.rotation;
		transRot.z = oldRotZ;
		transform.rotation = transRot;
	}
	
	public virtual void Fold()
	{
		if (folding || unfolding)
		{
			// Each call changes every axis by 0.1. From scale 1, about ten calls reach the 0.1
			// floor, where the renderer is hidden. Growing shows the renderer again and stops at
			// exactly 1.
			float d = -0.1f;
			if (unfolding) {
				if (!renderer.enabled) renderer.enabled = true;
				d *= -1;
			}
			Vector3 scale = gameObject.transform.localScale;
			scale.x += d;
			gameObject.transform.localScale = scale;
			scale = gameObject.transform.localScale;
			scale.y += d;
			gameObject.transform.localScale = scale;
			scale = gameObject.transform.localScale;
			scale.z += d;
			gameObject.transform.localScale = scale;
			
			if (gameObject.transform.localScale.x < 0.1f) {
				gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
				renderer.enabled = false;
				folding = false;
			} else 
			if (gameObject.transform.localScale.x >= 1f) {
				gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				unfolding = false;
			}
		}
	}
}
