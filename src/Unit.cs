/*
 * Base behaviour for every moving enemy. Each frame, while the unit is not destroyed, it advances
 * through SceneManager's waypoints and sets its speed from the unit ahead and any tesla slow. It
 * also turns on smoke once at half health. Units are chained through prevUnit and nextUnit, set
 * from outside, and SceneManager identifies them by index. DoDamage and DoTeslaDamage take hits,
 * and subclasses extend DestroyAnimation and add their movement after calling base.Update.
 */
using UnityEngine;

public abstract class Unit : MonoBehaviour
{	
	public UnitUtils.UnitType unitType;
	
	public float maxHealth = 1;
	public float health = 1;
	
	public float speed = 10;
	public float currentSpeed;
	
	protected bool isAirUnit;
	protected bool isGroundUnit = true;
	
	protected Transform currentWayPoint;
	protected int currentWayPointIndex = 0;
	/// <summary>
	/// Stays -1 until assigned; it is passed to SceneManager.KillUnit when the unit reaches the end
	/// or dies.
	/// </summary>
	protected int index = -1;
	
	public int cost;
	
	protected Unit prevUnit;
	protected Unit nextUnit;	
	
	public Vector3 border1v;
	public Vector3 border2v;
	
	public ParticleEmitter[] smoke;
	
	public float minDistanceToPrevUnit = 3;
	
	protected float teslaTimeStart;
	protected float teslaEffectStrength = 1;
	protected bool isTeslaEffectOn;
	
	protected bool isPrevUnitSlower;
	
	public bool isDestoyed;
	private bool isSmoking;
	
	protected Transform unitTransform;
	protected Rigidbody unitRigidbody;
	
	public float CurrentSpeed
	{
		get
		{
			return currentSpeed;
		}
	}
	
	public bool IsAirUnit
	{
		get
		{
			return isAirUnit;
		}
		
		set
		{
			isAirUnit = value;
		}
	}
	
	public bool IsGroundUnit
	{
		get
		{
			return isGroundUnit;
		}
		
		set
		{
			isGroundUnit = value;
		}
	}
	
	public int CurrentWayPointIndex
	{
		get
		{
			return currentWayPointIndex;
		}
		
		set
		{
			currentWayPointIndex = value;
		}
	}
	
	public int Index
	{
		get
		{
			return index;
		}
		
		set
		{
			index = value;
		}
	}
	
	public Unit PrevUnit
	{
		get
		{
			return prevUnit;
		}
		
		set
		{
			prevUnit = value;
		}
	}
	
	public Unit NextUnit
	{
		get
		{
			return nextUnit;
		}
		
		set
		{
			nextUnit = value;
		}
	}
	
	public Vector3 Position
	{
		get
		{
			return unitTransform.position;
		}
	}
	
	protected virtual void Awake()
	{
		unitTransform = transform;
		unitRigidbody = rigidbody;
	}
	
    protected virtual void Start()
    {
		audio.volume = SoundManager.Instance.SoundVolume;
    	currentSpeed = speed;
    }
    
    protected virtual void Update()
    {
		if(!isDestoyed)
		{
		    CheckWayPoint();
			CheckSpeed();
			if(!isSmoking)
			{
	    		CheckSmoke();
			}
		}
    }
    
    protected void CheckWayPoint()
    {
        // With no waypoint and index 0, the unit has not started yet: it fetches its first
        // waypoint and turns to face it at once.
        if(currentWayPoint == null && currentWayPointIndex == 0)
        {
            currentWayPoint = SceneManager.Instance.GetFirstWayPoint(this);
			unitTransform.forward = (currentWayPoint.position - unitTransform.position).normalized;
        }

        if(currentWayPoint != null)
        {
            // Compares squared distances, so no square root is taken. An end point removes the
            // unit and costs a life; any other waypoint leads to the next one.
            if(Vector3.SqrMagnitude(unitTransform.position - currentWayPoint.position) < WayPoint.WAY_POINT_CHECK_DISTANCE * WayPoint.WAY_POINT_CHECK_DISTANCE)
            {
                WayPoint wayPoint = currentWayPoint.gameObject.GetComponent<WayPoint>();
                
                if(wayPoint.isEndPoint)
                {
                    SceneManager.Instance.KillUnit(index);
					SceneManager.Instance.KillLife();
                }
                else
                {
                    currentWayPoint = SceneManager.Instance.GetNextWayPoint(this);
                }
            }
		}
    }
    
