/*
 * Draws a small health bar above every unit while the level is running or in turret view. Each
 * unit's position, raised 3 units along its up axis, is projected through the scene camera. Units
 * whose projected z is not above 0 are behind the camera and are skipped.
 */
using UnityEngine;

public class GUIUnitsHealthCamera : MonoBehaviour
{
	public Camera sceneCamera;
	
	public GUIStyle lifeBarStyle = new GUIStyle();
	
	public Color maxHealthColor;
	public Color midHealthColor;
	public Color minHealthColor;
	
	private Color barColor;

	void Awake()
	{
		camera.orthographic = true;
		camera.orthographicSize = Screen.height / 2;
		useGUILayout = false;
	}
	
	void OnGUI()
	{
		if (LevelGUI.guiStatus == LevelGUI.LevelGUIStatus.LEVEL_RUNNING || LevelGUI.guiStatus == LevelGUI.LevelGUIStatus.TURRET_VIEW) {
			for (int i = 0; i < SceneManager.Instance.Units.Values.Count; i++) {
				Vector3 pos = sceneCamera.WorldToScreenPoint (SceneManager.Instance.Units.Values [i].transform.position + SceneManager.Instance.Units.Values [i].transform.up * 3f);
				if (pos.z > 0){
					DrawHealthBar (pos, SceneManager.Instance.Units.Values [i].maxHealth, SceneManager.Instance.Units.Values [i].health);
				}
			}
		}
	}
	
	void DrawHealthBar(Vector3 pos, float maxHealth, float health)
	{
		float maxLength = 28;
		// The inner bar fills up to 26 of the 28 pixels, leaving a 1-pixel border; at half health
		// it is 13 pixels long.
		float healthBarLength = (maxLength - 2) * health / maxHealth;
		
		GUI.backgroundColor = Color.black;
		// Screen.height - pos.y turns the bottom-up screen y into the top-down y that GUI
		// rectangles use.
		GUI.Box (new Rect (pos.x - maxLength/2, Screen.height - pos.y, maxLength, 4), "", lifeBarStyle);
		// The colour blends from min to mid over the lower half of health and from mid to max over
		// the upper half, so 75% health gives the midpoint between the mid and max colours.
		if (health >= maxHealth / 2) {
			barColor = Color.Lerp (midHealthColor, maxHealthColor, (health - maxHealth / 2) / (maxHealth / 2));
		} else {
			barColor = Color.Lerp (minHealthColor, midHealthColor, health / (maxHealth / 2));
		}
		GUI.backgroundColor = barColor;
		GUI.Box (new Rect (pos.x - maxLength/2 + 1, Screen.height - pos.y + 1, healthBarLength, 2), "", lifeBarStyle);
		GUI.backgroundColor = Color.white;
	}
}
