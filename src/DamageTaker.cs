/*
 * Keeps hit points for an object hit through ApplyDamage and destroys it at zero or below; when
 * invincible, it ignores any hit of 9000 or less.
 */
using UnityEngine;

[System.Serializable]
public class DamageTaker : MonoBehaviour 
{
	
	public float hitPoints = 100;
	public bool invincible;
		
	public virtual void ApplyDamage(float damage)
	{
		if (hitPoints <= 0) {
			return;
		}
		
		if (invincible && damage <= 9000) 
		{
			return;
		} else
		{
		    hitPoints -= damage;
		    if (hitPoints <= 0) GameObject.Destroy(gameObject);
		}
		
	}
	
	public virtual float getHitPoints() 
	{
		return hitPoints;
	}
}
