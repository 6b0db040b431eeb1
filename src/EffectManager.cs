/*
 * Gives scene-wide access to spawning effects through a static instance set in Awake. Each Show
 * method instantiates a prefab at a position, gets its Effect subclass, and fills in the weapon or
 * weapon type when needed. It then calls Run. Unit explosions reuse one scene emitter instead of
 * creating an object.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {
	
	public GameObject buildEffectPrefab;
	public GameObject upgradeEffectPrefab;
	public GameObject sellEffectPrefab;
	
	public GameObject flakEffectPrefab;
	public GameObject explosionEffectPrefab;

	public ParticleEmitter unitExplosionEffect;
	
	/// <summary>
	/// This is null until Awake runs. A later EffectManager's Awake replaces it.
	/// </summary>
	private static EffectManager instance = null;
	public static EffectManager Instance	
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}
	
	public void ShowUpgradeEffect(Weapon weapon)	
	{
		GameObject go = (GameObject)Instantiate(upgradeEffectPrefab, weapon.transform.position, Quaternion.identity);
		// The prefab must carry the matching component; otherwise GetComponent returns null and
		// the next line throws.
		UpgradeEffect effect = go.GetComponent<UpgradeEffect>();
		effect.weapon = weapon;
		// The weapon is flagged as working before the effect starts. UpgradeEffect.Run sets the
		// same flag again.
		weapon.SetIsWorking(true);
		effect.Run();
	}
	
	public void ShowFlakEffect(Vector3 position)
	{
		GameObject go = (GameObject)Instantiate(flakEffectPrefab, position, Quaternion.identity);
		FlakEffect effect = go.GetComponent<FlakEffect>();
		effect.Run();		
	}
	
	public void ShowElectroEffect()
	{
	
	}
	
	public void ShowExplosionEffect(Vector3 position)
	{
		GameObject go = (GameObject)Instantiate(explosionEffectPrefab, position, Quaternion.identity);
		ExplosionEffect effect = go.GetComponent<ExplosionEffect>();
		effect.Run();		
	}
	
	public void ShowBuildEffect(Vector3 position, WeaponUtils.WeaponType weaponType)
	{
		GameObject go = (GameObject)Instantiate(buildEffectPrefab, position, Quaternion.identity);
		BuildEffect effect = go.GetComponent<BuildEffect>();
		effect.weaponType = weaponType;
		effect.Run();
	}
	
	public void ShowSellEffect(Weapon weapon)	
	{
		GameObject go = (GameObject)Instantiate(sellEffectPrefab, weapon.transform.position, Quaternion.identity);
		SellEffect effect = go.GetComponent<SellEffect>();
		effect.weapon = weapon;
		weapon.SetIsWorking(true);
		effect.Run();
	}
	
	public void ShowUnitExplosionEffect(Vector3 position)
	{
		// The shared emitter is moved to the spot and emits one burst, so overlapping explosions
		// share a single emitter.
		unitExplosionEffect.transform.position = position;
		unitExplosionEffect.Emit();
	}
}
