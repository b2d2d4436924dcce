/*
 * Mask moves the player to a fixed x and z, and optionally sets their heading, then starts the
 * drop. After dropTimeout seconds the mask sinks at dropSpeed. After fallTimeout more seconds it
 * sinks at fallSpeed and damages the player each frame the player has not just taken damage and
 * has more than minHealth. Touching "nightmare_reprise" destroys the mortals, turns the lights on
 * through "LightSwitch", sends UnturnToStone to the player and destroys the mask.
 */
using UnityEngine;

[System.Serializable]
public class MaskScript : MonoBehaviour {
	
	
	public float dropTimeout = 10;
	public float dropSpeed = 1;
	public float fallTimeout = 10;
	public float fallSpeed = 1;
	public float transportX;
	public float transportZ;
	public float transportR;
	public GameObject [] mortals = new GameObject[3];
	public float minHealth = 1;
	
	GameObject playerObject;
	bool dropping = false;
	float damage = 0.5f;
	
	// Use this for initialization
	public virtual void Start () 
	{
		playerObject = GameObject.Find("Player");
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		// speed resets to dropSpeed every frame until the fall phase overrides it.
		float speed = dropSpeed;
		if (dropping)
		{
			if (dropTimeout >= 0)
				dropTimeout -= Time.deltaTime;
			else
			{
				if (fallTimeout >= 0)
					fallTimeout -= Time.deltaTime;
				else
				{	
					speed = fallSpeed;
					FPSWalker player = (FPSWalker)playerObject.GetComponent(typeof(FPSWalker));
					if (!(player.GetTookDamage() || (player.GetHealth() <= minHealth)))
						DamagePlayer();
				}
				
				// The downward move runs in both later phases, at the speed chosen above.
				transform.position = new Vector3(transform.position.x, transform.position.y - Time.deltaTime * speed, transform.position.z);	
			}
		}
	}
	
	public virtual void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.name == "nightmare_reprise") 
		{
			foreach (GameObject mortal in mortals)
				Destroy(mortal);
			
			TurnOnLights();
			playerObject.SendMessage("UnturnToStone");
			Destroy(transform.gameObject);
		}
	}
	
	public virtual void Mask()
	{
		TransportPlayer();
		dropping = true;
	}
	
	public virtual void TransportPlayer()
	{	
		Vector3 position = playerObject.transform.position;
		position.x = transportX;
		playerObject.transform.position = position;
		
		position = playerObject.transform.position;
		position.z = transportZ;
		playerObject.transform.position = position;
		
		// A negative transportR keeps the player's heading. Otherwise the yaw is set and the
		// camera's pitch is levelled.
		if (!(transportR < 0))
		{
			Vector3 playerRot = playerObject.transform.rotation.eulerAngles;
			playerRot.y = transportR;
			playerObject.transform.rotation = Quaternion.Euler(playerRot);
			
			Vector3 cameraRot = playerObject.transform.Find("Main Camera").transform.rotation.eulerAngles;
			cameraRot.x = 0;
			playerObject.transform.Find("Main Camera").transform.rotation = Quaternion.Euler(cameraRot);
		}
	}
	
	public virtual void TurnOnLights()
	{
		GameObject lightSwitch = GameObject.Find("LightSwitch");
		lightSwitch.SendMessage("TurnOn");
	}
	
	public virtual void DamagePlayer()
	{
		// Damage is applied only if health is above damage × 100. If not, damage halves and the
		// call retries. With health 30 and damage 0.5, 50 fails, then 0.25 gives 25, which passes,
		// and 0.25 is applied. The halved value is kept for later calls.
		if (playerObject.GetComponent<FPSWalker>().GetHealth() > damage * 100)
			playerObject.SendMessage("ApplyPlayerDamage", damage);
		
		else
		{
			damage /= 2;
			DamagePlayer();
		}
		
	}
}
