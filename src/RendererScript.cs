/*
 * When an object named Player enters this trigger, each object named in renderString is shown or
 * hidden according to the toggle entry at the same index. Its children and grandchildren are set
 * the same way.
 */
using System;
using UnityEngine;

[Serializable]
public class RendererScript : MonoBehaviour
{
	public string[] renderString;
	public bool[] toggle;
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
	}
	
	public virtual void OnTriggerEnter ( Collider  collision  )
	{
		if (collision.gameObject.name.Equals("Player")) {
			// toggle needs at least as many entries as renderString. Each name is looked up with
			// GameObject.Find, so it must name an active object.
			for (int x = 0;x < renderString.Length;x++) {
				GameObject theWall = GameObject.Find(renderString[x]);
				theWall.renderer.enabled = toggle[x];
				foreach(Transform child in theWall.transform) {
					if (child.renderer != null) {
						child.renderer.enabled = toggle[x];
					}
					if (child.transform.childCount > 0) {

						foreach(Transform child2 in child.transform) {
							if (child2.renderer != null) {
								child2.renderer.enabled = toggle[x];
							}
						}
					}
				}
			}
		}
	}
}
