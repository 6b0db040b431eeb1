/*
 * Picks one of three frames of its texture by offset: disabled at (0,0), unselected at (0,0.5) and
 * selected at (0.5,0.5).
 */
using UnityEngine;

public class GUIButtonNextWave : MonoBehaviour
{
	public void Unselect()
	{
		renderer.material.mainTextureOffset = new Vector2(0, 0.5f);
	}
	
	public void Select()
	{
		renderer.material.mainTextureOffset = Vector2.one * 0.5f;
	}
	
	public void Disable()
	{
		renderer.material.mainTextureOffset = Vector2.zero;
	}
}
