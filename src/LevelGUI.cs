/*
 * Drives the in-level HUD. Awake fits an orthographic camera to the screen and places the HUD
 * groups along its edges. Update turns presses and releases on layer-10 buttons into highlights
 * and actions, and LateUpdate refreshes the treasure, wave, lives and countdown texts. Buttons
 * highlight on press through Select messages and act on release. The static guiStatus gates both
 * input and text refresh; the pause button moves it to LEVEL_PAUSED, after which this class
 * ignores clicks while the status stays there. HideGUI and ShowGUI switch the HUD, build/sell
 * menus and radar together.
 */
using UnityEngine;

public class LevelGUI : MonoBehaviour {

	public enum LevelGUIStatus {
		LEVEL_RUNNING,
		LEVEL_PAUSED,
		LEVEL_END,
		TURRET_VIEW
	}

	public enum LevelGUIZoomStatus {
	    ZOOMING,
	    IDLE
    }
	
	/// <summary>
	/// Static, so one zoom state is shared and readable from other classes without a reference; it
	/// is ZOOMING from a zoom-button press until the next mouse release.
	/// </summary>
	public static LevelGUIZoomStatus guiZoomStatus= LevelGUIZoomStatus.IDLE;
	/// <summary>
	/// Static fields outlive scene loads, so Awake resets this to LEVEL_RUNNING each time a level
	/// starts.
	/// </summary>
	public static LevelGUIStatus guiStatus;
	
	public TextMesh livesText;
	public TextMesh waveText;
	public TextMesh treasureText;
	public TextMesh timeText;
	
	
	public GameObject nextWave;
	public GameObject zoomIn;
	public GameObject zoomOut;
	public GameObject pause;
	public GameObject levelGUIGroup;

	public GameObject radarGUIGroup;
	
	public PauseMenuGUI pauseMenuGUI;
	public EndGameMenuGUI endGameMenuGUI;
	public BuildSellMenuGUI buildSellMenuGUI;
	
	public Font smallFont;
	public Material smallFontMaterial;

	public RadarGUI radarGUI;

	public TextMesh speedupText;
	public GameObject speedupButton;

	public GameObject expertModeOn;
	
	public float virtualScreenWidth;
	public float virtualScreenHeight;
	
	void Awake () {
		guiStatus = LevelGUIStatus.LEVEL_RUNNING;
		camera.orthographic = true;  
		// Exact 3:2 screens get a half-height of 320 and exact 4:3 screens 384; other ratios use
		// half the pixel height clamped to that range, e.g. 1280x720 gives 360 and 1920x1080 gives
		// 384.
		if (2*Screen.width == 3*Screen.height) {
			camera.orthographicSize = 320.0f;
		} else if (3*Screen.width == 4*Screen.height){
			camera.orthographicSize = 384.0f;
		} else {
			float halfHeight = Screen.height/2;
			
			halfHeight = Mathf.Clamp(halfHeight,320.0f,384.0f);

			camera.orthographicSize = halfHeight;
		}
		
		//height in the virtual screen = 4:3 width:height
		//Vertical FOV = 2 * orthographicSize
		//Horizontal FOV = 2 * orthographicSize * width     / height
		//                                        aspect
		virtualScreenWidth  = 2*camera.orthographicSize*Screen.width/Screen.height;
		virtualScreenHeight = 2*camera.orthographicSize;
		
		//Set the level GUI group to the right top corner
		Vector3 temp = levelGUIGroup.transform.position;
		// The group sits 128 units left of the right edge, e.g. 1024/2-128 = 384 on a 1024-wide
		// virtual screen.
		temp.x = virtualScreenWidth/2-128.0f;
		temp.y = 0.0f;
		levelGUIGroup.transform.position = temp;
		
		//Set the build/sell menu to the left bottom corner
		temp = buildSellMenuGUI.transform.position;
		temp.x = -virtualScreenWidth/2;
		temp.y = 0.0f;
		buildSellMenuGUI.transform.position = temp;
		
		//Set the radar gui to the top edge
		temp = radarGUIGroup.transform.position;
		temp.y = virtualScreenHeight/2;
		radarGUIGroup.transform.position = temp;
		
		//Set the time text virtual position
		temp = timeText.transform.position;
		temp.x = (temp.x + virtualScreenWidth/2)/virtualScreenWidth;
		temp.y = (temp.y + virtualScreenHeight/2)/virtualScreenHeight;
		
		// The countdown stays hidden until a release on the next-wave button starts the waves.
		timeText.renderer.enabled = false;
		
		useGUILayout = false;
		
		//Set the expert mode label to the bottom edge
		temp = expertModeOn.transform.position;
		temp.x = 0;
		temp.y = -virtualScreenHeight/2+28;
		
		expertModeOn.transform.position = temp;
		
	}
	
	void Start () {
		// Difficulty 1 is the normal setting chosen in OptionsGUI; any other value, such as the 10
		// set for expert, shows the label.
		expertModeOn.renderer.enabled = PlayerStats.Instance.Difficulty != 1;
	}
	
