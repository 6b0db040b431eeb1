/*
 * Runs the opening splash sequence. On Windows builds, Awake reapplies a resolution saved in
 * PlayerPrefs and hides the cursor. If the graphics card reports a shader level below 20, it shows
 * a warning dialog instead of starting the animation. Start sizes each splash GUITexture to a
 * centred 4:3 rectangle at the target height. ShowSplash and HideSplash take a splash index and
 * play its fade clip forward or backward; LoadScreen loads levelName.
 */
using UnityEngine;

public class SplashScreenFadeInOut : MonoBehaviour 
{
		public GUITexture[] splashScreens;
		public float fadeSpeed = 0.5f;
		public string levelName = string.Empty;
		private bool drawAlertGUI;
		
		private int fullScreen = -1;
		private int targetWidth = -1;
		private int targetHeight = -1;

		private void Awake()
		{
			fullScreen = -1;
			targetWidth = -1;
			targetHeight = -1;
			
			if(Application.platform == RuntimePlatform.WindowsPlayer)
			{
				fullScreen = PlayerPrefs.GetInt("PW_FULLSCREEN", -1);
				targetWidth = PlayerPrefs.GetInt("PW_SCREEN_WIDTH", -1);
				targetHeight = PlayerPrefs.GetInt("PW_SCREEN_HEIGHT", -1);
				
				Debug.Log("Awake->PW_FULLSCREEN " + fullScreen);
				Debug.Log("Awake->PW_SCREEN_WIDTH " + targetWidth);
				Debug.Log("Awake->PW_SCREEN_HEIGHT " + targetHeight);
				
				// The resolution is applied only when all three keys were saved; any missing key
				// stays -1 and the current mode is kept.
				if(fullScreen > -1 && targetWidth > -1 && targetHeight > -1)
				{
					Screen.SetResolution(targetWidth, targetHeight, fullScreen == 1);
				}
			}
			
			Screen.showCursor = false;
			CheckPS2();
		}
		
		private void CheckPS2()
		{
			// A level below 20 means below Shader Model 2.0; the animation then waits until
			// Continue is pressed in OnGUI.
			if(SystemInfo.graphicsShaderLevel < 20)
			{
				drawAlertGUI = true;
				
				Screen.showCursor = true;
				return;
			}
			else
			{
				animation.Play();
			}
		}
		
		private void Start ()
		{
			float height = Screen.height;
			// Uses the saved height instead of Screen.height when one was stored.
			if(targetHeight > -1)
			{
				height = targetHeight;
			}
			
			for(int i = 0; i < splashScreens.Length; i++)
			{
				Rect pixRect = splashScreens[i].pixelInset;
	
				// The width is four thirds of the height: a height of 768 gives a width of 1024, x
				// of -512 and y of -384, centring the texture on its position.
				pixRect.width = height * 4.0f/3.0f;
				pixRect.height = height;
				
				pixRect.x = -pixRect.width / 2;
				pixRect.y = -height / 2;
				
				splashScreens[i].pixelInset = pixRect;
			}
		}
		
		public void ShowSplash(int splashIdx)
		{
			splashScreens[splashIdx].animation["Splash_Fade_In"].speed = fadeSpeed;
			splashScreens[splashIdx].animation.Play();
		}
		
		public void HideSplash(int splashIdx)
		{
			// Reuses the fade-in clip backwards, starting from its last frame, so hiding takes as
			// long as showing.
			splashScreens[splashIdx].animation["Splash_Fade_In"].speed = -fadeSpeed;
			splashScreens[splashIdx].animation["Splash_Fade_In"].time = splashScreens[splashIdx].animation["Splash_Fade_In"].length;
			splashScreens[splashIdx].animation.Play(); 		
		}

		public void LoadScreen()
		{
			Application.LoadLevel (levelName);
		}
		
		void OnGUI()
		{
			if(drawAlertGUI)
			{
				GUI.color = Color.white;
				GUI.BeginGroup(new Rect(Screen.width/2 - 100, Screen.height/2 - 100, 210, 200));
			    GUI.Label(new Rect(0,0, 200, 100),"WARNING!\n\nYour graphics card does not support Shader Model 2.x. Game might not render properly.\n\nDo you still want to continue?");
				if(GUI.Button(new Rect(0, 110, 100, 30), "Continue"))
				{
					// Continue closes the dialog, hides the cursor again and starts the animation
					// that CheckPS2 held back.
					drawAlertGUI = false;
					Screen.showCursor = false;
					animation.Play();
				}

				if(GUI.Button(new Rect(110, 110, 100, 30), "Exit"))
				{
					Application.Quit();
				}
				GUI.EndGroup();
				
			}
		}
}
