/*
 * Moves the fish back and forth along the world X axis at speed, reversing direction after a
 * randomized wander interval.
 */
using UnityEngine;

public class FishScript : MonoBehaviour {
	public float speed = 1f;
	public float wanderTime = 2f;

	private float wander;
	private Vector3 moveDirection;
	private int moveSign = 1;
	
	// Use this for initialization
	void Start () {
		wander = wanderTime;
		// The first interval is stretched by up to 100%; for example, 2 s becomes anywhere from 2
		// to 4 s.
		wanderTime = wanderTime + (wanderTime * Random.value);
		moveDirection = new Vector3(1, 0, 0);
		if (Random.value < 0.5) {
			moveSign = -1;
		}
	}
	
	// Update is called once per frame
	void Update () {
		wanderTime -= Time.deltaTime;
		if (wanderTime <= 0) {
			// At this point wanderTime is zero or slightly negative, so the next interval is
			// wander, or a little less after a long frame.
			wanderTime = wander + (wanderTime * Random.value);
			moveSign = -1 * moveSign;
		}
		// Looks at a point 6 units along plus or minus X, so forward points in the direction of
		// travel.
		transform.LookAt(transform.position + (moveSign*moveDirection)*6);
		transform.position = transform.position + (transform.forward * Time.deltaTime) * speed;
	}
}
