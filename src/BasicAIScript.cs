/*
 * Ground enemy that walks forward until it spots the player, then chases on a level heading at
 * attackSpeed. It pauses entirely while the player's FPSWalker reports time stopped, and it drops
 * its attack while the player is avoidable. Sword clones can kill it and contact damages the
 * player. When it is destroyed during play it can leave a body prefab that carries its type
 * string.
 */
using UnityEngine;

[System.Serializable]
public class BasicAIScript : MonoBehaviour {
	public float speed = 1;
	public float attackSpeed = 3;
	public float maxDistance = 100;
	public float povAngle = 45;
	public GameObject body = null; //nonzero if we want it to resurrect
	public string type = string.Empty;
	public bool dieInOneHit = true;
	
	private CharacterController charCont;
	private bool attacking = false;
	private GameObject playerObject;
	/// <summary>
	/// Set on quit so that OnDestroy, which Unity also calls while tearing down the scene, spawns
	/// no body then.
	/// </summary>
	private bool destroyCopy = false;
	private bool stopAttack = false;
	
	public void Start () {
		playerObject = GameObject.Find("Player");
		charCont = transform.GetComponent<CharacterController>();
	}
	
	public void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.name == "SwordPrefab(Clone)") {
			if(dieInOneHit)
				Destroy(gameObject);
		} else if (collision.gameObject.tag == "Player") {
			collision.gameObject.SendMessageUpwards("ApplyPlayerDamage", 10.0F);
		}
	}
	
	public void OnControllerColliderHit (ControllerColliderHit hit) {
		if (!attacking && hit.gameObject.tag != "Player") {
			if (hit.point.y > transform.position.y) {
				transform.Rotate(0, 180, 0);
			}
		}

		if (hit.gameObject.tag == "Player") {
			hit.gameObject.SendMessageUpwards("ApplyPlayerDamage", 10.0F);
		} else if (hit.gameObject.name == "SwordPrefab(Clone)" 
			&& dieInOneHit) {
			Destroy(gameObject);
		}
	}
		
	public void Update () {
		if (!((FPSWalker)playerObject.GetComponent(typeof(FPSWalker))).IsTimeStopped()) {
			MainCycle();
		}
	}
	
	public void MainCycle () {
		float speedAux = speed;
		// Avoidability is checked again every cycle: it cancels an attack in progress and, through
		// stopAttack, blocks a new attack from starting.
		if (((FPSWalker)playerObject.GetComponent(typeof(FPSWalker))).IsAvoidable()) {
			stopAttack = true;
			attacking = false;
		} else {
			stopAttack = false;
		}
		if (attacking && !stopAttack) {
			Vector3 playerPosition = playerObject.transform.position;
			// Flattening the target height keeps the chase level instead of tilting toward a
			// player who is above or below.
			playerPosition.y = transform.position.y;
			transform.LookAt(playerPosition);
			speedAux = attackSpeed;
		} else {
			float sqrMaxDistance = maxDistance * maxDistance;
			Vector3 playerDistance = 
				playerObject.transform.position - transform.position;
			float playerAngle = 
				Vector3.Angle(transform.forward, playerDistance);
			bool playerPOV = Mathf.Abs(playerAngle) < povAngle;
			bool playerWithinDistance = playerDistance.sqrMagnitude < sqrMaxDistance;
			if (playerPOV) {
				if (playerWithinDistance) {
					RaycastHit hit = new RaycastHit();
					if(Physics.Raycast(transform.position, 
					playerDistance, out hit, maxDistance)
						&& hit.collider.gameObject == playerObject
						&& !stopAttack){
						attacking = true;
					}
				}
			}
		}
		charCont.SimpleMove(transform.forward * speedAux);
	}
	
	public void OnApplicationQuit () {
		destroyCopy = true;
	}
	
	public void OnDestroy () {
		if (body != null && !destroyCopy) {
			GameObject playerObject = GameObject.Find("Player");
			// No body appears when the player object is gone, lacks an FPSWalker, or is frozen.
			if (playerObject != null 
				&& playerObject.GetComponent(typeof(FPSWalker)) != null 
				&& !((FPSWalker)playerObject.GetComponent(typeof(FPSWalker))).GetFrozen()) {
				GameObject newBody = (GameObject) Instantiate(body, 
					new Vector3(transform.position.x, transform.position.y, 
					transform.position.z), transform.rotation);
				
				((ResurrectSkeletonScript) newBody.GetComponent(typeof(ResurrectSkeletonScript))).SetType(type);
			}
		}
	}
}
