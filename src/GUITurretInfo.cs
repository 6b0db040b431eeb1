/*
 * Slides a turret info panel between a hidden x of -95 and a shown x of 128 at 512 units per
 * second. Dock jumps straight to the hidden x, and IsAnimating stays true until the panel reaches
 * its target.
 */
using UnityEngine;

public class GUITurretInfo : MonoBehaviour
{
	float targetX = -95f;
	
	public bool IsAnimating {
		get{ return targetX != transform.localPosition.x; }
	}
	
	public void Show()
	{
		targetX = 128;
	}
	
	public void Hide()
	{
		targetX = -95f;
	}
	
	public void Dock()
	{
		Vector3 pos = transform.localPosition;
		pos.x = -95f;
		transform.localPosition = pos;
	}
	
	void LateUpdate()
	{
		if (targetX != transform.localPosition.x) {
			Vector3 pos = transform.localPosition;
			pos.x = Mathf.MoveTowards(pos.x, targetX, 512.0f * Time.deltaTime);
			if (Mathf.Abs(pos.x - targetX) < 1) {
				pos.x = targetX;
			}
			transform.localPosition = pos;
		}
	}
}
