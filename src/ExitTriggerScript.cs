/*
 * When the object named "Player" enters this trigger, the player gets a "Freeze" message and the
 * object named by controllerName is told to fade.
 */
using System;
using UnityEngine;

[Serializable]
public class ExitTriggerScript : MonoBehaviour
{
    public string controllerName = "OutroController";

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.name == "Player")
        {
            collision.gameObject.SendMessageUpwards("Freeze");
            // This throws if no object carries controllerName.
            GameObject.Find(controllerName).SendMessage("FadeEnable");
        }
    }
}
