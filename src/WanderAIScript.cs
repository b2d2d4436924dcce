/*
 * Moves a CharacterController creature that wanders until the player comes within maxDistance.
 * From then on, nothing in the class ends the chase, and it runs straight at the player at
 * attackSpeed. Touching the player deals 10 damage and a sword clone destroys it. While chasing,
 * bumping into other things replaces nearby terrain trees with burningTree objects.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class WanderAIScript : MonoBehaviour
{
	public float speed = 1;
	public float attackSpeed = 3;
	public float maxDistance = 100;
	public float wanderTime = 2;
	public GameObject burningTree;
	private float wander;
	private bool attacking = false;
	private GameObject playerObject;
	private CharacterController charCont;
	private bool sidehit;
	
	public virtual void Start ()
	{
		playerObject = GameObject.Find("Player");
		charCont = transform.GetComponent<CharacterController>();
		// Holds the inspector value of wanderTime, which is counted down and restored from this
		// copy.
		wander = wanderTime;
	}
	
	public virtual void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.name == "SwordPrefab(Clone)") {
			Destroy(gameObject);
		}
	}
	
	public virtual void OnControllerColliderHit (ControllerColliderHit hit)
	{
		if (hit.gameObject.tag == "Player") {
			// Sends 10 as the damage amount to the ApplyPlayerDamage handler on the player or one
			// of its parents.
			hit.gameObject.SendMessageUpwards("ApplyPlayerDamage", 10f);
		}
		else if (hit.gameObject.name == "SwordPrefab(Clone)") {
			Destroy(gameObject);
		}
		else if (attacking == true) {
			if ((hit.gameObject.name == "BurningTreePrefab(Clone)") || (hit.gameObject.name == "DeadTreePrefab(Clone)")) {
				// Ignoring spawned burning or dead trees lets the creature pass through them
				// instead of setting them off again.
				Physics.IgnoreCollision(hit.collider, transform.root.collider);
			}
			else {
				var toggle = false;
				TerrainData targetTerrainData = Terrain.activeTerrain.terrainData;
				UnityScript.Lang.Array keptTrees = new UnityScript.Lang.Array();
				for (int t = 0; t < targetTerrainData.treeInstances.Length; t++)
				{
					// Tree positions are stored normalized, so they are scaled by terrain size and
					// offset by the terrain origin. For example, (0.5, 0, 0.5) on a 1000 by 600 by
					// 1000 terrain at the origin is at (500, 0, 500).
					float dist = Vector3.Distance(Vector3.Scale(targetTerrainData.treeInstances[t].position, targetTerrainData.size) + Terrain.activeTerrain.transform.position, transform.position);
					// Each tree within 4 units gets a burning copy at its spot and is left out of
					// keptTrees.
					if (dist < 4.0f) {
						Instantiate(burningTree, Vector3.Scale(targetTerrainData.treeInstances[t].position, targetTerrainData.size) + Terrain.activeTerrain.transform.position, Quaternion.identity);
						toggle = true;
					}
					else
						keptTrees.push(targetTerrainData.treeInstances[t]);
				}
				if (toggle) {
					// The tree list is written back only if at least one tree was replaced.
					targetTerrainData.treeInstances = (TreeInstance[]) keptTrees.ToBuiltin(typeof(TreeInstance));
					// Reads a zero-sized block of heights and writes it back, so the heightmap
					// values stay the same.
					float[,] heights = targetTerrainData.GetHeights(0, 0, 0, 0);
					targetTerrainData.SetHeights(0, 0, heights);
				}
			}
		}
	}
	
	public virtual void Update ()
	{
		float spd = speed;
		
		if (attacking == true) {
			Vector3 playerPos = playerObject.transform.position;
			// Looks at the player's full position, including height, so it can tilt while chasing.
			transform.LookAt(playerPos);
			spd = attackSpeed;
		}
		else {
			float pdistsqr = maxDistance*maxDistance;
			Vector3 diffPos = playerObject.transform.localPosition - transform.localPosition;
			if (diffPos.sqrMagnitude < pdistsqr) {
				attacking = true;
			}
		}
		
		Vector3 FWD = transform.forward;
		
		wanderTime -= Time.deltaTime;
		if (wanderTime <= 0) {
			wanderTime = wander;
			
			if (attacking == false) {
				// Unlike the other wanderers, this uses the full random rotation.
				transform.rotation = UnityEngine.Random.rotation;
			}
		}
		
		charCont.SimpleMove(FWD * spd);
	}
}
