/*
 * Slides one build menu button along its local x axis and decides what a click on it does. Show,
 * Hide and Unselect set a target x, LateUpdate moves the button toward it, and IsAnimating stays
 * true until it arrives. A first Select shows a preview of the weapon. A Select while already
 * selected places the weapon, if money allows and SceneManager is not busy with a turret.
 */
using UnityEngine;

public class GUIButton2 : MonoBehaviour
{
	public const float MIN_X = -95f;
	public const float MID_X = 65;
	public const float MAX_X = 97;
	public const float MAX_BUILD_X = 128;

	public WeaponUtils.WeaponType weaponType;
	
	bool isSelected = false;

	public bool IsAnimating {
		get{ return targetX != transform.localPosition.x; }
	}

	float targetX = MIN_X;

	public void Show()
	{
		targetX = MID_X;
		isSelected = false;
	}
	public void Hide()
	{
		targetX = MIN_X;
		isSelected = false;
	}

	public void Unselect()
	{		
		targetX = MID_X;
		isSelected = false;
	}

	public void Select()
	{
		// Money is read before anything else changes, because it decides both the placement and
		// how far the button slides out.
		bool enoughMoneyToBuild = SceneManager.Instance.GetLevelInfo.EnoughMoney (weaponType);
		
		if (!isSelected) {
			SceneManager.Instance.HidePreviewWeapon ();
			SceneManager.Instance.ShowPreviewWeapon (weaponType);
		}

		if (isSelected && enoughMoneyToBuild && !SceneManager.Instance.IsWorkingOnTurret) {
			SceneManager.Instance.HidePreviewWeapon ();
			SceneManager.Instance.PlaceWeapon (weaponType);
			SceneManager.Instance.ShowBuildSellMenu = false;
		}
		
		// An affordable weapon slides out to MAX_BUILD_X and an unaffordable one stops short at
		// MAX_X.
		if (enoughMoneyToBuild) {
			targetX = MAX_BUILD_X;
		} else {
			targetX = MAX_X;
		}
		isSelected = true;
	}
	
	public void UpdateTurretPreview()
	{
		if (isSelected) {
			SceneManager.Instance.HidePreviewWeapon ();
			SceneManager.Instance.ShowPreviewWeapon (weaponType);
		}
	}

	public void Dock()
	{
		Vector3 pos = transform.localPosition;
		pos.x = MIN_X;
		transform.localPosition = pos;
	}
	
	void LateUpdate()
	{
		if (targetX != transform.localPosition.x) {
			Vector3 pos = transform.localPosition;
			// Moves 512 units per second, so hidden to MAX_BUILD_X (223 units) takes about 0.44 s.
			// Snapping within 1 unit lets IsAnimating reach false.
			pos.x = Mathf.MoveTowards (pos.x, targetX, 512.0f * Time.deltaTime);
			if (Mathf.Abs (pos.x - targetX) < 1) {
				pos.x = targetX;
			}
			transform.localPosition = pos;
		}
		
		// LateUpdate only raises the target; if money drops, the button stays at MAX_BUILD_X until
		// the next Select, Unselect, Show or Hide.
		if (isSelected && SceneManager.Instance.GetLevelInfo.EnoughMoney (weaponType)) {
			targetX = MAX_BUILD_X;
		}
	}
}
