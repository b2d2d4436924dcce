using UnityEngine;

/// Garage Horror Level
/// 
/// Handles the Baseball Bat Monster behavior.
[System.Serializable]
public class ChaseMonsterScript : MonoBehaviour {

	// Speed of the monster
	public float speed = 8.0f;
	// Speed of the monster when the player slows down
	public float maxSpeed = 11.0f;
	// The damage the monster will inflict
	public float damage = 100.0f;
	
	public float waitTime = 5.0f;

	private bool chasing = false;
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	//Turn the monster at the waypoints
	void OnCollisionEnter(Collision collision) {
		// Each waypoint turns the monster 90 degrees around y once and is destroyed, so it cannot
		// fire again.
		if(collision.gameObject.name == "WaypointL") {
			float newRotation = transform.localEulerAngles.y-90;
		
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,newRotation,transform.localEulerAngles.z);	
			Destroy(collision.gameObject);
		}
		else if(collision.gameObject.name == "WaypointR") {
			float newRotation = transform.localEulerAngles.y+90;
		
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,newRotation,transform.localEulerAngles.z);	
			Destroy(collision.gameObject);
		}
		else if(collision.gameObject.name == "Player")
			collision.gameObject.SendMessageUpwards("ApplyPlayerDamage",damage);
	}
	
	// Update is called once per frame
	void Update () {
        if(chasing) {
			
			// After Activate, waits waitTime seconds before moving. Velocity is only set from then
			// on, and it is reset every frame.
			if(waitTime > 0)
				waitTime -= Time.deltaTime;
			else			
            	rigidbody.velocity = speed * transform.forward;
		}
	}

    // Activate Level Method.
    void Activate()
    {
        chasing = true;
    }
    void SpeedUp()
    {
        // SpeedUp is permanent. Nothing here restores the old speed.
        speed = maxSpeed;
    }
}
