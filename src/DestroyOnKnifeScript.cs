/*
 * Destroys its object when a knife projectile clone collides with it; Start and Update do nothing.
 */
using UnityEngine;

[System.Serializable]
public class DestroyOnKnifeScript : MonoBehaviour 
{
	public virtual void Start() 
	{}
	
	public virtual void Update() 
	{}
	
	public virtual void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.name == "KnifeProjectilePrefab(Clone)") 
		    GameObject.Destroy(gameObject);
	}
}
