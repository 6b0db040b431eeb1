/*
 * Starts all its emitters, then destroys the object after five seconds.
 */
using UnityEngine;

public class FlakEffect : Effect {

	public ParticleEmitter[] emitters;
	
	public override void Run() 
	{	
		foreach( ParticleEmitter emitter in emitters )
		{
			emitter.emit = true;
		}
		Destroy(this.gameObject, 5f);
	}
}
