/*
 * When the player enters this trigger, closes the Backdoor and Frontdoor objects and activates the
 * DavidBoss, PikemanBoss and ChaseMonster objects, skipping any that are not found.
 */
using UnityEngine;

[System.Serializable]
public class DoorTriggerScript : MonoBehaviour 
{
	public virtual void Start() 
	{}
	
	public virtual void Update() 
	{}
	
	public virtual void OnTriggerEnter(Collider collision) 
	{
		if (collision.gameObject.name == "Player") {
			GameObject backdoor = GameObject.Find("Backdoor");
			if (backdoor != null) 
			    backdoor.SendMessage("Close");
			GameObject frontdoor = GameObject.Find("Frontdoor");
			if (frontdoor != null) 
			    frontdoor.SendMessage("Close");
				
			GameObject davidBoss = GameObject.Find("DavidBoss");
			if (davidBoss != null) 
			    davidBoss.SendMessage("Activate");

			GameObject pikemanBoss = GameObject.Find("PikemanBoss");
			if (pikemanBoss != null) 
			    pikemanBoss.SendMessage("Activate");

			// Destroy takes effect after the frame, so the ChaseMonster lookup below still runs.
			Destroy(gameObject);
			
			GameObject churchMonster = GameObject.Find("ChaseMonster");
			
			if (churchMonster != null) 
			    churchMonster.SendMessage("Activate");
		}
	}
}
