/*
 * Moves this object at a constant speed along moveDirection, flips that direction on any
 * collision, and spawns a projectile at its own position on a fixed interval. shootTime counts
 * down each frame, and shoot keeps the starting interval that it is reset to.
 */
using System;

using UnityEngine;

[Serializable]
public class LaserGunScript : MonoBehaviour
{
    public float moveSpeed;

    public float shootTime;

    public GameObject projectile;

    private float shoot;

    private float startX;

    private Vector3 moveDirection;

    private GameObject playerObject;

    // vars for the line renderer
    private float removeLineTime;

    private float removeLine;

    public LaserGunScript()
    {
        this.moveSpeed = 2.0F;
        this.shootTime = 10.0F;
        this.moveDirection = new Vector3(1, 0, 0);
        this.removeLineTime = 0.25F;
    }

    // Use this for initialization
    public virtual void Start()
    {
        this.playerObject = GameObject.Find("Player");
        // Copying the inspector value here fixes the reload period before Update starts reducing
        // shootTime; with 10 it fires every 10 seconds.
        this.shoot = this.shootTime;
        this.startX = this.transform.position.x;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // Velocity is set every frame, so outside forces cannot change the patrol speed for more
        // than one frame.
        this.rigidbody.velocity =
            this.moveSpeed * this.moveDirection;
        this.shootTime -= Time.deltaTime;
        if (this.shootTime <= 0)
        {
            this.shootTime = this.shoot;
            var newProjectile = (GameObject) Instantiate
                (this.projectile,
                    new Vector3
                        (this.transform.position.x, this.transform.position.y,
                            this.transform.position.z), Quaternion.identity);
            // Ignoring the gun's own collider keeps a new projectile from colliding with the gun
            // at spawn, which would also reverse the patrol.
            Physics.IgnoreCollision(newProjectile.collider, this.collider);
        }
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        // Any collision reverses the patrol, so the object bounces between whatever it touches
        // along its axis.
        this.moveDirection = -1 * this.moveDirection;
    }
}
