using UnityEngine;

/// <summary>
/// This AI waits until the player comes within range, then charges up while facing the player
/// and rushes forward for a limited time.
/// </summary>
[System.Serializable]
public class ChargeAIScript : MonoBehaviour {
	public float speed = 1.0f;
	
	public float attackSpeed = 3.0f;
	
	//our range, 
	public float maxDistance = 20.0f;
	
	//our attack charge time
	public float chargeTime  = 8.0f;
	
	//and our attack time
	public float attackTime = 4.0f;
	
	//how much damage we do
	public float damage = 10;
	
	private CharacterController charCont;
	
	bool triggered = false;
	
	float charge;
	bool charging = false;
	
	float attack;
	bool attacking = false;
	
	GameObject playerObject;

	
	// Use this for initialization
	void Start () {
		playerObject = GameObject.Find("Player");	
		
		charCont = ((CharacterController) transform.GetComponent(typeof(CharacterController)));
		
		// charge and attack keep the configured durations, because chargeTime and attackTime are
		// used as countdowns.
		charge = chargeTime;
		attack = attackTime;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if( collision.gameObject.tag == "Player") {
			collision.gameObject.SendMessageUpwards("ApplyPlayerDamage",  damage);
			
			// Touching the player ends a rush early, and the charger goes back to the idle range
			// check.
			if(attacking)
				attacking = false;
		} else if (collision.gameObject.name == "BottomlessPit")
		{
			Destroy(gameObject);
		}
	}
	
	void OnControllerColliderHit(ControllerColliderHit hit ) {
		if(hit.gameObject.tag == "Player") {
			hit.gameObject.SendMessageUpwards("ApplyPlayerDamage", damage);
			
			if(attacking)
				attacking = false;
		} else if (hit.gameObject.name == "BottomlessPit") {
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// While time is stopped nothing moves, and SimpleMove is not called either.
		if(!((FPSWalker)playerObject.GetComponent(typeof(FPSWalker))).IsTimeStopped())
			MainCycle();
	}
	
	/*
		Our attack code starts here. First we see if we have the player within iview, if so we are in a charge mode.
	*/	
	void MainCycle () {
		// Order of states: attacking, then charging, then idle. Each frame runs only one of them.
		float calculatedSpeed = speed;
		
		Vector3 horizontalPlayer = playerObject.transform.position;
		if(attacking)
		{
			calculatedSpeed = attackSpeed;
			
			attackTime -= Time.deltaTime;
			
			if(attackTime <= 0)
				attacking = false;
		}
		else if(charging)
		{
			// Stands still while charging, but keeps turning toward the player on the horizontal
			// plane.
			calculatedSpeed = 0;
			
			//charge mode, look in player direction but lock it to the horizontal
			horizontalPlayer.y = transform.position.y;
			
			transform.LookAt (horizontalPlayer);
			
			chargeTime -= Time.deltaTime;
			
			if(chargeTime <= 0)
			{
				charging = false;
				
				attacking = true;
			}
		}
		else {
			//inactive mode = we aren't charging and we are not active, just stand there
			if(!triggered)
				calculatedSpeed = 0;
			else {
				horizontalPlayer.y = transform.position.y;
				
				transform.LookAt (horizontalPlayer);
			}
			
			//check to see if the player is within the range
			float maxDistanceSquared = maxDistance*maxDistance;
			
			Vector3 vectorToPlayer = playerObject.transform.localPosition - transform.localPosition;
			
			// Closer than max distance?
			bool close =  vectorToPlayer.sqrMagnitude < maxDistanceSquared;
			
			//also include the y heights of the player in relation to the charger
			bool playerHitsCharger = playerObject.transform.position.y + playerObject.transform.localScale.y > transform.position.y - transform.localScale.y;
			
			if(close)
			{
				if(playerHitsCharger)
				{
					// Resets both countdowns each time a new charge begins.
					chargeTime = charge;
					attackTime = attack;
					
					// start the attack
					charging = true;
					
					//we're always going to be visible from here on out
					if(!triggered)
						triggered = true;
				}	
			}
		}
		
		// SimpleMove ignores the y part and applies gravity itself.
		charCont.SimpleMove(transform.forward * calculatedSpeed);
	}
}
