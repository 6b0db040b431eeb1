// The LoadScreen scene: LoadingScreen on a GUI camera with its background; it sends the player on
// to the briefing or the level that Globals names.
using UnityEngine;

static class LoadScreenScene {
	public static void Build() {
		Camera camera = Make.GuiCamera("guiCamera");
		LoadingScreen screen = camera.gameObject.AddComponent<LoadingScreen>();
		screen.backGround = Make.Background("backGround", camera.transform, new Vector3(0, 0, 10));
	}
}
