/*
 * Runs the turret-building effect. Run marks SceneManager as busy and plays the animation and
 * sound. BuildEffectAnim forwards BuildWeapon and DestroyEffect here, and DestroyEffect clears the
 * busy flag.
 */
using UnityEngine;

public class BuildEffect : Effect {
	
	public WeaponUtils.WeaponType weaponType;
	public GameObject anim;
	
	public void BuildWeapon()
	{
		SceneManager.Instance.BuildTurret(weaponType);
	}
	
	public override void Run() 
	{	
		SceneManager.Instance.IsWorkingOnTurret = true;
		anim.animation.Play();
		SoundManager.Instance.PlayBuildEffectSound();
	}
	
	public override void DestroyEffect() 
	{	
		base.DestroyEffect();
		SceneManager.Instance.IsWorkingOnTurret = false;
	}
}
