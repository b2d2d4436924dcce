using UnityEngine;

[System.Serializable]
public class BumperScript : MonoBehaviour {
	public float speed = 1;
	public float attackSpeed = 3;
	
	public float maxDistance = 100;
	
	public float wanderTime = 2;
	
	public float bumpDistance = 5;

	private float wander;
	private bool attacking;
	GameObject playerObject;

	void Start () {
		playerObject = GameObject.Find("Player");
		
		wander = wanderTime;
	}
	
	//Bump a certain amount away from the player
	void OnCollisionEnter(Collision collision)
	{
		if( collision.gameObject.tag == "Player") {
			collision.gameObject.SendMessageUpwards("ApplyPlayerDamage",  10f);
			
			// Moves the player's transform directly along this bumper's forward, not away from the
			// contact point.
			collision.transform.position += transform.forward * bumpDistance;
		}
	}
	
	void Update () {
		
		if(!((FPSWalker)playerObject.GetComponent(typeof(FPSWalker))).IsTimeStopped())
			MainCycle();
		else {
			// While time is stopped, velocity is zeroed every frame so physics cannot drift the
			// bumper.
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
	}
	
	/*
		Our attack code, simply charge if the player is within a certain range
	*/
	void MainCycle () {
		float calculatedSpeed = speed;
		Vector3 vectorToPlayer = playerObject.transform.localPosition - transform.localPosition;
		
		// foundPlayer uses maxDistance but keepChasing uses maxDistance+1, so a charge that has
		// started keeps going one unit past the range that starts it. With 100, it starts below
		// 100 and stops at 101.
		bool foundPlayer = vectorToPlayer.sqrMagnitude < (maxDistance*maxDistance);
		bool keepChasing = vectorToPlayer.sqrMagnitude < (maxDistance+1)*(maxDistance+1);
		
		// True only when the player is above this object's y and less than 6 units above it. A
		// player at or below its y never counts.
		bool playerOnSameHeight = (playerObject.transform.position.y) > transform.position.y ? playerObject.transform.position.y < transform.position.y+6 : false;

		//keep charging until you lose the player
		if(attacking) {
			Vector3 horizontalPlayer = playerObject.transform.position;
			horizontalPlayer.y = transform.position.y;
			
			transform.LookAt(horizontalPlayer);
			
			calculatedSpeed = attackSpeed;
			
			if(!keepChasing || !playerOnSameHeight)
				attacking = false;
		} else if (foundPlayer) {
			if(playerOnSameHeight)
				attacking = true;
		}	
		
		//stay facing forward randomly
		// The public wanderTime is used as the countdown itself, and the private wander keeps the
		// period taken from it in Start.
		wanderTime -= Time.deltaTime;
		
		if(wanderTime <= 0)
		{
			wanderTime = wander;
			
			if(!attacking)
			{
				// Keeps the x and z parts of the old quaternion and writes them into the random
				// one, so only y and w come from Random.rotation. The result is not renormalised.
				var x = transform.rotation.x;
				var z = transform.rotation.z;
				
				transform.rotation = Random.rotation;
				
				var hack = transform.rotation;
				
				hack.x = x;
				
				transform.rotation = hack;
				
				var hack2 = transform.rotation;
				
				hack2.z = z;
				
				transform.rotation = hack2;	
			}
		}
		
		
		//move
		rigidbody.velocity = calculatedSpeed * transform.forward;
	}
}
