/*
 * Tells a player-tagged object when it enters or leaves this trigger by sending it LadderCollide
 * or LadderUncollide.
 */
using System;

using UnityEngine;

[Serializable]
public class LadderScript : MonoBehaviour
{
    public LadderScript()
    {
    }

    /// <summary>
    /// Only objects tagged Player get the message; other colliders pass through unnoticed.
    /// </summary>
    public virtual void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.SendMessage("LadderCollide");
        }
    }

    public virtual void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.SendMessage("LadderUncollide");
        }
    }
}
