/*
 * Lowers this object when Activate(true) is called, then raises it again after downTime seconds,
 * and sends messages to the scene object named Frontdoor each time. Activate moves it down by its
 * Y scale minus 0.01, sends OpenDoor and starts the timer; Update later moves it back up by the
 * same amount and sends Close.
 */
using System;

using UnityEngine;

[Serializable]
public class HeavyScript : MonoBehaviour
{
    public float downTime;

    private bool toggle;

    private float lastTime;

    public HeavyScript()
    {
        this.downTime = 2.0F;
    }

    public virtual void Start()
    {
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // A downTime of zero or less means the timer never runs, so the object stays lowered and
        // Close is never sent.
        if (this.toggle && this.downTime > 0)
        {
            this.lastTime += Time.deltaTime;

            if (this.lastTime >= this.downTime)
            {
                this.toggle = false;
                var position = this.transform.position;
                position.y += this.transform.localScale.y - 0.01F;
                this.transform.position = position;
                GameObject.Find("Frontdoor").SendMessage("Close");
            }
        }
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "DavidBoss")
        {
        }
    }

    public virtual void Activate(bool heavy)
    {
        // The toggle check stops a second Activate from lowering the object again before Update
        // has raised it.
        if (heavy && !this.toggle)
        {
            this.toggle = true;
            this.lastTime = 0;
            var position = this.transform.position;
            position.y -= this.transform.localScale.y - 0.01F;
            this.transform.position = position;
            GameObject.Find("Frontdoor").SendMessage("OpenDoor");
        }
    }
}
