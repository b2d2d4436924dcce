using UnityEngine;

[System.Serializable]
public class AllEnemiesDeadScript : MonoBehaviour {
	/// <summary>
	/// Must equal the number of enemies that send SubtractEnemy; fn is sent again on each call
	/// after the count reaches zero.
	/// </summary>
	public int enemies = 7;
	public string fn = "Activate";
	
	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
	
	public void SubtractEnemy () {
		enemies--;
		if (enemies <= 0)
			gameObject.SendMessage(fn);
	}
}
