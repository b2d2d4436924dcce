/*
 * Moves this body up and down between whatever it touches below and a top height, and shoots at
 * the player each time it reaches the top and can see the player. Start fixes the top height and
 * sets the first direction to down. OnCollisionEnter turns it upward, and MainCycle clamps it at
 * the top, turns it back down and fires. Update runs MainCycle only while the player's time is
 * running, and otherwise holds the body still.
 */
using UnityEngine;

[System.Serializable]
public class LavaSnakeScript : MonoBehaviour {
	
	public float moveSpeed = 2.0f;
	public GameObject projectile;
	public float setTopY;
	
	GameObject playerObject;
	float topY = 0;
	Vector3 moveDirection;
	
	// Use this for initialization
	public virtual void Start () 
	{
		playerObject = GameObject.Find("Player");
		topY = transform.position.y;
		
		// A setTopY of zero means the starting height is used, so a top of exactly 0 cannot be
		// chosen this way.
		if (setTopY != 0)
		     topY = setTopY;
		     
		moveDirection = new Vector3(0, -1, 0);
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		FPSWalker fpsWalker = (FPSWalker)playerObject.GetComponent(typeof(FPSWalker));
		if (!fpsWalker.IsTimeStopped())
			MainCycle();
		else
			rigidbody.velocity = Vector3.zero;
	}
	
	public virtual void OnCollisionEnter(Collision collision)
	{
		// Any other contact, such as the lava floor, turns the snake back upward; the player and
		// the projectile prefab's clones do not.
		if (collision.gameObject.name != "Player" && collision.gameObject.name != projectile.name + "(Clone)")
			moveDirection = new Vector3(0, 1, 0);
	}
	
	public virtual void MainCycle()
	{
		Vector3 playerVector = playerObject.transform.position - transform.position;
		
		if (transform.position.y > topY)
		{
			transform.position = new Vector3(transform.position.x, topY, transform.position.z);
			moveDirection = new Vector3(0, -1, 0);
			
			RaycastHit hit = new RaycastHit();
			// The ray has no length limit, but the shot fires only if the first collider it meets
			// is the player, so anything in between stops the shot.
			if (Physics.Raycast(transform.position, playerVector, out hit) && hit.collider.gameObject == playerObject)
			{
				GameObject attack = (GameObject)Instantiate(projectile, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation);
				// The projectile spawns at the snake's own position, so without this it would
				// collide with the snake straight away.
				Physics.IgnoreCollision(attack.collider, collider);
			}
		}
		
		rigidbody.velocity = moveSpeed * moveDirection;
	}
}
