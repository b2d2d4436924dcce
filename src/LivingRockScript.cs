/*
 * Every frame, jumps to any "rockTag" object that is nearer the player than itself. It leaves a
 * rockReplacer at its old place and destroys the rock it takes over. When no tagged rock is
 * nearer, it faces the player and, within range, fires the projectile on a repeating countdown.
 */
using UnityEngine;

[System.Serializable]
public class LivingRockScript : MonoBehaviour {
	
	public float speed = 3;
	public GameObject rockReplacer;
	public float shootTime = 10.0f;
	public float range = 25.0f;
	public GameObject projectile;
	
	private float shoot;
	GameObject playerObject;
	private bool transporting = false;
	
	// Use this for initialization
	public virtual void Start ()
	{
		playerObject = GameObject.Find("Player");
		// shoot keeps the set interval while shootTime counts down. With 10, it fires after 10
		// seconds in range and the count restarts at 10.
		shoot = shootTime;
		// transporting is never cleared in this class, so Update does its work every frame.
		transporting = true;
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		if (transporting)
		{
			// distance starts at this object's own distance, so only a strictly nearer rock is
			// chosen. If it is 12 from the player and the rocks are 15 and 9 away, it moves to the
			// rock at 9.
			GameObject closest = null;
			float distance = Vector3.Distance(transform.position, playerObject.transform.position);
			
			foreach (GameObject rock in GameObject.FindGameObjectsWithTag("rockTag"))
			{
				float rockDistance = Vector3.Distance(rock.transform.position, playerObject.transform.position);
				if (rockDistance < distance)
				{
					distance = rockDistance;
					closest = rock;
				}
			}
		
			if (closest != null)
			{
				Instantiate( rockReplacer, transform.position, transform.rotation);
				transform.position = closest.transform.position;
				transform.rotation = closest.transform.rotation;
				Destroy(closest.gameObject);
			}
			else
			{
				Vector3 playerPoint = playerObject.transform.position;
				transform.LookAt(playerPoint);
				
				if (distance < range)
				{
					// The countdown advances only while the player is in range. Leaving range
					// pauses it and does not reset it.
					shootTime -= Time.deltaTime;
					if (shootTime <= 0) {
						shootTime = shoot;
						
						// Spawns one localScale.y above the centre, rotated the same way as the
						// rock.
						GameObject cubeAttack = (GameObject)Instantiate(
						     projectile, 
						     new Vector3(transform.position.x, 
						                 transform.position.y + transform.localScale.y, 
						                 transform.position.z), 
						     transform.rotation
						     );
						
						Physics.IgnoreCollision(cubeAttack.collider, collider);
					}
				}
			}
		}
	}
}
