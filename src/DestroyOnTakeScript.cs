/*
 * Destroys its object when it receives the TakeItem message; nothing else runs.
 */
using UnityEngine;

[System.Serializable]
public class DestroyOnTakeScript : MonoBehaviour 
{
	public virtual void Start() 
	{}
	
	public virtual void Update() 
	{}
	
	public virtual void TakeItem() 
	{
		GameObject.Destroy(gameObject);
	}
}
