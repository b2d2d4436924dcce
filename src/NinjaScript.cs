/*
 * Stays hidden until the player comes within maxDistance, then chases the player across the ground
 * at speed. Its billboard shows for pauseTime seconds after it wakes and whenever the player's
 * time is stopped, when it also halts. Damage counts only while the billboard is showing, and
 * reaching zero hitPoints destroys it. Touching the player deals 999 damage.
 */
using UnityEngine;

[System.Serializable]
public class NinjaScript : MonoBehaviour {

	public float speed = 5;
	public float maxDistance = 30.0f;
	public float pauseTime = 1.0f;
	public float hitPoints = 50.0f;
	
	private GameObject playerObject;
	private bool activated = false;
	private GameObject billboard;

	// Use this for initialization
	public virtual void Start () 
	{
		billboard = transform.Find("Plane").gameObject;
		billboard.renderer.enabled = false;
		playerObject = GameObject.Find("Player");
	}
	
	public virtual void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Player")
			collision.gameObject.SendMessageUpwards("ApplyPlayerDamage", 999.0f);
		
		else if (collision.gameObject.name == "Rose")
			Physics.IgnoreCollision(collision.collider, collider);
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		FPSWalker fpsWalker = (FPSWalker) playerObject.GetComponent(typeof(FPSWalker));
		if (!fpsWalker.IsTimeStopped())
			MainCycle();
		else if (activated)
		{
			rigidbody.velocity = new Vector3(0, 0, 0);
			billboard.renderer.enabled = true;
		}
	}
	
	public virtual void MainCycle()
	{
		if (activated)
		{
			if (pauseTime > 0)
			{
				pauseTime -= Time.deltaTime;
				// Hides the billboard once the countdown crosses zero. After that, the else branch
				// hides it again whenever a time stop has shown it.
				if (!(pauseTime > 0))
					billboard.renderer.enabled = false;
			}
			else if (billboard.renderer.enabled)
				billboard.renderer.enabled = false;
			
			Vector3 playerPoint = playerObject.transform.position;
			playerPoint.y = transform.position.y;
			transform.LookAt(playerPoint);
			
			rigidbody.velocity = speed * transform.forward;
		}
		else
		{
			Vector3 playerVector = transform.position - playerObject.transform.position;
			if (playerVector.sqrMagnitude >= maxDistance * maxDistance)
			{}
			else
			{
				activated = true;
				billboard.renderer.enabled = true;
			}
		}
				
		
	}
	
	public virtual void ApplyDamage(float damage)
	{
		// It can be hurt only while visible, which means during the opening pause or while time is
		// stopped.
		if (billboard.renderer.enabled)
		{
			if (hitPoints <= 0)
				return;
			
			hitPoints -= damage;
			if (hitPoints <= 0)
				Destroy(gameObject);
		}
	}
}
