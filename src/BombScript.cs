/*
 * Explodes after fuseTimer seconds: Kill is scheduled at Start, spawns the explosion prefab at the
 * bomb's pose and then removes the bomb.
 */
using UnityEngine;

[System.Serializable]
public class BombScript : MonoBehaviour {
	public GameObject explosion;
	public float fuseTimer = 3.0F;
	
	public void Start () {
		Invoke("Kill", fuseTimer);
	}
	
	public void Kill () {
		Instantiate(explosion, transform.position, transform.rotation);
		Destroy(gameObject);
	}
}
