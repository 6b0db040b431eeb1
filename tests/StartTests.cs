// The program's start: splash, saved resolution, shader warning, intro video, full screen kept at
// quit, loading screen and briefing.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests {
	static string Scenes(IEnumerable<string> lines) {
		return string.Join(" ", lines.Where(l => l.StartsWith("scene ")).Select(l => l.Substring(6)));
	}

	// A prefs file holding these lines (KEY<tab>int<tab>VALUE).
	static string Prefs(params string[] lines) {
		string file = Path.GetTempFileName();
		File.WriteAllLines(file, lines);
		return file;
	}

	// The loading screen after a level box has named its level.
	static Play Loading(string levelName, int levelIndex, bool briefing) {
		Play play = new Play("LoadScreen", before: () => {
			Globals.Instance.levelName = levelName;
			Globals.Instance.levelIndex = levelIndex;
			Globals.Instance.shouldLoadBriefing = briefing;
		});
		play.Run("wait 0.1");
		return play;
	}

	[Fact]
	public void SplashReachesMainScreen() {
		Play play = new Play("Splash");
		Assert.Contains("picture splashScreen1 0.27", play.Run("wait 1", "look"));
		Assert.DoesNotContain("scene MainScreen", play.Run("wait 8"));
		Assert.Contains("scene MainScreen", play.Run("wait 3"));
		play.NoError();
	}

	// All three kept values set the resolution, a partial set keeps it; the splashes are 4:3 at
	// the kept height, else at the screen height.
	[Theory]
	[InlineData("", 1280, 720, true)]
	[InlineData("PW_SCREEN_HEIGHT", 1024, 768, false)]
	public void SplashAppliesSavedResolution(string missing, int width, int height, bool fullScreen) {
		string file = Prefs(new[] { "PW_FULLSCREEN\tint\t1", "PW_SCREEN_WIDTH\tint\t1280", "PW_SCREEN_HEIGHT\tint\t720" }
			.Where(l => missing == "" || !l.StartsWith(missing)).ToArray());
		Play play = new Play("Splash", file);
		play.Run("wait 0.1");
		Assert.Equal((width, height, fullScreen), (Screen.width, Screen.height, Screen.fullScreen));
		foreach (string splash in new[] { "splashScreen1", "splashScreen2" })
			Assert.Equal(new Rect(-height * 2 / 3f, -height / 2f, height * 4 / 3f, height), Play.Find(splash).GetComponent<GUITexture>().pixelInset);
		play.NoError();
		File.Delete(file);
	}

	[Theory]
	[InlineData("Continue", "scene MainScreen", "quit")]
	[InlineData("Exit", "quit", "scene MainScreen")]
	public void ShaderWarningWaitsForItsButtons(string button, string expected, string unexpected) {
		Play play = new Play("Splash", shaderLevel: 10);
		Assert.DoesNotContain("scene MainScreen", play.Run("wait 12"));
		List<string> look = play.Look();
		Assert.Contains(look, l => l.StartsWith("gui WARNING!\\n\\nYour graphics card does not support Shader Model 2.x."));
		Assert.Contains("gui Continue", look);
		Assert.Contains("gui Exit", look);
		List<string> lines = play.Run("click " + button, "wait 12");
		Assert.Contains(expected, lines);
		Assert.DoesNotContain(unexpected, lines);
		play.NoError();
	}

	[Fact]
	public void IntroVideoFillsTheScreenAndPlays() {
		Play play = new Play("Splash");
		play.Run("wait 0.1");
		GameObject video = Play.Find("introVideo");
		Assert.Equal(new Vector3(1024, 768, 1), video.transform.localScale);
		Assert.Contains("picture introVideo 512 384 playing", play.Look());
		play.NoError();
	}

	// The ApplicationQuit object made in Splash still saves at quit on the main screen; the next run
	// starts in the screen mode this one ended with.
	[Fact]
	public void QuitKeepsFullScreen() {
		string file = Prefs();
		Play play = new Play("Splash", file);
		Assert.Contains("scene MainScreen", play.Run("wait 12", "click optionsText", "click fullScreenText"));
		play.Run("quit");
		Assert.Contains("PW_FULLSCREEN\tint\t1", File.ReadAllLines(file));
		play.NoError();
		play = new Play("Splash", file);
		Assert.Contains("text fullScreenDotText = *", play.Run("wait 12", "click optionsText", "wait 0.1", "look"));
		play.Run("quit");
		Assert.Contains("PW_FULLSCREEN\tint\t1", File.ReadAllLines(file));
		play.NoError();
		File.Delete(file);
	}

	// No briefing for level index 0, though asked for; with no level name the screen stays.
	[Theory]
	[InlineData("Level1", 0, true, "LoadScreen Level1")]
	[InlineData("", 0, true, "LoadScreen")]
	public void LoadingScreenRoutes(string levelName, int levelIndex, bool briefing, string scenes) {
		Play play = Loading(levelName, levelIndex, briefing);
		play.Run("wait 1");
		Assert.Equal(scenes, Scenes(play.Output.Split('\n')));
		play.NoError();
	}

	// Cards by material name; a hidden card is null.
	[Theory]
	[InlineData(1, "Enemy columns are moving", "weaponCard1", "intelligenceCard1", null, "heavy_gun cannon flak_cannon artillery car1 air1 tank1 dir")]
	[InlineData(2, "The enemy sends faster cars", "weaponCard5", "intelligenceCard2", "intelligenceCard4", "heavy_gun cannon flak_cannon artillery tesla car2 air2 tank2 dir")]
	public void BriefingShowsTheLevel(int level, string text, string weaponCard, string unitCard, string unitCard2, string kinds) {
		Play play = Loading("Level" + level, level, true);
		Assert.Equal("Level " + level, play.Text("levelNumberText"));
		Assert.StartsWith(text, play.Text("briefingText"));
		string[] cards = new[] { "map", "weaponCard", "unitCard", "unitCard2" }.Select(name => Play.Find(name).renderer)
			.Select(r => r.enabled ? r.material.name : null).ToArray();
		Assert.Equal(new[] { "map" + level, weaponCard, unitCard, unitCard2 }, cards);
		string[] all = { "heavy_gun", "cannon", "flak_cannon", "artillery", "tesla", "car1", "car2", "air1", "air2", "tank1", "tank2", "dir" };
		List<string> look = play.Look();
		Assert.Equal(kinds, string.Join(" ", all.Where(name => look.Any(l => l.StartsWith("picture " + name + " ")))));
		play.NoError();
	}

	[Theory]
	[InlineData("startText", "LoadScreen Level1")]
	[InlineData("backText", "MainScreen")]
	public void BriefingStartAndBack(string text, string scenes) {
		Play play = Loading("Level1", 1, true);
		List<string> lines = play.Run("click " + text, "wait 0.1");
		Assert.Contains("sound mouseUp", lines);
		Assert.Equal(scenes, Scenes(lines));
		play.NoError();
	}
}
