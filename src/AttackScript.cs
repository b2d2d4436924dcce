/*
 * Spawns the weapon prefab as a child of this object when the Attack button is pressed, at the
 * same offset ActionScript pins to, at most once per reloadTime.
 */
using UnityEngine;

[System.Serializable]
public class AttackScript : MonoBehaviour {
	public Rigidbody weapon;
	public float reloadTime = 0.5F;
	public bool hasWeapon = true;
	/// <summary>
	/// Starts at -10 so the first shot is allowed right away.
	/// </summary>
	private float lastShot = -10;

	// Update is called once per frame
	public void Update () {
		if (Input.GetButtonDown ("Attack")) {
			Fire ();
		}
	}

	public void Fire () {
		if (hasWeapon && Time.time > reloadTime + lastShot) {
			Rigidbody newWeapon = (Rigidbody) Instantiate(weapon, transform.position, transform.rotation);
			newWeapon.transform.parent = transform;
			newWeapon.transform.localPosition =  new Vector3 (1.5F, 2.5F, 0);  
			Physics.IgnoreCollision (newWeapon.collider, transform.root.collider);
			lastShot = Time.time;
		}
	}

	public void GetWeapon () {
		hasWeapon = true;
	}
}
