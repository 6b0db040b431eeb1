/*
 * Drives a side menu of five turret buttons. It shows only the buttons the current level allows
 * and labels each one with its cost from the level info. A mouse release over a button sends
 * Select to it and Unselect to the other active buttons. OpenMenu and CloseMenu send Show or Hide
 * to the active buttons and set isAnimating, and Update then ignores clicks until CheckAnimation
 * finds that no button is still sliding. HideMenu instead snaps the buttons to their docked place
 * and deactivates the menu, and ShowMenu turns it back on.
 */
using UnityEngine;

public class BuildMenuGUI : MonoBehaviour
{
	/// <summary>
	/// Screen rays from this camera are tested against layer 10 to find which button lies under the
	/// pointer.
	/// </summary>
	public Camera guiCamera;

	public GameObject buttonHeavyGun;
	public GameObject buttonCannon;
	public GameObject buttonFlakCannon;
	public GameObject buttonArtillery;
	public GameObject buttonTesla;

	public TextMesh buttonHeavyGunText;
	public TextMesh buttonCannonText;
	public TextMesh buttonFlakCannonText;
	public TextMesh buttonArtilleryText;
	public TextMesh buttonTeslaText;

	/// <summary>
	/// Set by an open or close call and kept true until none of the five buttons reports
	/// IsAnimating; while it is true, Update does no click handling.
	/// </summary>
	bool isAnimating = false;
	/// <summary>
	/// Lets OpenMenu and CloseMenu act only when the state changes. It starts true, but ShowButtons
	/// in Start sets it false, so the first OpenMenu has no effect until a CloseMenu has run.
	/// </summary>
	bool menuHidden = true;

	/// <summary>
	/// Buttons are activated or deactivated before the cost labels are written, so the labels of
	/// unavailable weapons are written while hidden.
	/// </summary>
	void Start()
	{
		ShowButtons ();
		buttonHeavyGunText.text = SceneManager.Instance.GetLevelInfo.heavyGunCost.ToString ();
		buttonCannonText.text = SceneManager.Instance.GetLevelInfo.cannonCost.ToString ();
		buttonFlakCannonText.text = SceneManager.Instance.GetLevelInfo.flakCannonCost.ToString ();
		buttonArtilleryText.text = SceneManager.Instance.GetLevelInfo.artilleryCost.ToString ();
		buttonTeslaText.text = SceneManager.Instance.GetLevelInfo.teslaCost.ToString ();
	}

