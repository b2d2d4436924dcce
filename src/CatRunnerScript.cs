using UnityEngine;

[System.Serializable]
public class CatRunnerScript : MonoBehaviour {

	public float speed = 1;
	
	//our PoV so sneaking past him is a possibility, how far ahead he should see
	public float maxDistance = 100;
	
	//this value will determine how wide our vision is
	public float povAngle = 45;
	
	public Vector3[] waypoints;

	bool running = false;
	GameObject playerObject;
	Vector3 runningDirection;
	int currentWaypoint;
	
	public float timeWait = 0.1f;
	
	// Use this for initialization
	void Start () {
		playerObject = GameObject.Find("Player");	
		
		currentWaypoint = 0;
	}
	
	void Update () {
		//speed is based on whether we are idle or running
		float calculatedSpeed = speed;
		
		if(running)
		{
			// After spotting the player, waits timeWait seconds before running. This public value
			// is used up and never reset.
			if(timeWait > 0)
			{
				timeWait -= Time.deltaTime;
				return;
			}
			
	        // An empty waypoints array throws here once running.
	        runningDirection = waypoints[currentWaypoint] - transform.position;
			
			//face the next waypoint
			transform.LookAt(waypoints[currentWaypoint]);
			
	        if (runningDirection.magnitude < 1)
	        {
	            // The last waypoint hands over to the object named CatHelper and removes this cat.
	            // Find returns null if it is missing.
	            if (currentWaypoint >= waypoints.Length - 1)
	            {
					//spawn the helper
					GameObject helper = GameObject.Find("CatHelper");
					helper.SendMessage("Activate");
										
					Destroy(gameObject);
					
	            }
	            else    
	            {
	                currentWaypoint++;
	            }
	        }
	        transform.Translate(calculatedSpeed * Vector3.forward * Time.deltaTime);
		}
		else {
			//See if the guard can see the player
			float maxDistanceSquared = maxDistance*maxDistance;
			
			Vector3 vectorToPlayer = playerObject.transform.localPosition - transform.localPosition;
			
			// Vector3.Angle is never negative, so Abs changes nothing. The full cone width is
			// twice povAngle.
			float playerToGuardAngle = Vector3.Angle(transform.forward, vectorToPlayer);
			
			// Inside the cone of vision? (value is angle from middle of cone)
			bool found = Mathf.Abs(playerToGuardAngle) < povAngle;
			
			// Closer than max distance?
			bool close =  vectorToPlayer.sqrMagnitude < maxDistanceSquared;
			
			//Check to see where the player is located, don't look up in the air, heh
			if (found && close )
			{
				// Does he see the player? 
				Vector3 seen = vectorToPlayer;
				
				//speed keeps going forward, he went after the player
			    RaycastHit hit;
			    // Seeing the player needs the first thing hit along the ray to be the player
			    // object itself, so any cover in between hides the player.
			    if (Physics.Raycast(transform.position, seen, out hit, maxDistance) && hit.collider.gameObject == playerObject ) {
					running = true;
				}
			}
		}
	
		
		
	}
}
