/*
 * Moves a projectile at speed along its forward direction; the shoot type first aims at the player
 * and expires after ttl seconds or on hitting anything.
 */
using UnityEngine;

[System.Serializable]
public class DropProjectileScript : MonoBehaviour 
{
	public float speed = 1.0f;
	public float damage = 10.0f;
	
	public float ttl = 25.0f;
	
	public string type = "shoot";
	
	private GameObject playerObject;
	
	public virtual void Start() 
	{
		GameObject plrObject = GameObject.Find("Player");
		if (type == "shoot") 
		transform.LookAt(new Vector3(plrObject.transform.position.x, plrObject.transform.position.y, plrObject.transform.position.z));
		rigidbody.velocity = transform.forward*speed;
	}
	
	public virtual void Update() 
	{
		ttl-=Time.deltaTime;
		// ttl counts down for every type, but only shoot projectiles are removed by it.
		if (ttl <= 0.0f && type == "shoot") {
			GameObject.Destroy(gameObject);
		}
	}
	
	public virtual void OnCollisionEnter(Collision collision)
	{
		// Bat bombers are ignored for the rest of the flight. Because sqrMagnitude is never
		// negative, any player hit deals damage and destroys the projectile whatever its type.
		// Other types stay after other hits.
		if (collision.gameObject.name == "BatBomber")	
		    Physics.IgnoreCollision(collision.collider, collider);
		else if (collision.gameObject.tag == "Player")
		{
			if (type == "shoot" || rigidbody.velocity.sqrMagnitude >= 0)
			{
				collision.gameObject.SendMessage("ApplyPlayerDamage", damage);
				GameObject.Destroy(gameObject);
			}
		} else
		    if (type == "shoot") GameObject.Destroy(gameObject);
	}
}
