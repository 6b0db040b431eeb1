/*
 * Shows the win or defeat panel at the end of a level and turns its three text labels into replay,
 * main menu and next level actions. Show pauses the game by setting the time scale to 0, mutes
 * unit audio, and enables only the stars and labels that fit the result. LateUpdate highlights the
 * label under a held pointer. On release over a label, it resets game speed and loads a scene;
 * replay and next go through the LoadScreen scene using a level name stored in Globals.
 */
using UnityEngine;

public class EndGameMenuGUI : MonoBehaviour
{
    public enum EndGameType { WIN, DEFEAT }

	public Camera guiCamera;
	public LevelGUI levelGUI;
	public GameObject replayText;
	public GameObject mainMenuText;
	public GameObject nextText;
	public GameObject winBG;
	public GameObject defeatBG;
	public GameObject backGround;
	public GameObject[] stars;

	void Start()
	{
		UpdateGUI ();
	}

	void LateUpdate()
	{
		// Every active label is unselected first and then only the one under the pointer is
		// reselected, so the highlight follows the pointer while the button is held.
		if (Input.GetMouseButton (0) && LevelGUI.guiStatus == LevelGUI.LevelGUIStatus.LEVEL_END) {
			if (replayText.active == true) {
				replayText.BroadcastMessage ("Unselect");
			}
			if (mainMenuText.active == true) {
				mainMenuText.BroadcastMessage ("Unselect");
			}
			if (nextText.active == true) {
				nextText.BroadcastMessage ("Unselect");
			}
			
			Ray ray = guiCamera.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			bool touched = Physics.Raycast (ray, out hit, float.PositiveInfinity, (1 << 10));
			if (touched) {
				if (hit.transform.gameObject.GetInstanceID () == replayText.GetInstanceID ()) {
					replayText.BroadcastMessage ("Select");
				}
				if (hit.transform.gameObject.GetInstanceID () == mainMenuText.GetInstanceID ()) {
					mainMenuText.BroadcastMessage ("Select");
				}
				if (hit.transform.gameObject.GetInstanceID () == nextText.GetInstanceID ()) {
					nextText.BroadcastMessage ("Select");
				}
            }
        }

        // Actions happen on release, so a press that slides off a label triggers nothing.
        if (Input.GetMouseButtonUp(0) && LevelGUI.guiStatus == LevelGUI.LevelGUIStatus.LEVEL_END)
        {
			if (replayText.active == true) {
				replayText.BroadcastMessage ("Unselect");
			}
			if (mainMenuText.active == true) {
				mainMenuText.BroadcastMessage ("Unselect");
			}
			if (nextText.active == true) {
				nextText.BroadcastMessage ("Unselect");
			}
			
			Ray ray = guiCamera.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			bool touched = Physics.Raycast (ray, out hit, float.PositiveInfinity, (1 << 10));
			if (touched) {
				if (hit.transform.gameObject.GetInstanceID () == replayText.GetInstanceID ()) {
					SoundManager.Instance.PlayMouseUpSound ();
					SceneManager.Instance.ResetSpeedup ();
					// Replay reloads the current scene through the load screen and skips the
					// briefing, while next stores the following level and asks for its briefing.
					Globals.Instance.levelName = Application.loadedLevelName;
					Globals.Instance.shouldLoadBriefing = false;
					Application.LoadLevel ("LoadScreen");
				}
				if (hit.transform.gameObject.GetInstanceID () == mainMenuText.GetInstanceID ()) {
					SoundManager.Instance.PlayMouseUpSound ();
					SceneManager.Instance.ResetSpeedup ();
					Application.LoadLevel ("MainScreen");
				}
				if (hit.transform.gameObject.GetInstanceID () == nextText.GetInstanceID ()) {
					SoundManager.Instance.PlayMouseUpSound ();
					SceneManager.Instance.ResetSpeedup ();
					Globals.Instance.levelName = SceneManager.Instance.nextLevelName;
					Globals.Instance.levelIndex = SceneManager.Instance.nextLevelIndex;
					Globals.Instance.shouldLoadBriefing = true;
					Application.LoadLevel ("LoadScreen");
				}
			}
		}
	}

	public void Show(EndGameType endGameType, int starCount)
	{
		levelGUI.HideGUI ();
		Time.timeScale = 0;
		SceneManager.Instance.SetUnitsAudioVolume (0);
		gameObject.SetActiveRecursively (true);
		// All stars are cleared, then the first starCount are turned on; for example, starCount 2
		// lights stars[0] and stars[1]. starCount must not exceed stars.Length.
		for(int i = 0; i < stars.Length; i++) {
			stars [i].active = false;
		}
		if (endGameType == EndGameType.WIN) {
			defeatBG.active = false;
			// A win on level 24 offers only replay and main menu.
			if (SceneManager.Instance.GetLevelInfo.level == 24) {
				nextText.active = false;
			}
			for (int i = 0; i < starCount; i++) {
				stars [i].active = true;
			}
			SoundManager.Instance.PlayVictorySound ();
		} else {
			winBG.active = false;
			nextText.active = false;
			SoundManager.Instance.PlayDefeatSound ();
		}
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively (false);
	}

	void UpdateGUI()
	{
		// Stretches the background to the virtual screen size and tiles its texture once per 256
		// units, so a 1024 by 768 virtual screen repeats it 4 by 3 times.
		backGround.transform.localScale = new Vector3 (levelGUI.virtualScreenWidth, levelGUI.virtualScreenHeight, 1);
		backGround.renderer.material.SetTextureScale ("_MainTex", new Vector2 (levelGUI.virtualScreenWidth / 256.0f, levelGUI.virtualScreenHeight / 256.0f));
	}
}
