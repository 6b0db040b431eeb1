using UnityEngine;
using System.Collections;

public class AirUnit : Unit
{
	public GameObject[] propellers;

	private bool animateDissolve;
	private float dissolveStrength = 1;
	
    protected override void Awake()
    {
        base.Awake();
        currentSpeed = speed;
		
		isAirUnit = true;
		isGroundUnit = false;
    }

	protected override void Update()
	{
		if(animateDissolve && dissolveStrength > 0)
		{
			renderer.material.SetFloat("_DissolveStrength", dissolveStrength);
			for(int i = 0; i < propellers.Length; i++)
			{
				propellers[i].renderer.material.SetFloat("_DissolveStrength", dissolveStrength);
			}
			dissolveStrength -= 0.65f * Time.deltaTime;
		}
		
		base.Update();
		
		if(!isDestoyed && currentWayPoint != null)
        {          
            //Move unit towards the current way point
            Vector3 direction = currentWayPoint.position - unitTransform.position;
            direction.Normalize();
            unitTransform.forward = Vector3.RotateTowards(unitTransform.forward, direction, 2 * Time.deltaTime, 1f);
            unitTransform.position = unitTransform.position + (unitTransform.forward * currentSpeed * Time.deltaTime);
        }
        
	}
	
	public override void DestroyAnimation()
	{
		base.DestroyAnimation();
		
		for(int i = 0; i < propellers.Length; i++)
		{
			propellers[i].animation.Stop();
		}
		
		rigidbody.AddForce(transform.forward * currentSpeed * 1.5f, ForceMode.VelocityChange);
		rigidbody.AddTorque(Random.Range(-4, 4), Random.Range(-1, 1), Random.Range(-0.5f, 0.5f), ForceMode.VelocityChange);
		
		EffectManager.Instance.ShowUnitExplosionEffect(transform.position + Vector3.up);
		
		float randomTiling = Random.Range(0f, 0.5f);
		float randomCutoff = Random.Range(0f, 0.2f);
		float randomIsDestroyed = Random.Range(0f, 0.2f);
		
		renderer.material.SetTextureOffset("_DissolveTex", Vector2.one * randomTiling);
		renderer.material.SetFloat("_Cutoff", randomCutoff);
		renderer.material.SetFloat("_IsDestroyed", randomIsDestroyed);
		
		for(int i = 0; i < propellers.Length; i++)
		{
			propellers[i].renderer.material.SetTextureOffset("_DissolveTex", Vector2.one * randomTiling);
			propellers[i].renderer.material.SetFloat("_Cutoff", randomCutoff);
			propellers[i].renderer.material.SetFloat("_IsDestroyed", randomIsDestroyed);
		}
		
		for(int i = 0; i < smoke.Length; i++)
		{
			smoke[i].emit = false;
		}
		
		StartCoroutine(Dissolve());
		
		if(unitType == UnitUtils.UnitType.DIRIGIBLE || unitType == UnitUtils.UnitType.DIRIGIBLE_2 || unitType == UnitUtils.UnitType.DIRIGIBLE_3)
		{
			SoundManager.Instance.PlayDirigibleDownSound();
		}
		else
		{
			SoundManager.Instance.PlayAirDownSound();
		}
	}

	private IEnumerator Dissolve()
	{
		yield return new WaitForSeconds(3);
		animateDissolve = true;
	}
	
	
	#if UNITY_EDITOR

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireCube(transform.TransformPoint(border1v), Vector3.one * 0.5f);
		
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(transform.TransformPoint(border2v), Vector3.one * 0.5f);
	}
	
	#endif
}