	void Update () {
		// Runs every frame the button is held, so a held zoom button keeps calling the camera zoom
		// and keeps guiZoomStatus at ZOOMING.
		if ( Input.GetMouseButton(0) && guiStatus == LevelGUIStatus.LEVEL_RUNNING) {
			Ray ray;
			RaycastHit hit;
			bool isCollider;
			ray = camera.ScreenPointToRay (Input.mousePosition);
			// Only colliders on layer 10 are tested, so objects on other layers neither block nor
			// count as button hits.
			isCollider = Physics.Raycast (ray, out hit, float.PositiveInfinity,1<<10);
			if (isCollider) {
				// The next-wave button reacts only while no waves are running, matching the
				// Disable sent when they start.
				if(hit.transform.gameObject.GetInstanceID() == nextWave.GetInstanceID() && !SceneManager.Instance.WavesRunning) {
					nextWave.BroadcastMessage("Select");
				}
				if(hit.transform.gameObject.GetInstanceID() == zoomIn.GetInstanceID()) {
					SceneManager.Instance.cameraControl.ZoomOut ();
					zoomIn.BroadcastMessage("Select");
					SceneManager.Instance.ButtonClicked = true;
                    guiZoomStatus = LevelGUIZoomStatus.ZOOMING;
				}
				if(hit.transform.gameObject.GetInstanceID() == zoomOut.GetInstanceID()) {
					SceneManager.Instance.cameraControl.ZoomIn ();
					zoomOut.BroadcastMessage("Select");
					SceneManager.Instance.ButtonClicked = true;
                    guiZoomStatus = LevelGUIZoomStatus.ZOOMING;
				}
				if(hit.transform.gameObject.GetInstanceID() == pause.GetInstanceID()) {
					pause.BroadcastMessage("Select");
				}
			}
		}
		
		// Every release ends zooming and clears highlights before the hit test (the next-wave one
		// only while waves are idle), so a press dragged off a button only removes its highlight.
		if ( Input.GetMouseButtonUp(0) && guiStatus == LevelGUIStatus.LEVEL_RUNNING) {
           guiZoomStatus = LevelGUIZoomStatus.IDLE;
			
			if (!SceneManager.Instance.WavesRunning) {
				nextWave.BroadcastMessage("Unselect");
			}
			zoomIn.BroadcastMessage("Unselect");
			zoomOut.BroadcastMessage("Unselect");
			pause.BroadcastMessage("Unselect");
			
			Ray ray;
			RaycastHit hit;
			bool isCollider;
			ray = camera.ScreenPointToRay (Input.mousePosition);
			isCollider = Physics.Raycast (ray, out hit, float.PositiveInfinity,1<<10);
			if (isCollider) {
				if(hit.transform.gameObject.GetInstanceID() == nextWave.GetInstanceID() && !SceneManager.Instance.WavesRunning) {
					SoundManager.Instance.PlayMouseUpSound();
					
					SceneManager.Instance.RunWaves ();
					
					SceneManager.Instance.ButtonClicked = true;
					
					timeText.renderer.enabled = true;
					
					nextWave.BroadcastMessage("Disable");
				}
				if(hit.transform.gameObject.GetInstanceID() == pause.GetInstanceID()) {
					SoundManager.Instance.PlayMouseUpSound();
					
					// Stopping time freezes the level; ShowPopupMenu then sets LEVEL_PAUSED, which
					// halts this class's input handling and text refresh.
					Time.timeScale = 0.0f;
					isCollider = false;
					ShowPopupMenu();
					SceneManager.Instance.ButtonClicked = true;
				}
				if(hit.transform.gameObject.GetInstanceID() == speedupButton.GetInstanceID()) {
					SoundManager.Instance.PlayMouseUpSound();
					
					SceneManager.Instance.Speedup();
					
					SceneManager.Instance.ButtonClicked = true;
				}
			}
		}
	}
	
	void LateUpdate () {
		if (guiStatus == LevelGUIStatus.LEVEL_RUNNING) {
		
			treasureText.text = SceneManager.Instance.GetLevelInfo.treasure.ToString();
			waveText.text = SceneManager.Instance.GetLevelInfo.wave.ToString() + "\n--\n" + SceneManager.Instance.GetLevelInfo.maxWave.ToString();
			livesText.text = SceneManager.Instance.GetLevelInfo.lives.ToString ();
		
			// Only values from 0 to 99 are shown, so negative or three-digit results leave the
			// countdown blank.
			int dt = SceneManager.Instance.SecondsToNextWave();
			if (dt >= 0 && dt <= 99) {
				timeText.text = dt.ToString();
			} else {
				timeText.text = string.Empty;
			}

            //Disable next wave button when max wave is reached
            if (SceneManager.Instance.GetLevelInfo.wave >= SceneManager.Instance.GetLevelInfo.maxWave) {
                nextWave.active = false;
            }
		}
	}
	
	private void ShowPopupMenu() {
		pauseMenuGUI.Show ();
		guiStatus = LevelGUIStatus.LEVEL_PAUSED;
	}
	
	/// <summary>
	/// Deactivates the HUD group with all its children and hides the build, sell and radar parts;
	/// ShowGUI reverses exactly these four steps.
	/// </summary>
	public void HideGUI() {
		levelGUIGroup.SetActiveRecursively(false);
		buildSellMenuGUI.buildMenuGUI.HideMenu();
		buildSellMenuGUI.sellMenuGUI.HideMenu();
		radarGUI.Hide();
	}

	public void ShowGUI() {
		levelGUIGroup.SetActiveRecursively(true);
		buildSellMenuGUI.buildMenuGUI.ShowMenu();
		buildSellMenuGUI.sellMenuGUI.ShowMenu();
		radarGUI.Show();
	}

	public void UpdateSpeedupText() {
		speedupText.text = SceneManager.Instance.currentSpeedup.ToString();
	}
}
