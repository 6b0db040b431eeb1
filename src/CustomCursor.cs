using UnityEngine;

public class CustomCursor : MonoBehaviour
{
	public Texture2D cursorTexture;
	public int cursorSizeX = 32;
	public int cursorSizeY = 32;

	/// <summary>
	/// Hidden in Awake so the system cursor stays hidden until Start reads the player setting.
	/// Start brings it back if the custom cursor is off.
	/// </summary>
	void Awake()
	{
		Screen.showCursor = false;
	}

	void Start()
	{
		if (!PlayerStats.Instance.CustomCursor) {
			Screen.showCursor = true;
		}
	}
	
	void OnGUI()
	{
		GUI.depth = -1; // Make sure the cursor is drawn on top of all the other controls
		if (Screen.showCursor) {
			return;
		} else {
			// Input.mousePosition counts y up from the bottom, while GUI counts it down from the
			// top, hence Screen.height minus y.
			GUI.DrawTexture (new Rect (Input.mousePosition.x, Screen.height - Input.mousePosition.y, cursorSizeX, cursorSizeY), cursorTexture);
		}
	}
}