    void Update()
	{
		// While buttons are sliding, clicks are dropped and only the animation state is refreshed.
		if (isAnimating) {
			CheckAnimation ();
			return;
		}

		// Acts on release only, and only while the level is running.
		if (Input.GetMouseButtonUp (0) && LevelGUI.guiStatus == LevelGUI.LevelGUIStatus.LEVEL_RUNNING) {
			Ray ray = guiCamera.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			// Only colliders on layer 10 (mask 1 << 10) count, so scene objects behind the menu
			// are not hit; the ray has no length limit.
			bool touched = Physics.Raycast (ray, out hit, float.PositiveInfinity, (1 << 10));
			if (touched) {
				// Each block compares the hit object with one button by instance ID, so the
				// collider must be on the button object itself. Setting ButtonClicked tells
				// SceneManager the click was used by the menu. Only buttons that are still active
				// get Unselect.
				if (hit.transform.gameObject.GetInstanceID () == buttonHeavyGun.GetInstanceID ()) {
					SoundManager.Instance.PlayMouseUpSound ();
					SceneManager.Instance.ButtonClicked = true;
					// On a GUIButton2, the first Select shows a weapon preview and a second Select
					// may place the weapon; Unselect slides the other buttons back to their middle
					// position.
					buttonHeavyGun.BroadcastMessage ("Select");
					if (buttonCannon.active == true) {
						buttonCannon.BroadcastMessage ("Unselect");
					}
					if (buttonFlakCannon.active == true) {
						buttonFlakCannon.BroadcastMessage ("Unselect");
					}
					if (buttonArtillery.active == true) {
						buttonArtillery.BroadcastMessage ("Unselect");
					}
					if (buttonTesla.active == true) {
						buttonTesla.BroadcastMessage ("Unselect");
					}
				}
				if (hit.transform.gameObject.GetInstanceID () == buttonCannon.GetInstanceID ()) {
					SoundManager.Instance.PlayMouseUpSound ();
					SceneManager.Instance.ButtonClicked = true;
					buttonCannon.BroadcastMessage ("Select");
					if (buttonHeavyGun.active == true) {
						buttonHeavyGun.BroadcastMessage ("Unselect");
					}
					if (buttonFlakCannon.active == true) {
						buttonFlakCannon.BroadcastMessage ("Unselect");
					}
					if (buttonArtillery.active == true) {
						buttonArtillery.BroadcastMessage ("Unselect");
					}
					if (buttonTesla.active == true) {
						buttonTesla.BroadcastMessage ("Unselect");
					}
				}
				if (hit.transform.gameObject.GetInstanceID () == buttonFlakCannon.GetInstanceID ()) {
					SoundManager.Instance.PlayMouseUpSound ();
					SceneManager.Instance.ButtonClicked = true;
					buttonFlakCannon.BroadcastMessage ("Select");
					if (buttonHeavyGun.active == true) {
						buttonHeavyGun.BroadcastMessage ("Unselect");
					}
					if (buttonCannon.active == true) {
						buttonCannon.BroadcastMessage ("Unselect");
					}
					if (buttonArtillery.active == true) {
						buttonArtillery.BroadcastMessage ("Unselect");
					}
					if (buttonTesla.active == true) {
						buttonTesla.BroadcastMessage ("Unselect");
					}
				}
				if (hit.transform.gameObject.GetInstanceID () == buttonArtillery.GetInstanceID ()) {
					SoundManager.Instance.PlayMouseUpSound ();
					SceneManager.Instance.ButtonClicked = true;
					buttonArtillery.BroadcastMessage ("Select");
					if (buttonHeavyGun.active == true) {
						buttonHeavyGun.BroadcastMessage ("Unselect");
					}
					if (buttonCannon.active == true) {
						buttonCannon.BroadcastMessage ("Unselect");
					}
					if (buttonFlakCannon.active == true) {
						buttonFlakCannon.BroadcastMessage ("Unselect");
					}
					if (buttonTesla.active == true) {
						buttonTesla.BroadcastMessage ("Unselect");
					}
				}
				if (hit.transform.gameObject.GetInstanceID () == buttonTesla.GetInstanceID ()) {
					SoundManager.Instance.PlayMouseUpSound ();
					SceneManager.Instance.ButtonClicked = true;
					buttonTesla.BroadcastMessage ("Select");
					if (buttonHeavyGun.active == true) {
						buttonHeavyGun.BroadcastMessage ("Unselect");
					}
					if (buttonCannon.active == true) {
						buttonCannon.BroadcastMessage ("Unselect");
					}
					if (buttonFlakCannon.active == true) {
						buttonFlakCannon.BroadcastMessage ("Unselect");
					}
					if (buttonArtillery.active == true) {
						buttonArtillery.BroadcastMessage ("Unselect");
					}
				}
			}
		}
	}

	#region Show-Hide

	/// <summary>
	/// Activates this object and then activates each button, with its children, only if the level
	/// info marks that weapon available. Unavailable buttons cannot be hit by the raycast and are
	/// skipped by the active checks.
	/// </summary>
	void ShowButtons()
	{
		gameObject.active = true;
		buttonHeavyGun.SetActiveRecursively (SceneManager.Instance.GetLevelInfo.heavyGunAvailable);
		buttonCannon.SetActiveRecursively (SceneManager.Instance.GetLevelInfo.cannonAvailable);
		buttonFlakCannon.SetActiveRecursively (SceneManager.Instance.GetLevelInfo.flakCannonAvailable);
		buttonArtillery.SetActiveRecursively (SceneManager.Instance.GetLevelInfo.artilleryAvailable);
		buttonTesla.SetActiveRecursively (SceneManager.Instance.GetLevelInfo.teslaAvailable);
		menuHidden = false;
	}

