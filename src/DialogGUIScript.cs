/*
 * At start, sets the GUIText's vertical pixel offset to 256 minus half the screen height; a
 * 768-pixel screen gives -128.
 */
using UnityEngine;

[System.Serializable]
public class DialogGUIScript : MonoBehaviour 
{
	public virtual void Start() 
	{
		if (guiText != null) {
            Vector2 m = guiText.pixelOffset;
            m.y = (-1*Screen.height/2) + 256;
            guiText.pixelOffset = m;
       }
	}
}
