/*
 * Runs the main menu. UpdateGUI fits the camera, sizes the menu, options and reset-dialog
 * backgrounds to the view and places the expert label. LateUpdate turns presses and releases on
 * layer-10 texts into highlights and actions. The static guiStatus is shared with OptionsGUI,
 * which reads it to gate its own input and writes it to MAIN_MENU or RESET_DIALOG; this class
 * handles menu clicks only while it is MAIN_MENU. Level select and help replace the menu group,
 * while options and credits open on top of it.
 */
using UnityEngine;

public class MainScreenGUI : MonoBehaviour {

	public enum MainMenuGUISatus {
		MAIN_MENU,
		LEVEL_SELECT,
		OPTIONS,
		CREDITS,
		HELP,
		RESET_DIALOG
	}
	
	/// <summary>
	/// Static, so it survives scene loads; Start resets it through UpdateGUI.
	/// </summary>
	public static MainMenuGUISatus guiStatus = MainMenuGUISatus.MAIN_MENU;
	
	public GameObject backGround;	
	
	public GameObject playText;
	public GameObject optionsText;
	public GameObject helpText;
	public GameObject quitText;
	public GameObject creditsText;
	public GameObject menuGroup;
	public GameObject levelSelectGroup;
	public GameObject optionsGroup;
	public GameObject resetGroup;
	public GameObject helpGroup;
	public GameObject creditsGroup;
    public GameObject expertModeOn;

	/// <summary>
	/// Set by OptionsGUI when the difficulty changes and cleared the next time the level select
	/// opens, so the box refresh runs at most once per change.
	/// </summary>
	public bool updateBoxGUIFlag;
	
	[HideInInspector]
	public float virtualScreenWidth;
	[HideInInspector] 
	public float virtualScreenHeight;
	
	void Start() {
		SoundManager.Instance.PlayMenuAudio();
		UpdateGUI();
	}
	
	void LateUpdate() {
		// While held, every text is unselected and then only the one under the cursor is
		// reselected, so the highlight follows the cursor from frame to frame.
		if ( Input.GetMouseButton(0) && guiStatus == MainMenuGUISatus.MAIN_MENU) {
			playText.BroadcastMessage("Unselect");
			optionsText.BroadcastMessage("Unselect");
			helpText.BroadcastMessage("Unselect");
			quitText.BroadcastMessage("Unselect");
			creditsText.BroadcastMessage("Unselect");
			
			Ray ray;
			RaycastHit hit;
			bool isCollider;
			ray = camera.ScreenPointToRay (Input.mousePosition);
			isCollider = Physics.Raycast (ray, out hit, float.PositiveInfinity,1<<10);
			if (isCollider) {
				if(hit.transform.gameObject.GetInstanceID() == playText.GetInstanceID()) {
					playText.BroadcastMessage("Select");
				}
				if(hit.transform.gameObject.GetInstanceID() == optionsText.GetInstanceID()) {
					optionsText.BroadcastMessage("Select");
				}
				if(hit.transform.gameObject.GetInstanceID() == helpText.GetInstanceID()) {
					helpText.BroadcastMessage("Select");
				}
				if(hit.transform.gameObject.GetInstanceID() == quitText.GetInstanceID()) {
					quitText.BroadcastMessage("Select");
				}
				if(hit.transform.gameObject.GetInstanceID() == creditsText.GetInstanceID()) {
					creditsText.BroadcastMessage("Select");
				}
			}
		}
		
		// Actions fire for the text under the cursor at release, whichever text the press began
		// on.
		if ( Input.GetMouseButtonUp(0) && guiStatus == MainMenuGUISatus.MAIN_MENU) {
			playText.BroadcastMessage("Unselect");
			optionsText.BroadcastMessage("Unselect");
			helpText.BroadcastMessage("Unselect");
			quitText.BroadcastMessage("Unselect");
			creditsText.BroadcastMessage("Unselect");
			
			Ray ray;
			RaycastHit hit;
			bool isCollider;
			ray = camera.ScreenPointToRay (Input.mousePosition);
			isCollider = Physics.Raycast (ray, out hit, float.PositiveInfinity,1<<10);
			if (isCollider) {
				if(hit.transform.gameObject.GetInstanceID() == playText.GetInstanceID()) {
					SoundManager.Instance.PlayMouseUpSound();

					ShowLevelSelect();
				}
				if(hit.transform.gameObject.GetInstanceID() == optionsText.GetInstanceID()) {
					SoundManager.Instance.PlayMouseUpSound();
					ShowOptions();
				}
				if(hit.transform.gameObject.GetInstanceID() == helpText.GetInstanceID()) {
					SoundManager.Instance.PlayMouseUpSound();
					ShowHelp();
				}
				if (hit.transform.gameObject.GetInstanceID() == quitText.GetInstanceID()) {
                    SoundManager.Instance.PlayMouseUpSound();
                    Application.Quit ();
				}
				if(hit.transform.gameObject.GetInstanceID() == creditsText.GetInstanceID()) {
					SoundManager.Instance.PlayMouseUpSound();
					ShowCredits();
				}
			}
		}		
	}
	
