/*
 * Makes a bridge piece fall on the first Fall message by giving it a Rigidbody and an
 * upward-biased explosion push. While the player's FPSWalker reports time stopped, Update zeroes
 * its velocities every frame and holds it in place.
 */
using UnityEngine;

[System.Serializable]
public class BridgeFallScript : MonoBehaviour {

	private bool toggle = false;
	private GameObject playerObject;
	
	// Use this for initialization
	public void Start () {
		playerObject = GameObject.Find("Player");
	}
	
	// Update is called once per frame
	public void Update () {
		if (((FPSWalker)playerObject.GetComponent(typeof(FPSWalker))).IsTimeStopped() 
			&& gameObject.GetComponent("Rigidbody") != null) {
			rigidbody.velocity = new Vector3(0.0F, 0.0F, 0.0F);
			rigidbody.angularVelocity = new Vector3(0.0F, 0.0F, 0.0F);
		}
	} 
	
	public void OnCollisionEnter(Collision collision) {
		// Contact with BottomlessPit turns off collision between the two, so the piece drops
		// through the pit.
		if (collision.gameObject.name == "BottomlessPit")
			Physics.IgnoreCollision(collider, collision.collider);
	}
	
	public void Fall () {
		if (!toggle) {
			toggle = true;
			if (gameObject.GetComponent("Rigidbody") == null) {
				gameObject.AddComponent("Rigidbody");
				gameObject.rigidbody.AddExplosionForce(1000.0F, transform.position, 5.0f , 6.0F);
			}
		}
	}
}
