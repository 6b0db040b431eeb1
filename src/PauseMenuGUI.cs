/*
 * Runs the in-level pause menu while LevelGUI.guiStatus is LEVEL_PAUSED. While the left mouse
 * button is held, it highlights whichever of three text buttons lies under the pointer, and it
 * acts only when the button is released. Resume hides the menu and sets the status back to
 * LEVEL_RUNNING. Restart stores the current level name in Globals and loads "LoadScreen", and main
 * menu loads "MainScreen". Every action first plays the click sound and calls ResetSpeedup. Show
 * and Hide switch the whole object tree on or off and mute or restore unit audio.
 */
using UnityEngine;

public class PauseMenuGUI : MonoBehaviour {

	public Camera guiCamera;
	public LevelGUI levelGUI;
	
	// Use this for initialization
	void Start () 
	{		
		// Runs only once, so a later change to levelGUI's virtual screen size does not resize the
		// background.
		UpdateGUI();
	}
	
	void LateUpdate () 
	{
		// GetMouseButton is true on every frame the button is held, so the highlight follows the
		// pointer instead of being set only on press.
		if(Input.GetMouseButton(0) && (LevelGUI.guiStatus == LevelGUI.LevelGUIStatus.LEVEL_PAUSED))
		{
			// Clearing all three first leaves at most one button highlighted, and none when the
			// ray misses them.
			resumeText.BroadcastMessage("Unselect");
			restartText.BroadcastMessage("Unselect");
			mainMenuText.BroadcastMessage("Unselect");
			
			Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			//casting a ray with a LayerMask for examining only layer 10
			bool objectHit = Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 10);
			
			// The instance IDs are compared with each button's own GameObject, so a hit on a
			// collider attached to some other object never counts as that button.
			if(objectHit && (resumeText.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID()))
			{
				resumeText.BroadcastMessage("Select");
			}
			
			if(objectHit && (restartText.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID()))
			{
				restartText.BroadcastMessage("Select");	
			}
			
			if(objectHit && (mainMenuText.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID()))
			{
				mainMenuText.BroadcastMessage("Select");
			}
		}
		
		// GetMouseButtonUp is true only on the release frame, so pressing on one button and
		// releasing over another triggers the second one.
		if(Input.GetMouseButtonUp(0) && (LevelGUI.guiStatus == LevelGUI.LevelGUIStatus.LEVEL_PAUSED))
		{
			resumeText.BroadcastMessage("Unselect");
			restartText.BroadcastMessage("Unselect");
			mainMenuText.BroadcastMessage("Unselect");
			
			Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			//casting a ray with a LayerMask for examining only layer 10
			bool objectHit = Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 10);			
			
			if(objectHit && (resumeText.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID()))
			{
				SoundManager.Instance.PlayMouseUpSound();
				// Hide deactivates this object, so this LateUpdate stops running until Show is
				// called again.
				Hide();
				SceneManager.Instance.ResetSpeedup();
				LevelGUI.guiStatus = LevelGUI.LevelGUIStatus.LEVEL_RUNNING;
			}
			
			
			if(objectHit && (restartText.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID()))
			{
				SoundManager.Instance.PlayMouseUpSound();
				SceneManager.Instance.ResetSpeedup();
				// The loaded scene replaces this one, so the level to restart is handed on through
				// the Globals singleton before the load.
				Globals.Instance.levelName = Application.loadedLevelName;
				Application.LoadLevel("LoadScreen");
			}
			
			if(objectHit && (mainMenuText.gameObject.GetInstanceID() == hit.transform.gameObject.GetInstanceID()))
			{
				SoundManager.Instance.PlayMouseUpSound();
				SceneManager.Instance.ResetSpeedup();
				Application.LoadLevel("MainScreen");
			}						
		}				
	}
	
	public GameObject resumeText;
	public GameObject restartText;
	public GameObject mainMenuText;
	public GameObject backGround;
	
	public void Show()
	{
		gameObject.SetActiveRecursively(true);
		
		// Mutes unit sounds while the menu is shown; Hide restores the volume to 1.
		SceneManager.Instance.SetUnitsAudioVolume(0f);
	}
	
	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
		
		SceneManager.Instance.SetUnitsAudioVolume(1f);		
	}
	
	private void UpdateGUI()
	{		
		backGround.transform.localScale = new Vector3(levelGUI.virtualScreenWidth, levelGUI.virtualScreenHeight, 1f);			
	}
}
