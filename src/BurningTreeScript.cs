/*
 * On a repeating timer, this turns terrain trees near it into spawned burning-tree objects, and it
 * replaces itself with a dead tree once its lifetime ends. Update counts burnTime down, restores
 * it from burn and then calls BurnTrees. BurnTrees rebuilds the terrain's tree list without the
 * nearby trees. A pass that finds no nearby tree stops burning for good, but the death countdown
 * keeps running.
 */
using UnityEngine;

[System.Serializable]
public class BurningTreeScript : MonoBehaviour {
	public GameObject burningTree;
	public GameObject deadTree;

	public float burnTime = 5;
	public float deathTime = 50;
	float burn;
	
	bool burning = true;

	void Start () {
		burn = burnTime;
		
		// The lifetime is reset to 50 seconds here, whatever value the inspector holds.
		deathTime = 50;
	}
	
	/*
		Burn any tree that is in close proximity after a time has elapsed
	*/
	void Update () {
		if(burning)
		{
			burnTime -= Time.deltaTime;
			
			if(burnTime <= 0)
			{
				burnTime = burn;
				
				BurnTrees();			
			}
		}
		
		deathTime -= Time.deltaTime;
		if(deathTime <= 0)
		{
			Instantiate(deadTree, transform.position, transform.rotation);
			Destroy(gameObject);
		}
	}
	
	public void BurnTrees() {
		
		bool destroy = false;
		
		TerrainData data = Terrain.activeTerrain.terrainData;
		
		//this is our replacement array
		UnityScript.Lang.Array treeArray = new UnityScript.Lang.Array();
		
		for(int i = 0; i < data.treeInstances.Length; i++)
		{
			// Terrain tree positions are normalised to the terrain, so scaling by its size and
			// adding its origin gives world space: (0.5, 0, 0.25) on a 1000-by-1000 terrain at the
			// origin is (500, 0, 250).
			float distanceToTree = Vector3.Distance(Vector3.Scale(data.treeInstances[i].position, data.size) + Terrain.activeTerrain.transform.position, transform.position);
			
			if(distanceToTree < 12)
			{
				GameObject tempTree = (GameObject)Instantiate(burningTree, Vector3.Scale(data.treeInstances[i].position, data.size) + Terrain.activeTerrain.transform.position, Quaternion.identity);
				
				// The spawned copy takes this object's name.
				tempTree.name = gameObject.name;
				
				destroy = true;
			}
			else {
				treeArray.push(data.treeInstances[i]);
			}
				
		}
		
		if(destroy)
		{
			data.treeInstances = (TreeInstance[])treeArray.ToBuiltin(typeof(TreeInstance));
			// only way to update trees is to change the trees heights
			float[,] heights = data.GetHeights(0, 0, 0, 0);
			data.SetHeights(0, 0, heights);
		}
		else
			burning = false;
	}
}
