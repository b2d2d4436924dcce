/*
 * Destroys its object when it receives the TilePress message; nothing else runs.
 */
using UnityEngine;

[System.Serializable]
public class DestroyTileScript : MonoBehaviour 
{
	public virtual void Start() 
	{}
	
	public virtual void Update() 
	{}
	
	public virtual void TilePress() 
	{
		GameObject.Destroy(gameObject);
	}
}
