/*
 * Base effect whose Run does nothing and whose DestroyEffect removes the GameObject.
 */
using UnityEngine;

public class Effect : MonoBehaviour {
	
	public virtual void DestroyEffect()
	{
		Destroy(this.gameObject);
	}
	
	public virtual void Run()
	{
	}
}
