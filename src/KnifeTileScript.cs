using System;

using UnityEngine;

[Serializable]
public class KnifeTileScript : MonoBehaviour
{
    private bool toggle;

    public KnifeTileScript()
    {
    }

    // Use this for initialization
    public virtual void Start()
    {
    }

    // Update is called once per frame
    public virtual void Update()
    {
    }

    // raises the tile and removes the door on first contact
    public virtual void OnCollisionEnter(Collision collision)
    {
        // Fires only once; removing the rigidbody keeps the tile still after it is raised.
        if (!this.toggle)
        {
            this.toggle = true;
            Destroy(this.rigidbody);

            GameObject door;
            // Raises the tile by almost its own height, so it sits just above its start.
            var newY = this.transform.position.y +
                       (this.transform.localScale.y - 0.01F);
            var position = this.transform.position;
            position.y = newY;
            this.transform.position = position;
            door = GameObject.Find("Tiledoor");
            Destroy(door);
        }
    }
}
