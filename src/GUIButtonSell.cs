/*
 * Slides the sell button between a hidden x of -95 and a shown x of 128 at 512 units per second.
 * On Select it sells the turret and closes the build-sell menu, unless SceneManager is busy with a
 * turret.
 */
using UnityEngine;

public class GUIButtonSell : MonoBehaviour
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

	public void Select()
	{
		if (!SceneManager.Instance.IsWorkingOnTurret) {
			SceneManager.Instance.SellWeapon ();
			SceneManager.Instance.ShowBuildSellMenu = false;
		}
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
