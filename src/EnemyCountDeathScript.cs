/*
 * Sends SubtractEnemy to counter when this object is destroyed, unless counter is null or sending
 * was turned off by DoNotSend or application quit. With checkIfKilled set, it sends only if a
 * DamageTaker is present whose hit points are zero or below.
 */
using UnityEngine;

[System.Serializable]
public class EnemyCountDeathScript : MonoBehaviour 
{
	public GameObject counter;
	
	public bool checkIfKilled;
	private bool send = true;
	
	public virtual void Start() 
	{}
	
	public virtual void Update() 
	{}
	
	public virtual void OnApplicationQuit() 
	{
		send = false;
	}
	
	public virtual void OnDestroy() 
	{
		if (send && counter != null) {
		   if (!checkIfKilled || checkIfKilled 
		       && gameObject.GetComponent(typeof(DamageTaker)) != null 
		       && !(((DamageTaker)gameObject.GetComponent(typeof(DamageTaker))).getHitPoints() > 0))
			    counter.SendMessage("SubtractEnemy");
		}
	}
	
	public virtual void DoNotSend()
	{
		send = false;
	}
}
