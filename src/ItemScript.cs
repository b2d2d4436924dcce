/*
 * Hands a picked-up item to the player by sending a message, chosen by itemType, to the scene
 * object named SwordHand, then destroys the pickup if destroyOnTake is set. Rituals go to
 * AddRitual, names starting with sigil go to AddSigil, iceCream restores health, sword starts the
 * outro, and anything else goes to AddInventory.
 */
using System;

using UnityEngine;

[Serializable]
public class ItemScript : MonoBehaviour
{
    public string itemType;

    public bool destroyOnTake;

    private bool taken;

    public ItemScript()
    {
        this.itemType = "sword";
        this.destroyOnTake = true;
    }

    public virtual void TakeItem()
    {
        // The taken flag makes a second TakeItem call do nothing, because Destroy only takes
        // effect after the current frame.
        if (!this.taken)
        {
            this.taken = true;
            var player = GameObject.Find("SwordHand");

            // Takes certain items which may be exterior to the character and changes player info
            if (this.itemType == "sword")
            {
                // Sword pickup also freezes the player's parents and starts the fade on the object
                // named OutroController.
                player.SendMessage("GetWeapon");
                player.SendMessageUpwards("Freeze");
                var fader = GameObject.Find("OutroController");
                fader.SendMessage("FadeEnable");
            }
            else if (this.itemType == "davidRitual")
            {
                player.SendMessage("AddRitual", this.itemType);
            }
            else if (this.itemType == "wormRitual")
            {
                player.SendMessage("AddRitual", this.itemType);
            }
            else if (this.itemType == "medusaRitual")
            {
                player.SendMessage("AddRitual", this.itemType);
            }
            else if (this.itemType == "pikemanRitual")
            {
                player.SendMessage("AddRitual", this.itemType);
            }
            else if (this.itemType.StartsWith("sigil"))
            {
                player.SendMessage("AddSigil", this.itemType);
            }
            else if (this.itemType == "iceCream")
            {
                player.SendMessageUpwards("RegainPlayerHealth");
            }
            else
            {
                // Every unmatched type, including misspelled ones, becomes a regular inventory
                // item.
                player.SendMessage("AddInventory", this.itemType);
            }

            if (this.destroyOnTake)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
