// The scenes the scripts load by name, each built in code when it loads.
using UnityEngine;

static class Scenes {
	public static void Register() {
		Engine.RegisterScene("Splash", SplashScene.Build);
		Engine.RegisterScene("MainScreen", MainScreenScene.Build);
		Engine.RegisterScene("LoadScreen", LoadScreenScene.Build);
		Engine.RegisterScene("BriefingScene", BriefingScene.Build);
		Engine.RegisterScene("Level1", () => LevelScene.Build(1));
		Engine.RegisterScene("Level2", () => LevelScene.Build(2));
	}
}
