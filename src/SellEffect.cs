/*
 * Runs the turret-selling effect in the same way as building. Run marks SceneManager busy and
 * plays the animation and sound. SellEffectAnim forwards SellWeapon and DestroyEffect here, and
 * DestroyEffect clears the flag.
 */
using UnityEngine;

public class SellEffect : Effect {
	
	public Weapon weapon;
	public GameObject anim;
	
	public void SellWeapon()
	{
		SceneManager.Instance.SellTurret();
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
