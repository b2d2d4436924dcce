using UnityEngine;

[System.Serializable]
public class MoveableRockScript : MonoBehaviour {
	
	// Use this for initialization
	public virtual void Start () 
	{}
	
	// Update is called once per frame
	public virtual void Update () 
	{}
	
	public virtual void TakeItem()
	{
		// Adding a rigidbody only on the first use means later uses never stack another push.
		if (gameObject.GetComponent("Rigidbody") == null)
		{
			GameObject playerObject = GameObject.Find("Player");
			gameObject.AddComponent("Rigidbody");
			rigidbody.AddExplosionForce(200.0f, playerObject.transform.position, 5.0f, 3.0f);
		}
	}
}
