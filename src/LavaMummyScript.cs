/*
 * Drives a wandering enemy that switches to attacking when it sees the player. Start picks a
 * random heading, and while wandering the heading changes again every wanderTime seconds and other
 * collisions turn it around. Attack begins when the player is within maxDistance and a ray hits
 * the player first; while attacking, the enemy faces the player horizontally, moves toward them
 * and fires on a shootTime interval, and it stops attacking beyond twice maxDistance. Touching the
 * player sends damage, and ApplyDamage makes it fire back rather than lose health.
 */
using System;

using UnityEngine;

using Random = UnityEngine.Random;

[Serializable]
public class LavaMummyScript : MonoBehaviour
{
    public float speed;

    public float maxDistance;

    public float wanderTime;

    public float shootTime;

    public float damage;

    public GameObject projectile;

    private float wander;

    private float shoot;

    private bool attacking;

    private GameObject playerObject;

    public LavaMummyScript()
    {
        this.speed = 1.0F;
        this.maxDistance = 30.0F;
        this.wanderTime = 20.0F;
        this.shootTime = 10.0F;
        this.damage = 10.0F;
    }

    // Use this for initialization
    public virtual void Start()
    {
        this.playerObject = GameObject.Find("Player");
        // wander and shoot hold the inspector intervals; wanderTime and shootTime are then used as
        // countdowns and reset from them.
        this.wander = this.wanderTime;
        this.shoot = this.shootTime;

        // where we go is chosen at random on start
        var tempX = this.transform.rotation.x;
        var tempZ = this.transform.rotation.z;
        this.transform.rotation = Random.rotation;
        var rotationX = this.transform.rotation;
        rotationX.x = tempX;
        this.transform.rotation = rotationX;
        var rotationZ = this.transform.rotation;
        rotationZ.z = tempZ;
        this.transform.rotation = rotationZ;
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        // Contact with the player deals damage even while attacking; other contacts turn it around
        // only while wandering.
        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.SendMessageUpwards
                ("ApplyPlayerDamage", this.damage);
        }
        else if (!this.attacking)
        {
            this.transform.forward = -1 * this.transform.forward;
        }
    }

    // Update is called once per frame
    public virtual void Update()
    {
        var hit = new RaycastHit();
        // This local copy is the speed applied at the end of Update in both states.
        var speed = this.speed;
        if (this.attacking)
        {
            // we dont want to follow the player in the y axis
            var playerPoint = this.playerObject.transform.position;
            playerPoint.y = this.transform.position.y;
            // Levelling the look target to its own height keeps the enemy from tilting up or down
            // toward the player.
            this.transform.LookAt(playerPoint);
            var direction = this.playerObject.transform.localPosition -
                            this.transform.localPosition;
            // The limit is (2*maxDistance) squared; with maxDistance 30 this is 3600, so attacking
            // stops beyond 60 units.
            if (direction.sqrMagnitude >
                2 * this.maxDistance * 2 * this.maxDistance)
            {
                this.attacking = false;
            }
            else
            {
                // if you are attacking and you can see your player, shoot
                this.shootTime -= Time.deltaTime;
                if (this.shootTime <= 0)
                {
                    this.shootTime = this.shoot;
                    // The ray only reaches maxDistance, so between 30 and 60 units it keeps facing
                    // and counting down but does not fire.
                    if (this.attacking &&
                        Physics.Raycast
                            (this.transform.position, direction, out hit,
                                this.maxDistance))
                        // shoot raycast to decide if we are, in fact, seeing the player
                    {
                        // It fires only if the first thing the ray hits is the player, so walls
                        // block the shot while the timer still resets.
                        if (hit.collider.gameObject == this.playerObject)
                        {
                            var newProjectile = (GameObject) Instantiate
                                (this.projectile,
                                    new Vector3
                                        (this.transform.position.x,
                                            this.transform.position.y,
                                            this.transform.position.z),
                                    this.transform.rotation);
                            Physics.IgnoreCollision
                                (newProjectile.collider, this.collider);
                        }
                    }
                }
            }
        }
        else
        {
            // Acquiring needs the player within maxDistance (900 squared, 30 units), while losing
            // them needs 60, so the enemy does not switch states at a single boundary.
            var sqrMaxDistance = this.maxDistance * this.maxDistance;

            // obtain direction
            var relDirection = this.playerObject.transform.localPosition -
                               this.transform.localPosition;

            // conditions
            var withinMaxDist =
                relDirection.sqrMagnitude <
                sqrMaxDistance;

            // if he's close enough
            if (withinMaxDist &&
                Physics.Raycast
                    (this.transform.position, relDirection, out hit,
                        this.maxDistance) &&
                hit.collider.gameObject == this.playerObject)
            {
                this.attacking = true; // maybe turn on some alert thingy mabob
            }
        }

        // The wander timer keeps running while attacking, but the heading is only re-randomized
        // while wandering.
        this.wanderTime -= Time.deltaTime;
        if (this.wanderTime <= 0)
        {
            this.wanderTime = this.wander;

            // random change of direction
            if (!this.attacking)
            {
                var tempX = this.transform.rotation.x;
                var tempZ = this.transform.rotation.z;
                this.transform.rotation =
                    Random.rotation;
                var rotationX = this.transform.rotation;
                rotationX.x = tempX;
                this.transform.rotation = rotationX;
                var rotationZ = this.transform.rotation;
                rotationZ.z = tempZ;
                this.transform.rotation = rotationZ;
            }
        }

        // Velocity follows forward each frame; while attacking, forward points at the player, so
        // the enemy moves toward them.
        this.rigidbody.velocity = speed * this.transform.forward;
    }

    public virtual void ApplyDamage(float damage)
    {
        // The damage value is ignored; being hit spawns a projectile from this enemy's position
        // and facing.
        var newProjectile = (GameObject) Instantiate
            (this.projectile, new Vector3
                    (this.transform.position.x, this.transform.position.y,
                        this.transform.position.z),
                this.transform.rotation);
        Physics.IgnoreCollision(newProjectile.collider, this.collider);
    }
}
