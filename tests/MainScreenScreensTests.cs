// The screens the main menu opens (level select, options, reset dialog, help, credits), driven
// through the host; then the rules they rest on: the bar's clamp, the list's ends, level results.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Helpers for reading the scene's objects and Look lines, shared with EndTests.
/// </summary>
static class On {
	// A level box's parts, as BoxGUI holds them.
	public static BoxGUI Box(string name) {
		return Play.Find(name).GetComponent<BoxGUI>();
	}

	// The texture half a sprite shows: 0.5 is the right half (unlocked, earned, current page...).
	public static float Offset(GameObject go) {
		// Only x is read, from the stub Material's _MainTex entry, which is zero when never set.
		return go.renderer.material.mainTextureOffset.x;
	}

	public static void Shows(List<string> look, params string[] lines) {
		// Each line has to match a whole Look line, and the first missing one ends the check.
		foreach (string line in lines)
			Assert.Contains(line, look);
	}
}

public class MainScreenScreensTests {
	[Fact]
	public void ArrowsAndKeysSlideThePages() {
		Play play = new Play("MainScreen");
		// The first page has no left arrow.
		Assert.DoesNotContain("button buttonLeft", play.Run("click playText", "look"));
		// Six boxes to a page: page 2 holds 7 to 12, and page 4 holds 19 to 24 and is the last, so
		// it has no right arrow; each slide gets 1.1 s before the look.
		List<string> look = play.Run("click buttonRight", "wait 1.1", "look");
		On.Shows(look, "button box7", "button box12", "button buttonLeft", "button buttonRight");
		Assert.DoesNotContain("button box1", look);
		// The current page's button shows the right half of its texture, and the others show the
		// left half.
		Assert.Equal(0.5f, On.Offset(Play.Find("pageButton2")));
		Assert.Equal(0f, On.Offset(Play.Find("pageButton1")));
		look = play.Run("key RightArrow", "wait 1.1", "key RightArrow", "wait 1.1", "look");
		On.Shows(look, "button box19", "button box24");
		Assert.DoesNotContain("button buttonRight", look);
		On.Shows(play.Run("key LeftArrow", "wait 1.1", "look"), "button box13", "button buttonRight");
		On.Shows(play.Run("click mainMenuText", "look"), "button playText");
		play.NoError();
	}

	[Fact]
	public void BoxesShowResultsAndLockedOrNamelessOnesOnlyClick() {
		Play play = new Play("MainScreen");
		// Arguments, going by the checks here: level number, stars, lives, difficulty (1 normal,
		// 10 expert).
		PlayerStats.Instance.SaveLevelVictory(1, 2, 12, 1);
		PlayerStats.Instance.SaveLevelVictory(2, 1, 5, 1);
		// Winning levels 1 and 2 opens level 3, which shows its number but no lives text, since it
		// has no result.
		On.Shows(play.Run("click playText", "look"), "text levelText = 3", "text livesText = 12", "text livesText = 5");
		Assert.Equal(new[] { 0.5f, 0.5f, 0f }, On.Box("box1").stars.Select(On.Offset));
		Assert.True(On.Box("box1").stars[2].renderer.enabled);
		Assert.Equal(0.5f, On.Offset(Play.Find("box3")));
		Assert.False(On.Box("box3").livesText.renderer.enabled);
		Assert.Equal(0.5f, On.Offset(On.Box("box4").plajka));
		// Neither click loads a scene: box3 and box4 each only play mouseUp.
		List<string> lines = play.Run("click box3", "click box4", "wait 0.1");
		Assert.Equal(2, lines.Count(l => l == "sound mouseUp"));
		Assert.DoesNotContain(lines, l => l.StartsWith("scene"));
		play.NoError();
	}

