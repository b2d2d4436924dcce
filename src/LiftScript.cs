using UnityEngine;

[System.Serializable]
public class LiftScript : MonoBehaviour {
	
	public float liftPower = 10.0f;
	
	// Use this for initialization
	public virtual void Start ()
	{}
	
	// Update is called once per frame
	public virtual void Update ()
	{}
	
	public virtual void Lift(GameObject playerObject)
	{
		// Leaves the effect to whatever handles "Lift" on the player, passing liftPower.
		playerObject.SendMessage("Lift", liftPower);
	}
}
