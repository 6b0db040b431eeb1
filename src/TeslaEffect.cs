using UnityEngine;

/// <summary>
/// Run only switches on this object's emitter. Nothing here stops or destroys it.
/// </summary>
public class TeslaEffect : Effect {
	
	public override void Run() 
	{	
		particleEmitter.emit = true;
	}
}
