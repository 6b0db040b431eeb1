/*
 * Forwards the upgrade steps and destruction from the animated child to its UpgradeEffect, which
 * must be assigned.
 */
using UnityEngine;

public class UpgradeEffectAnim : MonoBehaviour 
{
	public UpgradeEffect upgradeEffect;

	public void UpgradeWeapon()
	{
		upgradeEffect.UpgradeWeapon();
	}

	public void UpgradeDone()
	{
		upgradeEffect.UpgradeDone();
	}

	public void DestroyEffect()
	{
		upgradeEffect.DestroyEffect();
	}
}
