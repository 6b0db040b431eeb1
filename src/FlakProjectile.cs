/*
 * Flak shell that follows the same area-damage path as the artillery shell, but damages only air
 * units and shows the flak effect. In the editor it outlines its blast radius.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlakProjectile : Projectile {
    private SortedList<int, Unit> unitsHit = new SortedList<int, Unit>();
    
    
    protected override void OnCollisionEnter(Collision collision)
    {
        if (firstHit)
        {
            Vector3 collisionPoint = collision.contacts[0].point;
            EffectManager.Instance.ShowFlakEffect(collisionPoint);
            Collider[] hitColliders = Physics.OverlapSphere(collisionPoint, areaOfEffect);
            foreach(Collider c in hitColliders)
            {
                Unit unit = c.gameObject.transform.root.GetComponent<Unit>();
                if(unit!=null && unit.IsAirUnit)
                {
                    // One entry per unit, even when several of its colliders overlap the sphere.
                    if (!unitsHit.ContainsKey(unit.gameObject.GetInstanceID()))
                    {
                        unitsHit.Add(unit.gameObject.GetInstanceID(), unit);
                    }
                }
            }
            for(int i=0;i<unitsHit.Values.Count;i++)
            {
                float hitRatio = (areaOfEffect - (unitsHit.Values[i].Position - collisionPoint).magnitude) / areaOfEffect;
                hitRatio = Mathf.Clamp(hitRatio, 0.0f, 1.0f);
                unitsHit.Values[i].DoDamage(damage * hitRatio);
            }
        }
        firstHit = false;
        // Reached on any first collision, so the shell is spent even when nothing in range is an
        // air unit.
        Destroy(gameObject);
    }
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, areaOfEffect);
		Gizmos.color = Color.green;
		// The cast requires the collider to be a SphereCollider, and the green sphere is half its
		// radius.
		Gizmos.DrawWireSphere(transform.position, ((SphereCollider)(collider)).radius/2.0f);
	}
}
