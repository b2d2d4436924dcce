using UnityEngine;

[System.Serializable]
public class BecomeRigidScript : MonoBehaviour {
	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
	
	/// <summary>
	/// Adds physics only once, so calling it again does not stack Rigidbodies.
	/// </summary>
	public void BecomeRigid () {
		if (gameObject.GetComponent(typeof(Rigidbody)) == null)
			gameObject.AddComponent(typeof(Rigidbody));
	}
}
