/*
 * The cat stays hidden until Activate shows its billboard and adds a collider and a fully frozen
 * rigidbody. While it is visible, it turns to face the player on the horizontal plane. Once a
 * sword clone hits it, it walks through the waypoints in order, and at the last one it drops its
 * rigidbody and sets done so it never helps again. Barrels it hits get a rigidbody and a single
 * explosion push.
 */
using UnityEngine;

[System.Serializable]
public class CatHelperScript : MonoBehaviour {
	
	//speed of the cat
	public float moveSpeed = 1;
	
	public Vector3[] waypoints;
	
	GameObject playerObject;
	bool helping = false;
	bool done = false;	
	
	Vector3 runningDirection;
	int currentWaypoint;
	
	GameObject billboard;

	void Start () {
		playerObject = GameObject.Find("Player");	
		
		// This needs a child named "Plane"; without one, the access to gameObject throws.
		billboard = transform.Find("Plane").gameObject;
		billboard.renderer.enabled = false;
		currentWaypoint = 0;
	}
	
	void Update () {
		// Billboard visibility doubles as the flag that Activate has run.
		if(billboard.renderer.enabled)
		{
			if(!helping)
			{
				Vector3 horizTarget = playerObject.transform.position;
				horizTarget.y = transform.position.y;
				
				transform.LookAt(horizTarget);
			}
			else {
		        runningDirection = waypoints[currentWaypoint] - transform.position;
				
				//face the next waypoint
				transform.LookAt(waypoints[currentWaypoint]);
				
		        // Coming within one unit of a waypoint counts as reaching it.
		        if (runningDirection.magnitude < 1)
		        {
		            if (currentWaypoint >= waypoints.Length - 1)
		            {
						//stop simulationg gravity after the last one
						Destroy(rigidbody);
						done = true;
						helping = false;
		            }
		            else    
		            {
		                currentWaypoint++;
		            }
		        }
		        // Translate moves the transform directly, so the FreezeAll constraint does not
		        // stop the walk.
		        transform.Translate(moveSpeed * Vector3.forward * Time.deltaTime);

			}
		}		
	}
	
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.name == "SwordPrefab(Clone)" && !done)
			helping = true;
		
		if(collision.gameObject.name == "Barrel" )
		{
			//only move it on the first hit
			if(collision.gameObject.GetComponent("Rigidbody") == null )
			{
				collision.gameObject.AddComponent("Rigidbody");
				collision.gameObject.rigidbody.AddExplosionForce(1000, transform.position, 5, 3.0F);
			}
				
		}
	}
	
	void Activate () {
		billboard.renderer.enabled = true;
		
		gameObject.AddComponent("BoxCollider");
		gameObject.AddComponent("Rigidbody");
		
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	}
}
