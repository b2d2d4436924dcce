using System;

using UnityEngine;

/// <summary>
/// Laser projectile that travels along +z, damages the player on contact and knocks them back,
/// capped at resetZ.
/// </summary>
[Serializable]
public class LaserBeamScript : MonoBehaviour
{
    public float speed;

    public float damage;

    // Time to live
    public float ttl;

    public float knockback;

    public float resetZ;

    private GameObject playerObject;

    public LaserBeamScript()
    {
        this.speed = 8.0F;
        this.damage = 10.0F;
        this.ttl = 0.25F;
        this.knockback = 20.0F;
        this.resetZ = 9.0F;
    }

    // Use this for initialization
    // we're spawning behind the mummies cause thats funner
    public virtual void Start()
    {
        // Moves the spawn point forward by half the beam's length, so the beam starts ahead of its
        // origin.
        var position = this.transform.position;
        position.z += this.transform.localScale.z / 2;
        this.transform.position = position;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // Velocity is reset every frame, so the beam always keeps to world +z whatever its
        // rotation.
        this.rigidbody.velocity =
            this.speed * new Vector3(0, 0, 1);
        this.ttl -= Time.deltaTime;
        if (this.ttl <= 0)
        {
            Destroy(this.gameObject);
        }
    }

    // we should just send a thing direct to a player and destroy this object gracefully? unless its a wall
    public virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            this.DoBeam(collision.gameObject);
        }
        else
        {
            // Hitting anything other than the player simply removes the beam.
            Destroy(this.gameObject);
        }
    }

    public virtual void DoBeam(GameObject playerObject)
    {
        playerObject.SendMessage("ApplyPlayerDamage", this.damage);

        // check if they are trying to get out of bounds and stop that x)
        if (playerObject.transform.position.z + this.knockback > this.resetZ)
        {
            var clampedPosition = playerObject.transform.position;
            clampedPosition.z = this.resetZ;
            playerObject.transform.position = clampedPosition;
        }
        else
        {
            var pushedPosition = playerObject.transform.position;
            pushedPosition.z += this.knockback;
            playerObject.transform.position = pushedPosition;
        }

        Destroy(this.gameObject);
    }
}
