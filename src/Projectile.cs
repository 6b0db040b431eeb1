/*
 * Base projectile. Weapons call Init right after spawning it. Its first qualifying collision sends
 * DoDamage to the struck root object, and it removes itself ten seconds after Start.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {
    protected float damage = 0;
    protected float projectileSpeed = 0;
    protected float areaOfEffect = 0;
    protected float instTime = 0;
    protected bool firstHit = true;
    protected float lifeTime = 1;

	protected virtual void Start()
	{
		instTime = Time.time;
	}
	
	public void Init(float damage, float speed, float area)
	{
		this.damage = damage;
		this.projectileSpeed = speed;
		this.areaOfEffect = area;
	}
	
	protected virtual void FixedUpdate ()
    {
        if(Time.time > instTime + 10.0f)
        {
            Destroy(gameObject);
        }
    }
	
    protected virtual void OnCollisionEnter(Collision collision)
    {
        if (firstHit)
        {
            // Hits on other projectiles are ignored so that overlapping shots do not consume each
            // other.
            if(collision.gameObject.transform.root.GetComponent<Projectile>() == null)
            {
                // DontRequireReceiver lets hits on objects without DoDamage pass silently.
                collision.gameObject.transform.root.SendMessage("DoDamage", damage, SendMessageOptions.DontRequireReceiver);
                firstHit = false;
                Destroy(gameObject, 1.0f);
            }
        }
    }
}
