/*
 * The first ApplyDamage makes this object sink at moveSpeed and sends "SubtractMoai" to
 * "Gearworks" once; later hits are ignored. Update destroys the object once it has sunk more than
 * its own y scale below where it was hit.
 */
using UnityEngine;

[System.Serializable]
public class MoaiScript : MonoBehaviour {
	
	public float moveSpeed = 2.0f;
	private bool descending = false;
	private float startY;
	
	// Use this for initialization
	public virtual void Start () {}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		if (descending)
		{
			// Translate works in local space by default, so this sinks along the object's own down
			// axis.
			transform.Translate(moveSpeed * Vector3.down * Time.deltaTime);
			
			if (!(transform.position.y >= startY - transform.localScale.y))
				Destroy(gameObject);
		}
	}
	
	public virtual void ApplyDamage(float damage)
	{
		if (!descending)
		{
			descending = true;
			startY = transform.position.y;

			GameObject gearworks = GameObject.Find("Gearworks");
			gearworks.SendMessage("SubtractMoai");
		}
	}
}
