/*
 * Spawns a projectile at the cannon's position offset by direction, and passes damage to the
 * projectile's ForwardProjectileScript when it has one.
 */
using UnityEngine;

[System.Serializable]
public class CannonScript : MonoBehaviour {
	public GameObject projectile;
	
	public float damage = 10;
	
	public Vector3 direction = new Vector3(0,0,1);
	
	bool shot = false;
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	void Shoot() {
		if(!shot)
		{
	    	// The offset is added in world space and is not turned by the cannon's rotation.
	    	GameObject bulletClone = (GameObject) Instantiate(projectile, new Vector3(transform.position.x, transform.position.y, transform.position.z) + direction, transform.rotation);			
			
			if(bulletClone.GetComponent(typeof(ForwardProjectileScript)) != null)
				((ForwardProjectileScript)bulletClone.GetComponent(typeof(ForwardProjectileScript))).SetDamage(damage);
			
			//ignore your own collison to prevent hitting yourself
			Physics.IgnoreCollision(bulletClone.collider, collider);
		}
	}
}
