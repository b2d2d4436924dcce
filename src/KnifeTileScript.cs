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

            // Raises the tile by almost its own height, so it sits just above its start.
            var position = this.transform.position;
            position.y += this.transform.localScale.y - 0.01F;
            this.transform.position = position;
            Destroy(GameObject.Find("Tiledoor"));
        }
    }
}
