// The Splash scene, where the program starts: the splash object fades two splash pictures in and
// out through its animation's events and then loads the main screen; the intro video plays on a
// quad; the ApplicationQuit object keeps the full-screen setting at quit.
using UnityEngine;

static class SplashScene {
	public static void Build() {
		GameObject go = new GameObject("splashScreen");
		SplashScreenFadeInOut splash = go.AddComponent<SplashScreenFadeInOut>();
		splash.levelName = "MainScreen";
		splash.splashScreens = new GUITexture[2];
		for (int i = 0; i < splash.splashScreens.Length; i++) {
			GameObject picture = Make.Object("splashScreen" + (i + 1), null, new Vector3(0.5f, 0.5f, i));
			splash.splashScreens[i] = picture.AddComponent<GUITexture>();
			splash.splashScreens[i].texture = Make.Texture(picture.name);
			picture.AddComponent<Animation>().AddClip(Make.Clip(1), "Splash_Fade_In");
		}
		// A fade takes 2 s at fadeSpeed 0.5; the main screen loads within 10 s.
		go.AddComponent<Animation>().AddClip(Make.Clip(9.5f,
			Make.Event(0.5f, "ShowSplash", 0),
			Make.Event(3, "HideSplash", 0),
			Make.Event(5, "ShowSplash", 1),
			Make.Event(7.5f, "HideSplash", 1),
			Make.Event(9.5f, "LoadScreen")), "Splash");

		new GameObject("applicationQuit").AddComponent<ApplicationQuit>();

		Camera camera = Make.GuiCamera("videoCamera");
		GameObject video = Make.Object("introVideo", camera.transform, new Vector3(0, 0, 10));
		video.AddComponent<MeshRenderer>().material = Make.Material("introVideo");
		video.renderer.material.mainTexture = new MovieTexture { name = "introMovie" };
		video.AddComponent<VideoStart>();
	}
}