	private void ShowLevelSelect() {		
		menuGroup.SetActiveRecursively(false);
		levelSelectGroup.SetActiveRecursively(true);
		// Activation shows both arrows; the page's arrows are set again.
		levelSelectGroup.SendMessage("UpdatePageButtons");
		if (updateBoxGUIFlag) {
			// DontRequireReceiver lets the message pass over children that have no UpdateBoxGUI
			// method without raising an error.
			levelSelectGroup.BroadcastMessage("UpdateBoxGUI",SendMessageOptions.DontRequireReceiver);
			updateBoxGUIFlag = false;
		}
		guiStatus = MainMenuGUISatus.LEVEL_SELECT;
	}
	
	private void ShowOptions() {		
		optionsGroup.SetActiveRecursively(true);
		// UpdateStatus(true) hides any warnings left from an earlier visit and loads the current
		// settings into the controls.
		optionsGroup.GetComponent<OptionsGUI>().UpdateStatus(true);
		guiStatus = MainMenuGUISatus.OPTIONS;
	}
	
	// Credits open over the menu, as the options do.
	private void ShowCredits() {
		creditsGroup.SetActiveRecursively(true);
		guiStatus = MainMenuGUISatus.CREDITS;
	}
	
	private void ShowHelp() {
		menuGroup.SetActiveRecursively(false);
		helpGroup.SetActiveRecursively(true);
		guiStatus = MainMenuGUISatus.HELP;
		helpGroup.GetComponent<HelpGUI>().UpdatePages();
	}
	
	public void UpdateExpertmodeOn() {
		// OptionsGUI calls this after a difficulty change, so the label updates without reloading
		// the menu.
		expertModeOn.renderer.enabled = PlayerStats.Instance.Difficulty != 1;
	}

	public void UpdateGUI () {
		guiStatus = MainMenuGUISatus.MAIN_MENU;
		
		camera.orthographic = true;  
		// Same fitting as the level and loading screens: 320 for exact 3:2, 384 for exact 4:3,
		// otherwise half the pixel height clamped between them.
		if (2*Screen.width == 3*Screen.height) {
			camera.orthographicSize = 320.0f;
		} else if (3*Screen.width == 4*Screen.height){
			camera.orthographicSize = 384.0f;
		} else {
			float halfHeight = Screen.height/2;
			
			halfHeight = Mathf.Clamp(halfHeight,320.0f,384.0f);

			camera.orthographicSize = halfHeight;
		}
		
		//Vertical FOV = 2 * orthographicSize
		//Horizontal FOV = 2 * orthographicSize * width     / height
		//                                        aspect
		virtualScreenWidth  = 2*camera.orthographicSize*Screen.width/Screen.height;
		virtualScreenHeight = 2*camera.orthographicSize;

		backGround.transform.localScale = new Vector3(virtualScreenWidth,virtualScreenHeight,1.0f);
		// The texture repeats every 256 units, e.g. a 1280x720 virtual screen gives 5 by about 2.8
		// tiles.
		backGround.renderer.material.SetTextureScale("_MainTex", new Vector2(virtualScreenWidth/256.0f, virtualScreenHeight/256.0f));

		//Set the expert mode label to the top left corner
		Vector3 temp = expertModeOn.transform.position;
		// The label sits 166 units right of the left edge and 109 below the top, e.g. at (-346,
		// 275) on a 1024x768 virtual screen.
		temp.x = -virtualScreenWidth/2+166.0f;
		temp.y = virtualScreenHeight/2-109.0f;
		expertModeOn.transform.position = temp;

		UpdateExpertmodeOn();


		// The options and reset-dialog backgrounds are sized here too, so they cover the view from
		// the first time those groups are shown.
		optionsGroup.GetComponent<OptionsGUI>().backGround.transform.localScale = new Vector3(virtualScreenWidth,virtualScreenHeight,1.0f);
		resetGroup.GetComponent<ResetDialogGUI>().backGround.transform.localScale = new Vector3(virtualScreenWidth,virtualScreenHeight,1.0f);
	}
}
