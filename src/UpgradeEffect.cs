/*
 * Runs the upgrade effect on one weapon. Run marks SceneManager and the weapon as busy.
 * UpgradeWeapon applies the upgrade and UpgradeDone clears the weapon's flag. DestroyEffect
 * removes the object and clears the scene flag.
 */
using UnityEngine;

public class UpgradeEffect : Effect {

	public Weapon weapon;
	public GameObject anim;

	public void UpgradeWeapon()
	{
		weapon.Upgrade();
	}

	public void UpgradeDone()
	{
		weapon.SetIsWorking(false);
	}

	public override void Run()
	{
		SceneManager.Instance.IsWorkingOnTurret = true;
		weapon.SetIsWorking(true);
		anim.animation.Play();
		SoundManager.Instance.PlayBuildEffectSound();
	}

	public override void DestroyEffect()
	{	
		base.DestroyEffect();
		SceneManager.Instance.IsWorkingOnTurret = false;
	}
}
