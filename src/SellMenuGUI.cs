using UnityEngine;

// Sell side of the build/sell menu: sell, upgrade and the turret info panel (with the turret view
// button), shown while the selected turret place has a turret.
public class SellMenuGUI : MonoBehaviour {
	public Camera guiCamera;

	public GameObject buttonSell;
	public GameObject buttonUpgrade;
	public GameObject buttonTurretView;
	public GameObject turretInfo;

	public TextMesh sellCostText;
	public TextMesh upgradeCostText;
	public TextMesh weaponLevelText;
	public TextMesh weaponTypeText;

	bool isAnimating = false;
	bool menuHidden = true;

	void Update() {
		// Taps are ignored while a button is still sliding.
		if (isAnimating) {
			CheckAnimation();
			return;
		}

		// SceneManager raises the flag on every click on a turret place; while the menu is open its
		// labels follow the selected turret (another one picked, an upgrade done).
		if (BuildSellMenuGUI.newTurretPlaceClicked || !menuHidden) {
			if (!menuHidden && SceneManager.Instance.SelectedTurretPlace != null && SceneManager.Instance.SelectedTurretPlace.currentWeapon != null) {
				UpdateLabels();
			}
			BuildSellMenuGUI.newTurretPlaceClicked = false;
		}

		if (Input.GetMouseButtonUp(0) && LevelGUI.guiStatus == LevelGUI.LevelGUIStatus.LEVEL_RUNNING) {
			Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			bool touched = Physics.Raycast(ray, out hit, float.PositiveInfinity, (1 << 10));
			if (touched) {
				if (hit.transform.gameObject.GetInstanceID() == buttonSell.GetInstanceID()) {
					SoundManager.Instance.PlayMouseUpSound();
					SceneManager.Instance.ButtonClicked = true;
					buttonSell.BroadcastMessage("Select");
					buttonUpgrade.BroadcastMessage("Unselect", SendMessageOptions.DontRequireReceiver);
					buttonTurretView.BroadcastMessage("Unselect", SendMessageOptions.DontRequireReceiver);
				}
				if (hit.transform.gameObject.GetInstanceID() == buttonUpgrade.GetInstanceID()) {
					SoundManager.Instance.PlayMouseUpSound();
					SceneManager.Instance.ButtonClicked = true;
					buttonUpgrade.BroadcastMessage("Select");
					buttonSell.BroadcastMessage("Unselect", SendMessageOptions.DontRequireReceiver);
					buttonTurretView.BroadcastMessage("Unselect", SendMessageOptions.DontRequireReceiver);
				}
				if (hit.transform.gameObject.GetInstanceID() == buttonTurretView.GetInstanceID()) {
					SoundManager.Instance.PlayMouseUpSound();
					SceneManager.Instance.ButtonClicked = true;
					buttonTurretView.BroadcastMessage("Select");
					buttonSell.BroadcastMessage("Unselect", SendMessageOptions.DontRequireReceiver);
					buttonUpgrade.BroadcastMessage("Unselect", SendMessageOptions.DontRequireReceiver);
					SceneManager.Instance.EnterTurretView();
				}
			}
		}
	}

	// Only called while the selected place has a turret.
	void UpdateLabels() {
		sellCostText.text = SceneManager.Instance.GetSellCost().ToString();
		upgradeCostText.text = SceneManager.Instance.GetUpgradeCost().ToString();
		weaponLevelText.text = SceneManager.Instance.GetCurrentWeaponLevel().ToString();
		weaponTypeText.text = SceneManager.Instance.GetCurrentWeaponType().ToString();
	}

	#region Show-Hide

	// The active checks skip the messages while HideMenu has switched the menu off (turret view,
	// end of level), as BroadcastMessage reaches active objects only.
	public void OpenMenu() {
		if (menuHidden) {
			UpdateLabels();

			if (buttonSell.active == true) {
				buttonSell.BroadcastMessage("Show");
			}
			if (buttonUpgrade.active == true) {
				buttonUpgrade.BroadcastMessage("Show");
			}
			if (turretInfo.active == true) {
				turretInfo.BroadcastMessage("Show");
			}

			menuHidden = false;
			isAnimating = true;
		}
	}

	public void CloseMenu() {
		if (!menuHidden) {
			if (buttonSell.active == true) {
				buttonSell.BroadcastMessage("Hide");
			}
			if (buttonUpgrade.active == true) {
				buttonUpgrade.BroadcastMessage("Hide");
			}
			if (turretInfo.active == true) {
				turretInfo.BroadcastMessage("Hide");
			}

			menuHidden = true;
			isAnimating = true;
		}
	}

	void CheckAnimation() {
		isAnimating = buttonSell.GetComponent<GUIButtonSell>().IsAnimating
			|| buttonUpgrade.GetComponent<GUIButtonUpgrade>().IsAnimating
				|| turretInfo.GetComponent<GUITurretInfo>().IsAnimating;
	}

	#endregion

	public void ShowMenu() {
		gameObject.SetActiveRecursively(true);
	}

	// Docks before switching off, because messages reach active objects only.
	public void HideMenu() {
		if (buttonSell.active == true) {
			buttonSell.BroadcastMessage("Dock");
		}
		if (buttonUpgrade.active == true) {
			buttonUpgrade.BroadcastMessage("Dock");
		}
		if (turretInfo.active == true) {
			turretInfo.BroadcastMessage("Dock");
		}

		menuHidden = true;
		isAnimating = false;
		gameObject.SetActiveRecursively(false);
	}
}
