/*
 * Starts all its emitters, then destroys the object after seven seconds.
 */
using UnityEngine;

public class ExplosionEffect : Effect {
	
	public ParticleEmitter[] emitters;
	
	public override void Run() 
	{	
		foreach( ParticleEmitter emitter in emitters )
		{
			emitter.emit = true;
		}
		Destroy(this.gameObject, 7f);
	}
}
