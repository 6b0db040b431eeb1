/*
 * Switches between the left and right halves of its texture on Unselect and Select.
 */
using UnityEngine;

public class GUIButton : MonoBehaviour {

	public void Unselect()
	{
		renderer.material.mainTextureOffset = Vector2.zero;
	}

	public void Select()
	{
		renderer.material.mainTextureOffset = Vector2.right * 0.5f;
	}
}
