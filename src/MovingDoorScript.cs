/*
 * Slides a door between its placed position and a position offset one scale length back. It moves
 * along direction toward the placed position while the player is within minDistance, and moves
 * back otherwise. It does not move while the player's time is stopped.
 */
using UnityEngine;

[System.Serializable]
public class MovingDoorScript : MonoBehaviour {
	
	public float speed = 1;
	public Vector3 direction = new Vector3(0, 0, 1);
	public float minDistance = 20.0f;
	
	private Vector3 startPosition;
	private Vector3 endPosition;
	private GameObject playerObject;
	
	// Use this for initialization
	public virtual void Start () 
	{
		playerObject = GameObject.Find("Player");
		startPosition = transform.position;
		
		// Only the first nonzero axis of direction picks the offset, which is subtracted by the
		// scale on that axis. With direction (0,0,1), z scale 4 and a starting z of 10, the end
		// position is at z 6.
		if (direction.x != 0) 
		{
			Vector3 temp = transform.position;
			temp.x = transform.position.x - transform.localScale.x;
			transform.position = temp;
		}
		else if (direction.y != 0)
		{
			Vector3 temp = transform.position;
			temp.y = transform.position.y - transform.localScale.y;
			transform.position = temp;
		}
		else if (direction.z != 0)
		{
			Vector3 temp = transform.position;
			temp.z = transform.position.z - transform.localScale.z;
			transform.position = temp;
		}
		
		// The door begins each run at this shifted position.
		endPosition = transform.position;
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		bool timeStopped = (playerObject.GetComponent("FPSWalker") as FPSWalker).IsTimeStopped();
		
		Vector3 playerVector = transform.position - playerObject.transform.position;
		Vector3 moveVector = new Vector3(0, 0, 0);
		
		if (playerVector.sqrMagnitude < minDistance * minDistance)
		{
			if (!timeStopped && transform.position != startPosition)
			{
				transform.position += speed * direction * Time.deltaTime; 
				
				// Correction to position
				moveVector = transform.position - startPosition;
				// Snaps to the target once within 0.1 units (0.01 squared), because a step per
				// frame rarely lands on it exactly.
				if (moveVector.sqrMagnitude < 0.01f)
					transform.position = startPosition;
			}
		}
		else if (!timeStopped && transform.position != endPosition)
		{
			transform.position += (-1) * speed * direction * Time.deltaTime; 
			
			// Correction to position
			moveVector = transform.position - endPosition;
			if (moveVector.sqrMagnitude < 0.01f)
				transform.position = endPosition;
		}
	}
}
