/*
 * Slides a door down after Close until it touches something other than the player, or back up to
 * its starting height after OpenDoor. Both add a gravity-free rigidbody with every axis frozen for
 * the move and remove it when the move stops.
 */
using UnityEngine;

[System.Serializable]
public class DoorScript : MonoBehaviour 
{
	public float moveSpeed = 3.0f;
	
	private bool closing;
	private bool opening;
	
	private float firstY;
	
	public virtual void Start() 
	{
		firstY = transform.position.y;
	}
	
	public virtual void Update() 
	{
		if (closing) 
		    transform.Translate(moveSpeed*Vector3.down*Time.deltaTime);
		else if (opening)
		{
			if (transform.position.y < firstY) 
			    transform.Translate(moveSpeed*Vector3.up*Time.deltaTime);
			else
			{
				Vector3 m = transform.position;
				m.y = firstY;
			     transform.position = m;
			     opening = false;
			     Destroy(rigidbody);
			}
		}
	}
	
	public virtual void OnCollisionEnter(Collision collision) 
	{
		
		if (collision.gameObject.name != "Player") 
		{
			closing = false;
			Destroy(rigidbody);
		}
	}
	
	public virtual void Close()
	{
		closing = true;
		
		// Movement comes from Translate in Update, not physics; the rigidbody lets
		// OnCollisionEnter end the closing slide.
		gameObject.AddComponent("Rigidbody");
		rigidbody.useGravity = false;
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	}
	
	public virtual void OpenDoor()
	{
		opening = true;
		
		gameObject.AddComponent("Rigidbody");
		rigidbody.useGravity = false;
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	}
}
