/*
 * Handles the back label on the credits screen. While the button is held, the label is highlighted
 * only when the pointer is over it. On release over it, this plays the click sound, hides the
 * credits and sets the main menu state.
 */
using UnityEngine;

public class CreditsGUI : MonoBehaviour
{
	public Camera guiCamera;
	public GameObject backText;

	void LateUpdate()
	{
		// The label is unselected before the hit test, so the highlight clears when the pointer is
		// dragged off it.
		if (Input.GetMouseButton(0) && MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.CREDITS) {
			backText.BroadcastMessage("Unselect");
			Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			bool touched = Physics.Raycast(ray, out hit, float.PositiveInfinity, (1 << 10));
			if (touched && backText.GetInstanceID() == hit.transform.gameObject.GetInstanceID()) {
				backText.BroadcastMessage("Select");
			}
		}

		if (Input.GetMouseButtonUp(0) && MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.CREDITS) {
			backText.BroadcastMessage("Unselect");
			Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			bool touched = Physics.Raycast(ray, out hit, float.PositiveInfinity, (1 << 10));
			if (touched && backText.GetInstanceID() == hit.transform.gameObject.GetInstanceID()) {
				SoundManager.Instance.PlayMouseUpSound();
				ShowMainMenu();
			}
		}
	}

	void ShowMainMenu()
	{
		// Deactivates the whole credits hierarchy; the status change lets the main screen take
		// input again.
		gameObject.SetActiveRecursively(false);
		MainScreenGUI.guiStatus = MainScreenGUI.MainMenuGUISatus.MAIN_MENU;
	}
}
