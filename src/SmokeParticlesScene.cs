/*
 * Gives the particle emitter one random lifetime between 5 and 10 seconds, then prewarms it.
 */
using UnityEngine;

public class SmokeParticlesScene : MonoBehaviour
{
	void Start()
	{
		float start = Random.Range(5f, 10f);
		particleEmitter.minEnergy = start;
		particleEmitter.maxEnergy = start;
		
		// Runs one 0.99-second step per started second of lifetime: a lifetime of 7.3 gives steps
		// for i = 0..7, which is 8 steps.
		for(int i=0;i<particleEmitter.maxEnergy;i++)
		{
			particleEmitter.Simulate(0.99f);
		}
	}
}