	[Fact]
	public void DifficultyMovesTheDotAndTheBoxesShowItsResults() {
		Play play = new Play("MainScreen");
		// The same level won in normal (3 stars, 10 lives) and in expert (1 star, 4 lives) keeps
		// both results, and the boxes show the set that matches the current difficulty.
		PlayerStats.Instance.SaveLevelVictory(1, 3, 10, 1);
		PlayerStats.Instance.SaveLevelVictory(1, 1, 4, 10);
		List<string> look = play.Run("click playText", "look");
		On.Shows(look, "text livesText = 10");
		look = play.Run("click mainMenuText", "click optionsText", "click expertText", "look");
		On.Shows(look, "text expertDotText = *", "text expertModeOn = Expert mode");
		Assert.DoesNotContain("text normalDotText = *", look);
		Assert.Equal(10, PlayerStats.Instance.Difficulty);
		On.Shows(play.Run("click backText", "click playText", "look"), "text livesText = 4");
		// Expert results come with the expert bubble and their own stars: one star, so the second
		// is unlit.
		Assert.True(On.Box("box1").expertBubble.renderer.enabled);
		Assert.Equal(0f, On.Offset(On.Box("box1").stars[1]));
		look = play.Run("click mainMenuText", "click optionsText", "click normalText", "look");
		On.Shows(look, "text normalDotText = *");
		Assert.DoesNotContain("text expertModeOn = Expert mode", look);
		play.NoError();
	}

