/*
 * Runs the options panel inside the main menu. Awake lists Screen.resolutions as labels for the
 * resolution scroll list, Start hooks the arrow events of the volume, quality and resolution
 * controls, and LateUpdate handles clicks on the text buttons while MainScreenGUI.guiStatus is
 * OPTIONS. UpdateStatus copies the current settings from PlayerStats and SoundManager into the
 * controls and runs again after each change made by clicking. Changes go to PlayerStats or
 * PlayerPrefs. Quality or resolution changes also reveal a warning that stays until the next
 * UpdateStatus(true).
 */
using UnityEngine;


public class OptionsGUI : MonoBehaviour {
	public GameObject backGround;
	public Camera guiCamera;
	public GameObject backText;
	public GameObject resetText;
	public GameObject normalText;
	public GameObject expertText;
	public GameObject normalDotText;
	public GameObject expertDotText;
	public GameObject resetDialogGroup;
	
	public MainScreenGUI mainScreenGUI;
	
	public ScrollBar musicVolumeSB;
	public ScrollBar soundVolumeSB;
	public ScrollBar graphicsQualitySB;
	
	public GameObject fullScreenDotText;
	public GameObject fullScreenText;
	public ScrollList resolutionsSL;
	/// <summary>
	/// Kept in the same order as resolutionsSL.items, so a list index picks the matching Resolution
	/// in SetResolution.
	/// </summary>
	private Resolution[] resolutions;
	

	public GameObject customCursorDotText;
	public GameObject customCursorText;

	public GameObject graphicsQualityWarning;
	public GameObject resolutionWarning;
	public GameObject warning;

	private void Awake() {
		resolutions = Screen.resolutions;
		
		resolutionsSL.items = new string[resolutions.Length];
		for (int i = 0; i<resolutions.Length; i++) {
			// Labels take the form width x height, e.g. 1280x720.
			resolutionsSL.items[i] = resolutions[i].width.ToString()+"x"+resolutions[i].height.ToString();
		}
	}

	private void Start () {
		// Both arrows of a control share one handler, which reads the control's new value rather
		// than the direction.
		musicVolumeSB.LeftArrowClicked += OnMusicVolumeChange;
		musicVolumeSB.RightArrowClicked += OnMusicVolumeChange;
		soundVolumeSB.LeftArrowClicked += OnSoundVolumeChange;
		soundVolumeSB.RightArrowClicked += OnSoundVolumeChange;
		graphicsQualitySB.LeftArrowClicked += OnGraphicsQualityChange;
		graphicsQualitySB.RightArrowClicked += OnGraphicsQualityChange;
		resolutionsSL.LeftArrowClicked += OnResolutionChange;
		resolutionsSL.RightArrowClicked += OnResolutionChange;
	}

	private void LateUpdate () {
		
		// Refreshed every frame regardless of status, so the dot also follows full-screen changes
		// made outside this panel.
		fullScreenDotText.renderer.enabled = Screen.fullScreen;
		
		// The status test keeps this panel from reacting while the reset dialog is open, since
		// opening that dialog sets RESET_DIALOG.
		if ( Input.GetMouseButton(0) && MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.OPTIONS) {
			backText.BroadcastMessage("Unselect");
			resetText.BroadcastMessage("Unselect");
			
			normalText.BroadcastMessage("Unselect");
			expertText.BroadcastMessage("Unselect");
			fullScreenText.BroadcastMessage("Unselect");
			customCursorText.BroadcastMessage("Unselect");
			
			Ray ray;
			RaycastHit hit;
			bool isCollider;
			ray = guiCamera.ScreenPointToRay (Input.mousePosition);
			isCollider = Physics.Raycast (ray, out hit, float.PositiveInfinity,1<<10);
			if (isCollider && backText.GetInstanceID() == hit.transform.gameObject.GetInstanceID()) {
				backText.BroadcastMessage("Select");
			}
			if (isCollider && resetText.GetInstanceID() == hit.transform.gameObject.GetInstanceID()) {
				resetText.BroadcastMessage("Select");
			}
			if (isCollider && normalText.GetInstanceID() == hit.transform.gameObject.GetInstanceID()) {
				normalText.BroadcastMessage("Select");
			}
			if (isCollider && expertText.GetInstanceID() == hit.transform.gameObject.GetInstanceID()) {
				expertText.BroadcastMessage("Select");
			}
			if (isCollider && fullScreenText.GetInstanceID() == hit.transform.gameObject.GetInstanceID()) {
				fullScreenText.BroadcastMessage("Select");
			}
			if (isCollider && customCursorText.GetInstanceID() == hit.transform.gameObject.GetInstanceID()) {
				customCursorText.BroadcastMessage("Select");
			}
		}
		
		if ( Input.GetMouseButtonUp(0) && MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.OPTIONS) {
			backText.BroadcastMessage("Unselect");
			resetText.BroadcastMessage("Unselect");
			
			normalText.BroadcastMessage("Unselect");
			expertText.BroadcastMessage("Unselect");
			fullScreenText.BroadcastMessage("Unselect");
			customCursorText.BroadcastMessage("Unselect");
			
			Ray ray;
			RaycastHit hit;
			bool isCollider;
			ray = guiCamera.ScreenPointToRay (Input.mousePosition);
			isCollider = Physics.Raycast (ray, out hit, float.PositiveInfinity,1<<10);
			if (isCollider && backText.GetInstanceID() == hit.transform.gameObject.GetInstanceID()) {
				SoundManager.Instance.PlayMouseUpSound();
				ShowMainMenu();
			}
			if (isCollider && resetText.GetInstanceID() == hit.transform.gameObject.GetInstanceID()) {
				SoundManager.Instance.PlayMouseUpSound();
				ShowConfirmDialog();
			}
			if (isCollider && normalText.GetInstanceID() == hit.transform.gameObject.GetInstanceID()) {
				// 1 is normal and 10 is expert; elsewhere in this class any value other than 1 is
				// shown as expert.
				SetDifficulty(1);
				SoundManager.Instance.PlayMouseUpSound();
			}
			if (isCollider && expertText.GetInstanceID() == hit.transform.gameObject.GetInstanceID()) {
				SetDifficulty(10);
				SoundManager.Instance.PlayMouseUpSound();
			}
			if (isCollider && fullScreenText.GetInstanceID() == hit.transform.gameObject.GetInstanceID()) {
				// LateUpdate's dot update picks up the flipped Screen.fullScreen on the following
				// frames.
				Screen.fullScreen = !Screen.fullScreen;
				SoundManager.Instance.PlayMouseUpSound();
			}
			if (isCollider && customCursorText.GetInstanceID() == hit.transform.gameObject.GetInstanceID()) {
				SetCustomCursor();
				SoundManager.Instance.PlayMouseUpSound();
			}
			
		}
	}
	
