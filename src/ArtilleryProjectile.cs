/*
 * Shell that on its first collision shows an explosion and deals falloff damage to every ground
 * unit within areaOfEffect of the contact point, then destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArtilleryProjectile : Projectile {
    /// <summary>
    /// Keyed by root instance ID, so a unit with several colliders inside the sphere is damaged
    /// once.
    /// </summary>
    private SortedList<int, Unit> unitsHit = new SortedList<int, Unit>();
    
    protected override void OnCollisionEnter(Collision collision)
    {
        if (firstHit)
        {
            Vector3 collisionPoint = collision.contacts[0].point;
            EffectManager.Instance.ShowExplosionEffect(collisionPoint);
            Collider[] hitColliders = Physics.OverlapSphere(collisionPoint, areaOfEffect);
            foreach(Collider c in hitColliders)
            {
                Unit unit = c.gameObject.transform.root.GetComponent<Unit>();
                if(unit!=null && unit.IsGroundUnit)
                {
                    if (!unitsHit.ContainsKey(unit.gameObject.GetInstanceID()))
                    {
                        unitsHit.Add(unit.gameObject.GetInstanceID(), unit);
                    }
                }
            }
            for(int i=0;i<unitsHit.Values.Count;i++)
            {
                // Falloff is linear from the unit's Position: with areaOfEffect 10 and a distance
                // of 4 the ratio is 0.6. Clamping gives zero to a unit whose collider reaches the
                // sphere but whose Position lies beyond it.
                float hitRatio = (areaOfEffect - (unitsHit.Values[i].Position - collisionPoint).magnitude) / areaOfEffect;
                hitRatio = Mathf.Clamp(hitRatio, 0.0f, 1.0f);
                unitsHit.Values[i].DoDamage(damage * hitRatio);
            }
        }
        firstHit = false;
        Destroy(gameObject);
    }
}