	/// <summary>
	/// BuildSellMenuGUI calls this every frame, so the menuHidden guard stops Show and isAnimating
	/// from being set again while the menu stays open.
	/// </summary>
	public void OpenMenu()
	{
		if (menuHidden) {
			if (buttonHeavyGun.active == true) {
				buttonHeavyGun.BroadcastMessage ("Show");
			}
			if (buttonCannon.active == true) {
				buttonCannon.BroadcastMessage ("Show");
			}
			if (buttonFlakCannon.active == true) {
				buttonFlakCannon.BroadcastMessage ("Show");
			}
			if (buttonArtillery.active == true) {
				buttonArtillery.BroadcastMessage ("Show");
			}
			if (buttonTesla.active == true) {
				buttonTesla.BroadcastMessage ("Show");
			}
            
			menuHidden = false;
			isAnimating = true;
		}
	}
	
	/// <summary>
	/// Removes any weapon preview before sliding the active buttons out; like OpenMenu, it acts
	/// only on a change of state.
	/// </summary>
	public void CloseMenu()
	{
		if (!menuHidden) {
			SceneManager.Instance.HidePreviewWeapon();
            
			if (buttonHeavyGun.active == true) {
				buttonHeavyGun.BroadcastMessage ("Hide");
			}
			if (buttonCannon.active == true) {
				buttonCannon.BroadcastMessage ("Hide");
			}
			if (buttonFlakCannon.active == true) {
				buttonFlakCannon.BroadcastMessage ("Hide");
			}
			if (buttonArtillery.active == true) {
				buttonArtillery.BroadcastMessage ("Hide");
			}
			if (buttonTesla.active == true) {
				buttonTesla.BroadcastMessage ("Hide");
			}

			menuHidden = true;
			isAnimating = true;
		}
	}
	
	/// <summary>
	/// Reads GUIButton2.IsAnimating from all five buttons, active or not, so each button must carry
	/// a GUIButton2.
	/// </summary>
	void CheckAnimation()
	{
		isAnimating = buttonHeavyGun.GetComponent<GUIButton2>().IsAnimating
			|| buttonCannon.GetComponent<GUIButton2>().IsAnimating
				|| buttonFlakCannon.GetComponent<GUIButton2>().IsAnimating
					||	buttonArtillery.GetComponent<GUIButton2>().IsAnimating
					||	buttonTesla.GetComponent<GUIButton2>().IsAnimating;
	}
    
	#endregion
	
	/// <summary>
	/// Forwards the call to the active buttons; only a GUIButton2 that is currently selected
	/// rebuilds its preview.
	/// </summary>
	public void UpdateTurretPreview()
	{
		if (buttonHeavyGun.active == true) {
			buttonHeavyGun.BroadcastMessage ("UpdateTurretPreview");
		}
		if (buttonCannon.active == true) {
			buttonCannon.BroadcastMessage ("UpdateTurretPreview");
		}
		if (buttonFlakCannon.active == true) {
			buttonFlakCannon.BroadcastMessage ("UpdateTurretPreview");
		}
		if (buttonArtillery.active == true) {
			buttonArtillery.BroadcastMessage ("UpdateTurretPreview");
		}
		if (buttonTesla.active == true) {
			buttonTesla.BroadcastMessage ("UpdateTurretPreview");
		}
	}

	/// <summary>
	/// Activating the whole hierarchy first and then calling ShowButtons switches the unavailable
	/// weapons back off; the reverse order would leave them all on.
	/// </summary>
	public void ShowMenu(){
		gameObject.SetActiveRecursively(true);
		ShowButtons ();
	}

	/// <summary>
	/// Snaps the buttons to the hidden position without sliding and clears isAnimating. The Dock
	/// messages must go out before the final deactivation, because after it the active checks would
	/// skip every button.
	/// </summary>
	public void HideMenu(){

		if (buttonHeavyGun.active == true) {
			buttonHeavyGun.BroadcastMessage ("Dock");
		}
		if (buttonCannon.active == true) {
			buttonCannon.BroadcastMessage ("Dock");
		}
		if (buttonFlakCannon.active == true) {
			buttonFlakCannon.BroadcastMessage ("Dock");
		}
		if (buttonArtillery.active == true) {
			buttonArtillery.BroadcastMessage ("Dock");
		}
		if (buttonTesla.active == true) {
			buttonTesla.BroadcastMessage ("Dock");
		}
		
		menuHidden = true;
		isAnimating = false;
		gameObject.SetActiveRecursively(false);

	}
}
