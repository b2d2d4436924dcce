/*
 * Turret that starts attacking when the player comes within range. While time is not stopped, it
 * fires one shot per frame whenever a raycast toward the player hits the player object itself.
 * After the number of shots in repeating, it waits shootTime before the next burst.
 */
using UnityEngine;

[System.Serializable]
public class ProjectileMakerScript : MonoBehaviour {
	public float shootTime = 10.0F;
	public int repeating = 8;
	public float range = 25.0F;
	public GameObject projectile;
	public bool shortRange = false;
	public bool startShooting = false;
	
	private bool attacking = false;
	private int repeatTimes;
	private GameObject playerObject;
	private float shoot;
	
	public void Start () {
		playerObject = GameObject.Find("Player");
		shoot = shootTime;
		// startShooting makes the first burst immediate, while shoot keeps the configured delay
		// for later bursts.
		if (startShooting == true)
			shootTime = 0;
		repeatTimes = repeating;
	}
	
	public void Update () {
		if (!((FPSWalker)playerObject.GetComponent(typeof(FPSWalker))).IsTimeStopped()) {
			MainCycle();
		}
	}
	
	public void MainCycle () {
		Vector3 difference = playerObject.transform.localPosition - transform.localPosition;
		if (attacking == true) {
			if (shootTime > 0)
				shootTime -= Time.deltaTime;
			//check if player in sight
			RaycastHit hit;
			if (shootTime <= 0) {
				if (Physics.Raycast(transform.position, difference, out hit, range)) {
					if (hit.collider.gameObject == playerObject) {
						GameObject clone = (GameObject)Instantiate(projectile, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation);
						Physics.IgnoreCollision(clone.collider, transform.collider);
						repeatTimes --;
						if (repeatTimes <= 0) {
							shootTime = shoot;
							repeatTimes = repeating;
						}
					}
				}
			}
			// Attack stops beyond twice the range (the squared test is 4·range²), or just past
			// range+1 for shortRange: with range 25 that is 50 or 26 units.
			if ((shortRange == false && difference.sqrMagnitude > 2*range*2*range)
			    || (shortRange == true && difference.sqrMagnitude > (range+1)*(range+1))) {
				attacking = false;
			}
		} else {
			float attackRange = range * range;
			if (difference.sqrMagnitude < attackRange) {
				attacking = true;
			}
		}
	}
}
