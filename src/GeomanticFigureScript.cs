/*
 * Toggles a figure on or off with each TakeItem, swapping its material and reporting val to
 * GeomancyController, so switching off undoes its contribution.
 */
using UnityEngine;

public class GeomanticFigureScript : MonoBehaviour {
	public Material onMaterial;
	public Material offMaterial;
	public int val;
	
	private bool on;
	private GameObject controller;
	
	void Start() {
		controller = GameObject.Find("GeomancyController");
	}
	
	public virtual void TakeItem() {
		on = !on;
		if (on) {
			renderer.material = onMaterial;
			controller.SendMessage("AddValue", val);
		}
		else {
			renderer.material = offMaterial;
			controller.SendMessage("RemoveValue", val);
		}
	}
	
	public virtual bool GetOn() { return on; }	
}