	protected virtual void CheckSpeed()
	{
		if(prevUnit != null)
		{
			// If the gap from this unit's border1v to the border2v of the unit ahead is at most
			// minDistanceToPrevUnit, the unit follows at 75% of that unit's speed, capped at its
			// own: 8 ahead with its own speed 10 gives 6.
			if(Vector3.SqrMagnitude((prevUnit.unitTransform.TransformPoint(prevUnit.border2v) - unitTransform.TransformPoint(border1v))) <= minDistanceToPrevUnit * minDistanceToPrevUnit)
			{
				currentSpeed = prevUnit.currentSpeed * 0.75f;
				if(currentSpeed > speed)
				{
					currentSpeed = speed;
				}
			}
			else
			{
				currentSpeed = speed;
			}
			
			if(isTeslaEffectOn)
			{
				// The slow is applied after the follow rule, so 6 with a strength of 0.4 gives
				// 2.4.
				currentSpeed *= teslaEffectStrength;
			}
		}
		else
		{
			currentSpeed = speed;
		
			if(isTeslaEffectOn)
			{
				currentSpeed *= teslaEffectStrength;
			}
		}
		
		// The slow ends TESLA_EFFECT_TIME seconds after the last tesla hit; speed is recomputed
		// every frame, so the reset restores full speed on the next check.
		if(teslaTimeStart < Time.time - Weapon.TESLA_EFFECT_TIME)
		{
			isTeslaEffectOn = false;
			teslaEffectStrength = 1;
		}
	}
	
	private void CheckSmoke()
	{
		if(health <= maxHealth * 0.5f && !isSmoking)
		{
			for(int i = 0; i < smoke.Length; i++)
			{
				smoke[i].emit = true;
			}
			isSmoking = true;
		}
	}
    
	public virtual void DestroyAnimation()
	{
		rigidbody.isKinematic = false;
	}
	
	public void DoDamage(float damage)
	{
		// Ignoring hits after death means the reward and KillUnit happen only once.
		if(isDestoyed)
		{
			return;
		}
		
		health -= damage;
		
		if(health <= 0)
		{
			isDestoyed = true;
			
			if(audio != null)
			{
				audio.Stop();
			}
			
			SceneManager.Instance.AddMoney(cost);
			SceneManager.Instance.KillUnit(index);
		}
	}
	
	public void DoTeslaDamage(float damage)
	{
		if(isGroundUnit)
		{
			teslaTimeStart = Time.time;
			isTeslaEffectOn = true;
			
			// A lower factor means a stronger slow, and only a stronger one replaces the current
			// value: damage 40 gives 0.4, and a later hit of 70 leaves it at 0.4 while resetting
			// the timer.
			if(damage / 100 < teslaEffectStrength)
			{
				teslaEffectStrength = damage / 100;
			}
		}
		
		if(isAirUnit)
		{
			// Air units take direct damage that falls as damage rises: 40 deals 36, and 100 deals
			// 0.
			DoDamage((100 - damage) * 0.6f);
		}
	}
	
	//Get square distance to next way point
	public float SqrDistanceToNextWayPoint()
	{
		if(currentWayPoint != null)
		{
			return Vector3.SqrMagnitude(unitTransform.position - currentWayPoint.position);
		}
		else
		{
			return 1000000000;	//If there are no more way point
		}
	}
}
