using UnityEngine;

/// <summary>
/// This "Index Finger" level slowly comes down at some speed towards the head of the player.
///</summary>
[System.Serializable]
public class CrushCeilingScript : MonoBehaviour {
	public float speed = 1;
	
	GameObject playerObject;
	
	public float minTop;
	
	bool crushing = false;
	
	// Use this for initialization
	void Start () {
		playerObject = GameObject.Find("Player");	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(crushing)
		{
			// Moves only after Kill, at speed units per second, and never stops on its own.
			Vector3 newPosition = transform.position;
			newPosition.y -= speed * Time.deltaTime;
			transform.position = newPosition;		
		        
			// Half the ceiling's y scale is the gap below its centre.
			if(playerObject.transform.position.y + (playerObject.transform.localScale.y/2) > transform.position.y - (transform.localScale.y/2) )
				CheckCrush();
		}
	}
	
	void CheckCrush() {
		// Once the ceiling reaches minTop, any overlap deals 1000 damage. Above it, the player is
		// only nudged down.
		if(transform.position.y <= minTop)
		{
			playerObject.SendMessage("ApplyPlayerDamage", 1000f);
		}
		
		else {
			Vector3 playerPosition = playerObject.transform.position;
			playerPosition.y = playerPosition.y - 0.05f;
			playerObject.transform.position = playerPosition;
		}
		
	}
	
	void Stuck() {
		crushing = false;
	}
	
	void Kill() {
		crushing = true;
	}

}
