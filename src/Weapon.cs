/*
 * Base turret behaviour. Unless the weapon is a preview or paused by SetIsWorking(true), Update
 * keeps or replaces currentTarget in CheckTarget. OrientWeapon then turns base and breech toward a
 * lead point from PredictTime, and Fire runs once isOriented is true. Subclasses share
 * currentTarget, isOriented and nextFireTime and override Fire, OrientWeapon or Update. Upgrade
 * and SetWeaponLevel change the stats and the visible level parts.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
    public const float TURRET_ROTATE_SPEED = 150.0f;//degrees per second
	public const float TARGETTING_ERROR = 3.0f;//degrees
	
	public const float TESLA_EFFECT_TIME = 3.0f; //tesla arc effect
    
    public WeaponUtils.WeaponType weaponType;

    public float damage = 1.0f;
	
    public float maxDistance = 1.0f;
	
    public float minDistance = 0.0f;
	
    public float areaOfEffect = 0;
	
	public int cost = 1000;
	
	public float minAngle = -90;
	
	public float maxAngle = 90;
	
    public bool canTargetAirUnits = false;

    public float fireRate = 5000.0f; //miliseconds between shots

    public GameObject projectile;

    public Transform projectileSpawnPosition;

    public float projectileSpeed = 500.0f;

    public int projectileNumber = 3;

    public float projectileFriquency = 0.2f; //multiple projectiles

    public bool canTargetGroundUnits = true;

    protected Unit currentTarget;

    /// <summary>
    /// Cleared whenever the target is replaced and at the start of each orientation pass; only
    /// orientation code sets it true.
    /// </summary>
    protected bool isOriented;

    /// <summary>
    /// Time.time after which the next shot or burst may start; fireRate 5000 puts it 5 s ahead.
    /// </summary>
    protected float nextFireTime;

    public float turretRotationModifier = 1.0f;

    public GameObject weaponBase;
    public GameObject weaponBreech;//barrel possition

    public GameObject level2Part;
    public GameObject level3Part;

    public int weaponLevel = 1;
	
    public bool IsPreviewWeapon
    {
        get { return isPreviewWeapon; }
        set { isPreviewWeapon = value; }
    }

    /// <summary>
    /// True only on a frame where the base Fire spawned a projectile; subclasses read it after
    /// calling base.Fire.
    /// </summary>
    protected bool playAnimation = false;

    public int WeaponLevel
    {
        get { return weaponLevel; }
    }

    public int upgrade_cost_1 = 1000;
    public int upgrade_cost_2 = 1000;
    public int upgrade_damage_1 = 1;
    public int upgrade_damage_2 = 1;
    public int upgrade_fire_rate_1 = 5000;
    public int upgrade_fire_rate_2 = 5000;

    public TurretPlace turretPlace;

    public GameObject nearRange;
    public GameObject farRange;

    private bool isPreviewWeapon = false;
	
	private bool isWorking = false;
	
	public Transform cameraView;
	public Transform cameraViewTarget;

    protected virtual void Start()
    {
        SetWeaponLevel(weaponLevel);
    }
   

    protected virtual void Update()
    {
        if (!isPreviewWeapon && !isWorking)
        {
            CheckTarget();
            if (currentTarget != null)
            {
                OrientWeapon();
                if (isOriented)
                {
                    Fire();
                }
            }
        }
    }

    protected void CheckTarget()
    {
        if (currentTarget != null)
        {
            if (currentTarget.health <= 0)
            {
                currentTarget = SceneManager.Instance.GetNearUnit(this);
                isOriented = false;
            }
            else
            {
                // Squared distance avoids a square root. The target is dropped when it leaves the
                // ring between the two ranges: with min 5 and max 20, dst must stay between 25 and
                // 400.
                float dst = (currentTarget.gameObject.transform.position - this.transform.position).sqrMagnitude;
                if (dst > maxDistance * maxDistance || dst < minDistance * minDistance)
                {
                    currentTarget = SceneManager.Instance.GetNearUnit(this);
                    isOriented = false;
                }
            }
        }
        else
        {
            currentTarget = SceneManager.Instance.GetNearUnit(this);
            isOriented = false;
        }
    }

    public bool CanFireAtUnit(Unit unit)
    {
        // The type test passes when either flag matches. A ground-only weapon (air false, ground
        // true) accepts a unit whose IsAirUnit is false and rejects one flagged air true, ground
        // false.
        float dst = (unit.transform.position - transform.position).magnitude;
        return  dst >= minDistance && dst <= maxDistance &&
                (unit.IsAirUnit == canTargetAirUnits || unit.IsGroundUnit == canTargetGroundUnits);
    }

    protected virtual void Fire()
    {
        // Reset on each call so the flag reflects only this frame.
        playAnimation = false;
        if (Time.time > nextFireTime && isOriented)
        {
            GameObject instance = (GameObject)Instantiate(projectile, projectileSpawnPosition.position, Quaternion.identity);
            Projectile projScript = instance.GetComponent<Projectile>();
            projScript.Init(damage, projectileSpeed, areaOfEffect);
            instance.transform.forward = weaponBreech.transform.forward;
            instance.rigidbody.AddForce(weaponBreech.transform.forward * projectileSpeed, ForceMode.VelocityChange);
            audio.PlayOneShot(audio.clip, SoundManager.Instance.SoundVolume);
            nextFireTime = Time.time + fireRate / 1000.0f;
            playAnimation = true;
        }
    }

    protected virtual void OrientWeapon()
    {
        isOriented = false;
        if (currentTarget != null)
        {
            float timeToTarget = PredictTime();
            Vector3 newForward;
            Vector3 predictedTarget;
            // Ground units are aimed one unit above their position, air units at it.
            Vector3 verticalOffset = Vector3.up;
            if (currentTarget.IsAirUnit)
            {
                verticalOffset = Vector3.zero;
            }
			
			predictedTarget = verticalOffset + 
                currentTarget.transform.position +
                (currentTarget.transform.forward * currentTarget.CurrentSpeed * timeToTarget);

            newForward = predictedTarget - weaponBase.transform.position;
            newForward.y = 0;
            newForward.Normalize();
            // The yaw step is capped per frame: modifier 1 at 150°/s with deltaTime 0.02 allows
            // 3°.
            weaponBase.transform.forward = Vector3.RotateTowards(
                weaponBase.transform.forward,
                newForward,
                Mathf.Deg2Rad * turretRotationModifier * Weapon.TURRET_ROTATE_SPEED * Time.deltaTime,
                0);

            newForward = predictedTarget - weaponBreech.transform.position;
            Vector3 newForward2 = newForward;
            newForward2.y = 0;
            newForward.Normalize();
            newForward2.Normalize();
            // Pitch is the angle between the aim direction and its horizontal projection. It is
            // negated for a target above, because a negative local x rotation tilts forward
            // upward.
            float newAngle = Vector3.Angle(newForward2, newForward);
            if(newForward.y>0)
            {
                newAngle = -newAngle;
            }
            float oldAngle = weaponBreech.transform.localEulerAngles.x;
            // MoveTowardsAngle handles wraparound, since localEulerAngles reports −10 as 350.
            newAngle = Mathf.MoveTowardsAngle(oldAngle,newAngle , turretRotationModifier * Weapon.TURRET_ROTATE_SPEED * Time.deltaTime);
		
            // Writing the whole vector zeroes local y and z, so the breech only pitches relative
            // to its parent.
            weaponBreech.transform.localEulerAngles = Vector3.right * newAngle;

            // Oriented once the breech points within 3 degrees of the lead point.
            if (Vector3.Angle(weaponBreech.transform.forward, newForward) <= Weapon.TARGETTING_ERROR)
            {
                isOriented = true;
            }
        }
    }

    /// <summary>
    /// Level 1 hides both parts, level 2 shows level2Part, and level 3 or above shows both.
    /// </summary>
    public virtual void SetWeaponLevel(int level)
    {
        level2Part.active = level >= 2;
        level3Part.active = level >= 3;
    }
	
	/// <summary>
	/// Acts only at levels 1 and 2; at level 3 nothing changes. Damage and fireRate are replaced by
	/// the upgrade values, not added to, while cost grows: 1000 plus upgrade_cost_1 of 1000 gives
	/// 2000.
	/// </summary>
	public void Upgrade()
	{
		if(weaponLevel == 1)
		{
			SceneManager.Instance.GetLevelInfo.treasure -= upgrade_cost_1;
			cost += upgrade_cost_1;
			damage = upgrade_damage_1;
			fireRate = upgrade_fire_rate_1;
			this.weaponLevel ++;
	        SetWeaponLevel(weaponLevel);
		}
		else if(weaponLevel == 2)
		{
			SceneManager.Instance.GetLevelInfo.treasure -= upgrade_cost_2;
			cost += upgrade_cost_2;
			damage = upgrade_damage_2;
			fireRate = upgrade_fire_rate_2;
			this.weaponLevel ++;
	        SetWeaponLevel(weaponLevel);
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = new Color(1, 0.75f, 0, 1);
		Gizmos.DrawWireSphere(transform.position, minDistance);
		Gizmos.DrawWireSphere(transform.position, maxDistance);
	}
	
	void OnDrawGizmosSelected()
	{
		// Always adds Vector3.up, so for air units the cube sits one unit above the point
		// OrientWeapon aims at.
		if(currentTarget!=null)
		{
			float predictTime = PredictTime();
			Gizmos.color = new Color(1.0f, 0.75f, 0.5f, 0.5f);
			
			Gizmos.DrawCube(Vector3.up + currentTarget.transform.position +
	                (currentTarget.transform.forward * currentTarget.CurrentSpeed * predictTime), Vector3.one * 1.5f);
			
			Gizmos.color = new Color(1.0f, 0.75f, 0.5f, 1f);
			
			Gizmos.DrawWireCube(Vector3.up + currentTarget.transform.position +
	                (currentTarget.transform.forward * currentTarget.CurrentSpeed * predictTime), Vector3.one * 1.5f);
		}
	}

    /// <summary>
    /// Solves (v²/u² − 1)s² − 2d·cosθ·s − d² = 0 for the target's travel s, with projectile path
    /// v·t, target path s = u·t, current distance d and θ between the target's heading and the
    /// weapon-to-target line, then returns t = s/u. Example with v=10, u=5, d=30 and the target
    /// moving straight away: delta 3, bb 60, res 14400, s=(60+120)/6=30, t=6, both paths reaching
    /// 60. With no real non-negative root it returns 0, aiming at the current position. Gravity is
    /// not taken into account.
    /// </summary>
    protected float PredictTime()
    {
        float dst = (transform.position - currentTarget.transform.position).magnitude;
        float angle = Vector3.Angle(currentTarget.transform.forward, (currentTarget.transform.position - transform.position));
        angle = Mathf.Cos(angle* Mathf.Deg2Rad);
        float v = projectileSpeed;
        float u = currentTarget.CurrentSpeed;
		
        // A target standing still is aimed at directly; if v equals u, delta is 0 and the division
        // is undefined.
        if (u == 0)
            return 0.0f;
        float delta = (v * v) / (u * u) - 1;
        float bb = 2.0f * dst * angle;
        float ac = -dst*dst;
        float res = bb * bb - 4 * delta * ac;
        if (res >= 0)
        {
            float t = (bb + Mathf.Sqrt(res)) / (2 * delta);
            if(t<0)
            {
                t = (bb - Mathf.Sqrt(res)) / (2 * delta);
            }
            if(t<0)
            {
                return 0.0f;
            }
            return t / u;
        }
        return 0.0f;
    }


    /// <summary>
    /// Flattens both range markers to y = 0 and scales them to the diameter, twice the range. The
    /// near marker appears only when minDistance is above zero.
    /// </summary>
    public void ShowRanges()
    {
        Vector3 pos = farRange.transform.position;
        pos.y = 0;
        farRange.transform.position = pos;
		
		pos = nearRange.transform.position;
        pos.y = 0;
        nearRange.transform.position = pos;
		
        farRange.transform.localScale = Vector3.one * maxDistance*2;
        nearRange.transform.localScale = Vector3.one * minDistance*2;
        farRange.SetActiveRecursively(true);
        nearRange.SetActiveRecursively(minDistance>0);
    }

    public void HideRanges()
    {
        farRange.SetActiveRecursively(false);
        nearRange.SetActiveRecursively(false);
    }
	
	/// <summary>
	/// While true, Update skips targeting, orientation and firing.
	/// </summary>
	public void SetIsWorking(bool flag)
	{
		isWorking = flag;
	}
}
