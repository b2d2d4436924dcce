/*
 * Turns this object to face a point just above the player every frame, and destroys it when it is
 * hit by a spawned sword.
 */
using System;
using UnityEngine;

[Serializable]
public class EyeballScript : MonoBehaviour
{
    public float maxDistance = 100f;
    public float povAngle = 45f;
    private GameObject playerObject;

    public virtual void Start()
    {
        playerObject = GameObject.Find("Player");
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        // The name test matches only instantiated copies, which carry the "(Clone)" suffix.
        if (collision.gameObject.name == "SwordPrefab(Clone)")
            Destroy(this.gameObject);
    }

    public virtual void Update()
    {
        var target = playerObject.transform.position;
        // Aims one unit above the player's pivot rather than at the feet.
        target.y += 1;
        this.transform.LookAt(target);
    }
}
