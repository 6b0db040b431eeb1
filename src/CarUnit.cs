using UnityEngine;
using System.Collections;

public class CarUnit : GroundUnit
{
	public GameObject[] wheels;
	private bool animateDissolve;
	private float dissolveStrength = 1;
	
    protected override void Start()
    {
        base.Start();
		
		if(!isDestoyed)
		{
        	for(int i = 0; i < wheels.Length; i++)
        	{
            	wheels[i].animation["RotateWheel"].speed = currentSpeed / 5f;
        	}
		}
    }
    
    protected override void Update()
    {
		if(animateDissolve && dissolveStrength > 0)
		{
			renderer.material.SetFloat("_DissolveStrength", dissolveStrength);
			for(int i = 0; i < wheels.Length; i++)
			{
				wheels[i].renderer.material.SetFloat("_DissolveStrength", dissolveStrength);
			}
			dissolveStrength -= 0.65f * Time.deltaTime;
		}
        base.Update();
	}
	
	public override void DestroyAnimation()
	{
		base.DestroyAnimation();
		
		for(int i = 0; i < wheels.Length; i++)
		{
			wheels[i].animation.Stop("RotateWheel");
		}
		
		EffectManager.Instance.ShowUnitExplosionEffect(transform.position + Vector3.up);
		
		float randomTiling = Random.Range(0f, 0.5f);
		float randomCutoff = Random.Range(0f, 0.2f);
		float randomIsDestroyed = Random.Range(0f, 0.2f);
		
		renderer.material.SetTextureOffset("_DissolveTex", Vector2.one * randomTiling);
		renderer.material.SetFloat("_Cutoff", randomCutoff);
		renderer.material.SetFloat("_IsDestroyed", randomIsDestroyed);
		
		for(int i = 0; i < wheels.Length; i++)
		{
			wheels[i].renderer.material.SetTextureOffset("_DissolveTex", Vector2.one * randomTiling);
			wheels[i].renderer.material.SetFloat("_Cutoff", randomCutoff);
			wheels[i].renderer.material.SetFloat("_IsDestroyed", randomIsDestroyed);
		}
		
		for(int i = 0; i < smoke.Length; i++)
		{
			smoke[i].emit = false;
		}
		
		StartCoroutine(Dissolve());
	}
	
	private IEnumerator Dissolve()
	{
		yield return new WaitForSeconds(3);
		animateDissolve = true;
	}

#if UNITY_EDITOR
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireCube(unitTransform.TransformPoint(border1v), Vector3.one * 0.5f);
		
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(unitTransform.TransformPoint(border2v), Vector3.one * 0.5f);
		
		if(prevUnit != null)
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawWireCube(prevUnit.transform.position, Vector3.one);
	
			Gizmos.color = Color.green;
			Gizmos.DrawWireCube(prevUnit.transform.TransformPoint(prevUnit.border1v), Vector3.one * 0.5f);
	
			Gizmos.color = Color.red;
			Gizmos.DrawWireCube(prevUnit.transform.TransformPoint(prevUnit.border2v), Vector3.one * 0.5f);
		}
		
		if(nextUnit != null)
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireCube(nextUnit.transform.position, Vector3.one);
	
			Gizmos.color = Color.green;
			Gizmos.DrawWireCube(nextUnit.transform.TransformPoint(nextUnit.border1v), Vector3.one * 0.5f);
	
			Gizmos.color = Color.red;
			Gizmos.DrawWireCube(nextUnit.transform.TransformPoint(nextUnit.border2v), Vector3.one * 0.5f);
		}
	}
#endif
}
