using UnityEngine;

[System.Serializable]
public class BarrelScript : MonoBehaviour {
	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
	
	}

	public void OnCollisionEnter (Collision collision) {
		// Only a barrel with no Rigidbody yet is knocked loose, so a barrel is launched at most
		// once.
		if (collision.gameObject.name == "Barrel" 
			&& collision.gameObject.GetComponent("Rigidbody") == null) {
			collision.gameObject.AddComponent("Rigidbody");
			collision.gameObject.rigidbody.AddExplosionForce(1000.0F, transform.position, 5.0f , 3.0F);
		}
	}
}
