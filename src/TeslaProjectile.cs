/*
 * Lightning bolt: on its first collision it draws a line from the muzzle to the contact point and
 * deals tesla damage, then vanishes after 0.1 s.
 */
using UnityEngine;

public class TeslaProjectile : Projectile {
    public LineRenderer lineRenderer;
    public Vector3 startPosition;
	    
	protected override void OnCollisionEnter(Collision collision)
    {
        if (firstHit)
        {
            lineRenderer.SetPosition(0, startPosition);

            // Looks on the struck object itself, not on its root.
            Unit unitComponent = collision.gameObject.GetComponent<Unit>();
            lineRenderer.SetPosition(1, collision.contacts[0].point);
			if(unitComponent!=null)
			{
            	unitComponent.DoTeslaDamage(damage);
			}
            lineRenderer.enabled = true;
        }
        firstHit = false;
        Destroy(gameObject, 0.1f);
    }
}
