using UnityEngine;

/// Circle Monster Script.
/// 
/// Handles the Vacuum Cleaner Monster behavior.
[System.Serializable]
public class CircleMonsterScript : MonoBehaviour {

	// Speed of the monster
	public float speed = 8.0f;
    // The damage the monster will cause
    public float damage = 10.0f;
	
	// Use this for initialization
	void Start () {

	}

    // Check for building and player collisions
    void OnCollisionEnter(Collision collision)
    {
        // The monster will damage the player on contact
        if (collision.gameObject.name == "Player")
            collision.gameObject.SendMessageUpwards("ApplyPlayerDamage", damage);
        // Buildings need to be ignored 
        // (Rotating the monster on building collison would have looked terrible)
        else
            Physics.IgnoreCollision(this.collider, collision.collider);
    }
    //Rotate the monster by a trigger
    void OnTriggerEnter(Collider collision)
    {
		// Every trigger named Waypoint adds a 90 degree right turn. Unlike collisions, these
		// triggers are not destroyed.
		if(collision.gameObject.name == "Waypoint") {
			 transform.Rotate(0, 90, 0);
		}
    }
	// Update is called once per frame
	void Update () {
		// Velocity is overwritten each frame, so outside forces never last.
		rigidbody.velocity = speed * transform.forward;
	}
}
