/*
 * Forwards SellWeapon and DestroyEffect to its SellEffect.
 */
using UnityEngine;

public class SellEffectAnim : MonoBehaviour 
{
	public SellEffect sellEffect;
	
	public void SellWeapon()
	{
		sellEffect.SellWeapon();
	}
	
	public void DestroyEffect()
	{
		sellEffect.DestroyEffect();
	}
}
