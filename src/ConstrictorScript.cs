using UnityEngine;

/// <summary>
/// This "constrictor" level slowly ascends vertically, towards the player then forever.
///</summary>
[System.Serializable]
public class ConstrictorScript : MonoBehaviour {
	public float speed = 1;
	
	private float leftmost;
	private float rightmost;
	
	//our direction it will go on. cannot be 0, and focuses along with calculateAxis
	public Vector3 direction = new Vector3(0,1,0);
	
	//how far down you want the wall to go, otherwise it transforms off to infinity!
	public float minTop;
	
	float maxTop;
	
	GameObject playerObject;
	
	// Use this for initialization
	void Start () {
		playerObject = GameObject.Find("Player");	
		
		//these don't change so might as well calculate these once
		leftmost = transform.position.x - (transform.localScale.x/2);
		rightmost = transform.position.x + (transform.localScale.x/2);

		// For the x direction the wall moves along z, the same as for the z direction, but toward
		// lower values.
		if(direction.x != 0)
			maxTop = transform.position.z;
		else if(direction.y != 0)
			maxTop = transform.position.y;
		else if(direction.z != 0)
			maxTop = transform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
		
		//are we moving the z or the y?
		if(direction.x != 0)
		{
			//reached our min, don't go any further
			if(transform.position.z <= minTop)
				return;
			
			//outside of the X range, no need to do calculations
			if(playerObject.transform.position.x >= rightmost)
				return;
			
		    // Distance follows how far the player is left of rightmost. Example: speed 1 and
		    // player 3 units left gives maxTop minus 3.
		    float newZ = maxTop - ((rightmost - playerObject.transform.position.x) * speed);
			
			//below our start position, don't go backwards
			if(newZ >= maxTop)
				return;
			
			Vector3 newPosition = transform.position;
			newPosition.z = newZ;
			transform.position = newPosition;
				
			//if we hit the player, let the player deal with it (8 pixels on 512 pixels = 0.015625) so leaving it at 0.05 is fine
			if(playerObject.transform.position.z + (playerObject.transform.localScale.z/2) > transform.position.z - (transform.localScale.z/2) )
			{
				Vector3 playerPosition = playerObject.transform.position;
				playerPosition.z = playerPosition.z - 0.05f;
				playerObject.transform.position = playerPosition;
			}
		}
		else if (direction.y != 0)
		{
			if(transform.position.y <= minTop)
				return;
			
			if(playerObject.transform.position.x >= rightmost)
				return;
			
		    float newY = maxTop - ((rightmost - playerObject.transform.position.x) * speed);
						
			if(newY >= maxTop)
				return;
				
			Vector3 newPosition = transform.position;
			newPosition.y = newY;
			transform.position = newPosition;
			if(playerObject.transform.position.y + (playerObject.transform.localScale.y/2) > transform.position.y - (transform.localScale.y/2) )
			{
				Vector3 playerPosition = playerObject.transform.position;
				playerPosition.y = playerPosition.y - 0.05f;
				playerObject.transform.position = playerPosition;
			}
		}

		
		else if (direction.z != 0)
		{
			// This branch moves toward higher z, so minTop acts as an upper limit here.
			if(transform.position.z >= minTop)
				return;
			
			if(playerObject.transform.position.x >= rightmost)
				return;
			
		    float newZ = maxTop + ((rightmost - playerObject.transform.position.x) * speed);
					
			if(newZ <= maxTop)
				return;
				
			Vector3 newPosition = transform.position;
			newPosition.z = newZ;
			transform.position = newPosition;
			if(playerObject.transform.position.z - (playerObject.transform.localScale.z/2) < transform.position.z + (transform.localScale.z/2) )
			{
				Vector3 playerPosition = playerObject.transform.position;
				playerPosition.z = playerPosition.z + 0.05f;
				playerObject.transform.position = playerPosition;
			}
		}
		
	}
	
	void Stuck() {
		// A zero direction matches no branch, so Stuck freezes the wall for good.
		direction = new Vector3 (0,0,0);
	}
}
