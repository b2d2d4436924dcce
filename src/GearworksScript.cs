/*
 * Rises one step each time SubtractMoai is called. Once the count reaches zero, TakeItem makes it
 * sink and removes every gateTag object.
 */
using UnityEngine;

public class GearworksScript : MonoBehaviour {
	public int moai = 5;
	public float moveSpeed = 2f;
	private int totalMoai;
	private bool activated;
	private float startY;
	private bool descending;

	// Use this for initialization
	void Start () {
		totalMoai = moai;
	}
	
	void Update () {
		if (descending) {
			transform.Translate(moveSpeed*Vector3.down*Time.deltaTime);
			// Destroyed once it has sunk one localScale.y below where the descent began.
			if (transform.position.y < (startY - transform.localScale.y)) Destroy(gameObject);
		}
	}
	
	public void SubtractMoai() {
		moai--;
		if (moai <= 0) activated = true;
		Vector3 position = transform.position;
		// Each step is localScale.y divided by totalMoai, so a height of 5 with 5 moai rises 1
		// unit per step.
		position.y += transform.localScale.y/totalMoai;
		transform.position = position;
	}
	
	public virtual void TakeItem() {
		if (activated && !descending) {
			startY = transform.position.y;
			descending = true;
			// The tag search is repeated each iteration, but Destroy takes effect at the end of
			// the frame, so the array keeps its length.
			for (int i=0, count=GameObject.FindGameObjectsWithTag("gateTag").Length; i<count; i++) Destroy((GameObject.FindGameObjectsWithTag("gateTag"))[i]);
		}	
	}
}
