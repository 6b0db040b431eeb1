/*
 * Fits the camera to the screen the same way LevelGUI does and stretches the background over the
 * whole view with its texture tiled every 256 units. On Start it loads either the briefing scene
 * or the stored level.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {

	public GameObject backGround;
	
	[HideInInspector]
	public float virtualScreenWidth;
	[HideInInspector]
	public float virtualScreenHeight;

	void Awake() {
		
		camera.orthographic = true;  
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

		backGround.transform.localScale = new Vector3(virtualScreenWidth,virtualScreenHeight,1.0f);
		// Tiling scales with the view, e.g. a 1024x768 virtual screen repeats the texture 4 by 3
		// times.
		backGround.renderer.material.SetTextureScale("_MainTex", new Vector2(virtualScreenWidth/256.0f, virtualScreenHeight/256.0f));
	}

    private void Start() {
	    if (Globals.Instance.levelName != string.Empty) {
		    // The briefing scene is used only when it is requested and the level index is above 0;
		    // otherwise the named level loads directly.
		    if (Globals.Instance.shouldLoadBriefing && Globals.Instance.levelIndex > 0) {
			    Application.LoadLevel("BriefingScene");
		    } else {
			    Application.LoadLevel(Globals.Instance.levelName);
		    }
	    }
    }

}
