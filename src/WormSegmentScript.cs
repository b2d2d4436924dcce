/// <summary>
/// Body segment that chases followObject and stops once it is within followDistance, so the chain
/// keeps its spacing.
/// </summary>
public class WormSegmentScript : UnityEngine.MonoBehaviour
{
    public float speed = 5.0F;
    public float damage = 10;
    public UnityEngine.GameObject followObject;
    public float followDistance = 3;

	// Use this for initialization
    public virtual void Start ()
    {
	
	}

    public virtual void OnCollisionEnter (UnityEngine.Collision collision)
	{
        if (collision.gameObject.tag == "Player")
			// Apply player damage if hit the player
			collision.gameObject.SendMessageUpwards("ApplyPlayerDamage", damage);
		else if (collision.gameObject.name == "WormHead" ||
            collision.gameObject.name == "WormSegment" ||
            collision.gameObject.name == "WormTail")
			// Ignore collision if the two objects / segments hit each other
			UnityEngine.Physics.IgnoreCollision(collision.collider, this.transform.root.collider);
	}
	
	// Update is called every frame
    public virtual void  Update ()
    {
        float seekSpeed = speed;
        UnityEngine.Vector3 motion = new UnityEngine.Vector3();
        UnityEngine.Vector3 destination = this.followObject.transform.position;
        this.transform.LookAt(destination);
        UnityEngine.Vector3 distance = this.transform.position - destination;
	    float sqrDistanceFromSegment = distance.sqrMagnitude;
        // With followDistance 3 the segment moves only while more than 9 squared units away;
        // inside that it stops dead.
        if (sqrDistanceFromSegment > this.followDistance*this.followDistance)
            motion = seekSpeed * this.transform.forward;
        else
            motion = new UnityEngine.Vector3(0,0,0);
        // Calculate motion
  		this.rigidbody.velocity = motion;
    }//end update
	
	public virtual void ChangeSpeed(float newSpeed)
	{
		speed = newSpeed;
	}
}
