/*
 * Forwards BuildWeapon and DestroyEffect from the animated child to its BuildEffect.
 */
using UnityEngine;

public class BuildEffectAnim : MonoBehaviour 
{
	public BuildEffect buildEffect;
	
	public void BuildWeapon()
	{
		buildEffect.BuildWeapon();
	}
	
	public void DestroyEffect()
	{
		buildEffect.DestroyEffect();
	}
}
