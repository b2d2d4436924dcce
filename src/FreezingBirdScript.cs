/*
 * Flies a bird around a loop of waypoints and fires one projectile each time the player comes
 * within range. Update holds it still while FPSWalker reports time stopped. Otherwise MainCycle
 * faces the current waypoint, moves toward it and handles shooting, and OnTriggerEnter advances to
 * the next waypoint.
 */
using UnityEngine;

public class FreezingBirdScript : MonoBehaviour {
	public float speed = 1f;
	public float range = 25f;
	public GameObject[] waypoints = new GameObject[8];
	public float cooldownTime = 2f;
	public GameObject projectile;
	
	private int waypointIndex;
	private float cooldown;
	private GameObject playerObject;
	private bool canShoot = true;
	
	// Use this for initialization
	void Start () {
		playerObject = GameObject.Find("Player");
		cooldown = cooldownTime;
	}
	
	// Update is called once per frame
	void Update () {
		bool timestopped = ((FPSWalker) playerObject.GetComponent(typeof(FPSWalker))).IsTimeStopped();
		if (!timestopped) MainCycle();
		else rigidbody.velocity = Vector3.zero;	
	}
	
	public virtual void MainCycle() {
		float moveSpeed = speed;
		// cooldownTime is a debounce, so a waypoint trigger cannot advance the index again within
		// cooldown seconds.
		if (cooldownTime > 0) cooldownTime -= Time.deltaTime;
        Vector3 waypointTemp = waypoints[waypointIndex].transform.position;
        transform.LookAt(waypointTemp);	
        Vector3 dir = playerObject.transform.localPosition - transform.localPosition;
        // Shooting latches: after one shot, canShoot stays false until the player is beyond range
        // + 1, which is 26 units with range 25, so lingering near the edge does not fire
        // repeatedly.
        if (canShoot && dir.sqrMagnitude < (range * range)) {
			GameObject knife = (GameObject) Instantiate(projectile, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation);
			Physics.IgnoreCollision(knife.collider, collider);
			canShoot = false;
		}	
        else if (dir.sqrMagnitude > ((range + 1) * (range + 1))) canShoot = true;
		rigidbody.velocity = moveSpeed * transform.forward;	
	}
	
	void OnTriggerEnter(Collider collision) {
		// Ignored while stopped or during the cooldown; the index wraps to 0 after the last
		// waypoint.
		if (rigidbody.velocity != Vector3.zero && collision.gameObject.name == "Waypoint" && cooldownTime <= 0 ) {
			waypointIndex++;
			if (waypointIndex >= waypoints.Length) waypointIndex = 0;
			cooldownTime = cooldown;
		}
	}	
}
