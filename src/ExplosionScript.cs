/*
 * On spawn, pushes every rigidbody within explosionRadius away and sends damage that falls off
 * with distance, then removes itself after explosionTime seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class ExplosionScript : MonoBehaviour
{
    public float explosionRadius = 5.0f;
    public float explosionPower = 10.0f;
    public float explosionDamage = 100.0f;
    public float explosionTime = 1.0f;
    public virtual void Start()
    {
        var explosionPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, explosionRadius);
        for (int i = 0; i < colliders.Length; i++)
        {
            Collider hit = colliders[i];
            if (!hit)
                continue;
            if (hit.rigidbody)
            {
                // The final argument lifts the force's origin by 3 units, so bodies are also
                // thrown upward.
                hit.rigidbody.AddExplosionForce(explosionPower, explosionPos, explosionRadius, 3.0f);
                Vector3 closestPoint = hit.rigidbody.ClosestPointOnBounds(explosionPos);
                float distance = Vector3.Distance(closestPoint, explosionPos);
                // With radius 5, a body whose nearest bounds point is 2 away gets 1 - 0.4 = 0.6,
                // or 60 damage at the default 100. At the edge or beyond it gets 0.
                float hitPoints = 1.0f - Mathf.Clamp01(distance / explosionRadius);
                hitPoints *= explosionDamage;
                // Receivers without ApplyDamage are ignored rather than raising an error.
                hit.rigidbody.transform.SendMessageUpwards("ApplyDamage", hitPoints, SendMessageOptions.DontRequireReceiver);
            }
        }

        Destroy(gameObject, explosionTime);
    }
}