	[Fact]
	public void ArrowsSetTheMusicAndSoundVolumes() {
		Play play = new Play("MainScreen");
		// Each arrow click moves a volume by a tenth: two musicLeft clicks from 1 give 0.8 and one
		// soundLeft gives 0.9; levelAudio ends at 0.6, not 0.8.
		play.Run("click optionsText", "click musicLeft", "click musicLeft", "click soundLeft");
		SoundManager sound = SoundManager.Instance;
		Assert.Equal(0.8f, sound.MusicVolume, 3);
		Assert.Equal(0.8f, sound.menuAudio.volume, 3);
		Assert.Equal(0.6f, sound.levelAudio.volume, 3);
		Assert.Equal(0.9f, sound.SoundVolume, 3);
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("PW_MUSIC_VOLUME", 1), 3);
		// The star sits at -110 + volume × 220 along a track from -110 to 110, so 0.8 gives 66.
		Assert.Equal(-110 + 0.8f * 220, Play.Find("musicVolumeSB").GetComponent<ScrollBar>().star.transform.localPosition.x, 3);
		play.Run("click musicRight");
		Assert.Equal(0.9f, sound.MusicVolume, 3);
		play.NoError();
	}

	[Fact]
	public void QualityAndResolutionAreKeptAndWarned() {
		Play play = new Play("MainScreen");
		List<string> look = play.Run("click optionsText", "look");
		// The options open at 1024x768 with no warning shown.
		On.Shows(look, "text currentText = 1024x768");
		Assert.DoesNotContain(look, l => l.Contains("Warning = ") || l.StartsWith("text warning"));
		// qualityLeft lowers GraphicsQuality to 2 and raises a warning that applies at the next
		// start; the resolution warning stays off until the resolution itself changes.
		look = play.Run("click qualityLeft", "look");
		Assert.Equal(2, PlayerStats.Instance.GraphicsQuality);
		On.Shows(look, "text graphicsQualityWarning = !", "text warning = ! takes effect at the next start");
		Assert.DoesNotContain("text resolutionWarning = !", look);
		On.Shows(play.Run("click resolutionRight", "look"), "text currentText = 1280x720", "text resolutionWarning = !");
		// The new resolution is written under both Unity's Screenmanager keys and the game's PW
		// keys.
		string[] keys = { "Screenmanager Resolution Width", "Screenmanager Resolution Height", "PW_SCREEN_WIDTH", "PW_SCREEN_HEIGHT" };
		Assert.Equal(new[] { 1280, 720, 1280, 720 }, keys.Select(k => PlayerPrefs.GetInt(k, 0)));
		play.NoError();
	}

	[Fact]
	public void FullScreenAndCustomCursorToggle() {
		Play play = new Play("MainScreen");
		// Both toggles show their dots, but the system cursor stays visible in this scene.
		List<string> look = play.Run("click optionsText", "click fullScreenText", "click customCursorText", "wait 0.1", "look");
		Assert.True(Screen.fullScreen);
		Assert.True(PlayerStats.Instance.CustomCursor);
		On.Shows(look, "text fullScreenDotText = *", "text customCursorDotText = *");
		Assert.True(Screen.showCursor);
		// The next scene with a custom cursor hides the system one and draws its own.
		Engine.LoadScene("MainScreen");
		play.Run("wait 0.1");
		Assert.False(Screen.showCursor);
		play.NoError();
	}

	[Fact]
	public void ResetDialogResetsTheLevelsOnlyOnYes() {
		Play play = new Play("MainScreen");
		PlayerStats.Instance.SaveLevelVictory(1, 3, 10, 1);
		play.Run("click playText", "click mainMenuText", "click optionsText");
		On.Shows(play.Run("click resetText", "look"), "button yesText", "button noText");
		// No closes the dialog and keeps the 3 stars.
		Assert.DoesNotContain("button noText", play.Run("click noText", "look"));
		Assert.Equal(3, PlayerStats.Instance.GetLevelStats(0).stats);
		// Yes resets and leaves the menu on OPTIONS: level 1 goes back to -1 (open, no result) and
		// level 2 to -2, which goes with box2's locked offset 0 below.
		play.Run("click resetText", "click yesText");
		Assert.Equal(MainScreenGUI.MainMenuGUISatus.OPTIONS, MainScreenGUI.guiStatus);
		Assert.Equal(-1, PlayerStats.Instance.GetLevelStats(0).stats);
		Assert.Equal(-2, PlayerStats.Instance.GetLevelStats(1).stats);
		List<string> look = play.Run("click backText", "click playText", "look");
		Assert.DoesNotContain(look, l => l.StartsWith("text livesText"));
		Assert.Equal(0f, On.Offset(Play.Find("box2")));
		Assert.Equal(0.5f, On.Offset(On.Box("box2").plajka));
		// The locked box2 loads no scene.
		Assert.DoesNotContain(play.Run("click box2", "wait 0.1"), l => l.StartsWith("scene"));
		play.NoError();
	}

	[Fact]
	public void HelpTabsShowTheirPagesAndData() {
		Play play = new Play("MainScreen");
		// Help opens on page 1 with no previous button, and page 2 is the last one, with no next.
		List<string> look = play.Run("click helpText", "look");
		On.Shows(look, "button nextText");
		Assert.Contains(look, l => l.StartsWith("text page1 = "));
		Assert.DoesNotContain("button previousText", look);
		look = play.Run("click nextText", "look");
		Assert.Contains(look, l => l.StartsWith("text page2 = "));
		Assert.DoesNotContain("button nextText", look);
		look = play.Run("click enemiesText", "click nextText", "look");
		On.Shows(look, "text unitNameText = Armoured car", "text speed1 = 12", "text health1 = 80", "text reward1 = 25", "text speed3 = 14", "text reward3 = 35");
		look = play.Run("click towersText", "look");
		// The heavy gun shows range star 2 but not 3, and Artillery further on shows star 3.
		On.Shows(look, "text turretNameText = Heavy gun", "text damage1 = 30", "text rate1 = 1.2s", "text cost1 = 100", "text cost3 = 120");
		Assert.Contains(look, l => l.StartsWith("picture rangeStar2 "));
		Assert.DoesNotContain(look, l => l.StartsWith("picture rangeStar3 "));
		Assert.DoesNotContain("button previousText", look);
		look = play.Run("click nextText", "click nextText", "click nextText", "look");
		On.Shows(look, "text turretNameText = Artillery", "text aoeText = Area damage", "text rate1 = 3.5s");
		Assert.Contains(look, l => l.StartsWith("picture rangeStar3 "));
		// After one more next and a round trip through enemies, the towers tab shows a page with
		// percent damages and a note and no next button.
		look = play.Run("click nextText", "click enemiesText", "click towersText", "look");
		On.Shows(look, "text damage1 = 40%/72 #", "text damage2 = 30%/84 #");
		Assert.Contains(look, l => l.StartsWith("text noteText = "));
		Assert.DoesNotContain("button nextText", look);
		On.Shows(play.Run("click mainMenuText", "look"), "button playText");
		play.NoError();
	}

	[Fact]
	public void CreditsShowTheirTextAndOnlyBackReturns() {
		Play play = new Play("MainScreen");
		// While the credits are open, a click on playText brings up no level select.
		List<string> look = play.Run("click creditsText", "click playText", "look");
		Assert.Contains(look, l => l.StartsWith("text credits = "));
		Assert.DoesNotContain("button box1", look);
		look = play.Run("click backText", "look");
		Assert.DoesNotContain(look, l => l.StartsWith("text credits = "));
		Assert.Equal(MainScreenGUI.MainMenuGUISatus.MAIN_MENU, MainScreenGUI.guiStatus);
		play.NoError();
	}

	[Fact]
	public void OptionsAreKeptAcrossARestart() {
		// Two Play runs on one temporary prefs file act as a restart, and finally deletes the file
		// even when a check fails.
		string file = Path.GetTempFileName();
		try {
			Play first = new Play("MainScreen", file);
			// The first run quits before the second opens the same file.
			first.Run("click optionsText", "click expertText", "click musicLeft", "click soundLeft", "click soundLeft", "click qualityRight", "click customCursorText", "quit");
			Play second = new Play("MainScreen", file);
			On.Shows(second.Run("click optionsText", "look"), "text expertDotText = *", "text customCursorDotText = *");
			// The bars run from 0 to 100: music one step left gives 90, sound two steps left gives
			// 80, and quality one step right gives 80.
			Assert.Equal(new[] { 90f, 80f, 80f }, new[] { "musicVolumeSB", "soundVolumeSB", "graphicsQualitySB" }.Select(n => Play.Find(n).GetComponent<ScrollBar>().ScrollValue));
			Assert.Equal(0.9f, SoundManager.Instance.MusicVolume, 3);
			first.NoError();
			second.NoError();
		} finally {
			File.Delete(file);
		}
	}

	[Theory]
	[InlineData("musicLeft", 11, 0f)]
	[InlineData("musicRight", 1, 100f)]
	public void TheBarStaysWithin0And100(string arrow, int clicks, float value) {
		Play play = new Play("MainScreen");
		play.Run("click optionsText");
		play.Run(Enumerable.Repeat("click " + arrow, clicks).ToArray());
		Assert.Equal(value, Play.Find("musicVolumeSB").GetComponent<ScrollBar>().ScrollValue);
		Assert.Equal(value / 100, SoundManager.Instance.MusicVolume, 3);
	}

	[Theory]
	[InlineData("resolutionLeft", 3, "800x600", 800)]
	[InlineData("resolutionRight", 5, "1920x1080", 1920)]
	public void TheResolutionListStopsAtItsEnds(string arrow, int clicks, string shown, int width) {
		Play play = new Play("MainScreen");
		play.Run("click optionsText");
		play.Run(Enumerable.Repeat("click " + arrow, clicks).ToArray());
		Assert.Equal(shown, Play.Find("currentText").GetComponent<TextMesh>().text);
		Assert.Equal(width, PlayerPrefs.GetInt("PW_SCREEN_WIDTH", 0));
	}

	[Fact]
	public void AVictoryKeepsTheBestResultsAndOpensTheNextLevel() {
		// No Play here: Engine.Reset runs first and PlayerStats is used directly.
		Engine.Reset();
		PlayerStats stats = PlayerStats.Instance;
		// Stars and lives each keep their own best: (3 stars, 5 lives) then (1, 9) leaves 3 and 9;
		// a win on level 1 opens level 2 at -1, and a later level 1 win leaves level 2's 2 stars
		// alone.
		stats.SaveLevelVictory(1, 3, 5, 1);
		stats.SaveLevelVictory(1, 1, 9, 1);
		Assert.Equal(3, stats.GetLevelStats(0).stats);
		Assert.Equal(9, stats.GetLevelStats(0).lives);
		Assert.Equal(-1, stats.GetLevelStats(1).stats);
		stats.SaveLevelVictory(2, 2, 1, 1);
		stats.SaveLevelVictory(1, 3, 5, 1);
		Assert.Equal(2, stats.GetLevelStats(1).stats);
	}
}
