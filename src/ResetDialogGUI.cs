/*
 * Reset confirmation dialog on the main screen, active only while MainScreenGUI.guiStatus is
 * RESET_DIALOG. It uses the same pattern of highlighting while the button is held and acting on
 * release over its yes and no texts. Yes resets the player's levels through PlayerStats, closes
 * the dialog and raises mainScreenGUI.updateBoxGUIFlag. No only closes the dialog, and closing
 * always returns the status to OPTIONS.
 */
using UnityEngine;

public class ResetDialogGUI : MonoBehaviour {

	public GameObject backGround;
	public Camera guiCamera;
	
	public GameObject yesText;
	public GameObject noText;
	
	public MainScreenGUI mainScreenGUI;
	
	void LateUpdate () 
	{
		// Because this block is gated on RESET_DIALOG, the option controls that listen on OPTIONS
		// ignore clicks while the dialog is open.
		if(Input.GetMouseButton(0) && (MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.RESET_DIALOG))
		{
			yesText.BroadcastMessage("Unselect");
			noText.BroadcastMessage("Unselect");
			
			Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			//casting a ray with a LayerMask for examining only layer 10
			bool objectHit = Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 10);
			
			if(objectHit && ((yesText.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID())))
			{
				yesText.BroadcastMessage("Select");
			}
			
			if(objectHit && ((noText.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID())))
			{
				noText.BroadcastMessage("Select");	
			}
		}
		
		if(Input.GetMouseButtonUp(0) && (MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.RESET_DIALOG))
		{
			yesText.BroadcastMessage("Unselect");
			noText.BroadcastMessage("Unselect");
			
			Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			//casting a ray with a LayerMask for examining only layer 10
			bool objectHit = Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 10);
			
			if(objectHit && ((yesText.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID())))
			{
				SoundManager.Instance.PlayMouseUpSound();
				PlayerStats.Instance.ResetLevels();				
				HideDialog();
				// The flag is raised only after ResetLevels, so mainScreenGUI sees the reset state
				// whenever it reads the flag.
				mainScreenGUI.updateBoxGUIFlag = true;
			}
			
			if(objectHit && ((noText.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID())))
			{
				SoundManager.Instance.PlayMouseUpSound();
				HideDialog();
			}
		}	
	}
	
	void HideDialog()
	{
		gameObject.SetActiveRecursively(false);
		// Setting OPTIONS stops this dialog's input checks and hands clicks back to the options
		// screen controls.
		MainScreenGUI.guiStatus = MainScreenGUI.MainMenuGUISatus.OPTIONS;
	}
}
