/*
 * Right-aligns the attached GUI texture at start by setting its inset x to the screen width minus
 * the inset width.
 */
using System;

using UnityEngine;

[Serializable]
public class InventoryGUIScript : MonoBehaviour
{
    public InventoryGUIScript()
    {
    }

    public virtual void Start()
    {
        if (this.guiTexture != null)
        {
            var inset = this.guiTexture.pixelInset;
            inset.x = Screen.width - inset.width;
            this.guiTexture.pixelInset = inset;
        }
    }
}