	private void ShowMainMenu() {
		// Only this panel is deactivated; the main menu group was never hidden when the options
		// opened.
		gameObject.SetActiveRecursively(false);
		MainScreenGUI.guiStatus = MainScreenGUI.MainMenuGUISatus.MAIN_MENU;
	}
	
	public void UpdateStatus(bool hideWarnings) {
		// Callers pass true when opening the panel and false after a change, so a warning shown
		// for a change stays visible.
		if (hideWarnings) {
			graphicsQualityWarning.active = false;
			resolutionWarning.active = false;
			warning.SetActiveRecursively(false);
		}

		normalDotText.renderer.enabled = PlayerStats.Instance.Difficulty == 1;
		expertDotText.renderer.enabled = PlayerStats.Instance.Difficulty != 1;

		
		// Volumes run 0 to 1 while the bars run 0 to 100, e.g. a music volume of 0.5 shows as 50;
		// the handlers divide by 100 on the way back.
		musicVolumeSB.ScrollValue = SoundManager.Instance.MusicVolume*100f;
		soundVolumeSB.ScrollValue = SoundManager.Instance.SoundVolume*100f;
		
		// The bar stores quality times scrollStep; with a step of 20, quality 3 shows as 60, and
		// OnGraphicsQualityChange turns 60 back into 3, truncating any value between steps.
		graphicsQualitySB.ScrollValue = PlayerStats.Instance.GraphicsQuality*graphicsQualitySB.scrollStep;

		resolutionsSL.ItemIndex = GetCurrentResolutionIndex();

		customCursorDotText.renderer.enabled = PlayerStats.Instance.CustomCursor;
	}
	
	private void SetCustomCursor() {
		PlayerStats.Instance.SetCustomCursor();
		UpdateStatus(false);
	}
	
	private void SetDifficulty(int v) {
		PlayerStats.Instance.SetDifficulty(v);
		UpdateStatus(false);
		mainScreenGUI.UpdateExpertmodeOn();
		// The boxes show the results of the chosen difficulty when the level select next opens.
		mainScreenGUI.updateBoxGUIFlag = true;
	}

	private void ShowConfirmDialog() {
		resetDialogGroup.SetActiveRecursively(true);
		MainScreenGUI.guiStatus = MainScreenGUI.MainMenuGUISatus.RESET_DIALOG;	
	}
	
	private void OnSoundVolumeChange() {
		PlayerStats.Instance.SetSound(soundVolumeSB.ScrollValue/100.0f);
	}

	private void OnMusicVolumeChange() {
		PlayerStats.Instance.SetMusic(musicVolumeSB.ScrollValue/100.0f);
	}
	
	private void OnGraphicsQualityChange() {
		PlayerStats.Instance.SetGraphicsQuality((int)(graphicsQualitySB.ScrollValue/graphicsQualitySB.scrollStep));
		
		ShowGraphicsQualityWarning();
	}
	
	private void OnResolutionChange () {
		SetResolution();
		ShowResolutionWarning();
	}

	private void SetResolution() {
		// Stores the choice under two pairs of keys without resizing the current screen; the list
		// index must be in range for resolutions.
		PlayerPrefs.SetInt("Screenmanager Resolution Width", resolutions[resolutionsSL.ItemIndex].width);
		PlayerPrefs.SetInt("Screenmanager Resolution Height", resolutions[resolutionsSL.ItemIndex].height);
		PlayerPrefs.SetInt("PW_SCREEN_WIDTH", resolutions[resolutionsSL.ItemIndex].width);
		PlayerPrefs.SetInt("PW_SCREEN_HEIGHT", resolutions[resolutionsSL.ItemIndex].height);
		
		Debug.Log(string.Format("OptionsGUI.SetResolution->PW_SCREEN_WIDTH {0}",resolutions[resolutionsSL.ItemIndex].width));
		Debug.Log(string.Format("OptionsGUI.SetResolution->PW_SCREEN_HEIGHT {0}",resolutions[resolutionsSL.ItemIndex].height));
	}
	private int GetCurrentResolutionIndex () {
		// Returns the first entry whose size equals the current screen, or 0 when none match or
		// the list is empty, so the list falls back to its first item.
		if (resolutions != null && resolutions.Length > 0) {
			for (int i =0; i<resolutions.Length;i++) {
				if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height) {
					return i;
				}
			}
		}
		return 0;
	}
	
	private void ShowGraphicsQualityWarning() {
		graphicsQualityWarning.active = true;
		warning.SetActiveRecursively(true);
	}
	
	private void ShowResolutionWarning () {
		resolutionWarning.active = true;
		warning.SetActiveRecursively(true);
	}
}
