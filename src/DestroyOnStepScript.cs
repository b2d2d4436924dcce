/*
 * Destroys its object once the player's squared distance drops below 3.75, about 1.94 units,
 * checked every frame.
 */
using UnityEngine;

[System.Serializable]
public class DestroyOnStepScript : MonoBehaviour 
{
	private GameObject playerObject;
	
	public virtual void Start() 
	{
		playerObject = GameObject.Find("Player");
	}
	
	public virtual void Update() 
	{
		if ((playerObject.transform.position-transform.position).sqrMagnitude < 3.75f) 
		    GameObject.Destroy(gameObject);
	}
}
