// The MainScreen scene's main menu, driven through the host as a player would.
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class MainMenuTests {
	[Fact]
	public void MenuShowsItsFiveTextsAndStartsTheMusic() {
		// Each test builds its own Play on MainScreen and ends with NoError, which checks that no
		// error was printed.
		Play play = new Play("MainScreen");
		List<string> lines = play.Look();
		Assert.Contains("sound menuMusic", play.Output.Split('\n'));
		foreach (string name in new[] { "playText", "optionsText", "helpText", "creditsText", "quitText" }) {
			// Each entry gives a text line and a button line: the label is both drawn and
			// clickable.
			Assert.Contains(lines, l => l.StartsWith("text " + name + " = "));
			Assert.Contains("button " + name, lines);
		}
		play.NoError();
	}

	[Fact]
	public void PlayShowsTheLevelSelectAndMainMenuReturns() {
		Play play = new Play("MainScreen");
		List<string> look = play.Run("click playText", "look");
		On.Shows(look, "button box1", "text levelText = 1", "text mainMenuText = Main menu");
		Assert.DoesNotContain("button playText", look);
		look = play.Run("click mainMenuText", "look");
		On.Shows(look, "button playText");
		Assert.DoesNotContain("button box1", look);
		play.NoError();
	}

	[Theory]
	[InlineData("optionsText", "button resetText", "backText")]
	[InlineData("helpText", "button towersText", "mainMenuText")]
	[InlineData("creditsText", "button backText", "backText")]
	public void EachScreenOpensAndReturnsToTheMenu(string open, string shown, string back) {
		Play play = new Play("MainScreen");
		Assert.Contains(shown, play.Run("click " + open, "look"));
		List<string> look = play.Run("click " + back, "look");
		Assert.DoesNotContain(shown, look);
		Assert.Contains("button playText", look);
		// The static guiStatus is back at MAIN_MENU, whichever back control the screen uses
		// (backText or mainMenuText).
		Assert.Equal(MainScreenGUI.MainMenuGUISatus.MAIN_MENU, MainScreenGUI.guiStatus);
		play.NoError();
	}

	[Fact]
	public void QuitEndsTheProgram() {
		Play play = new Play("MainScreen");
		Assert.Contains("quit", play.Run("click quitText"));
		// Quitting prints a quit line and also sets the host's Ended flag.
		Assert.True(play.Host.Ended);
		play.NoError();
	}

	[Fact]
	public void BoxToBriefing() {
		Play play = new Play("MainScreen");
		// One second covers both scene loads, and Globals then hold the chosen level's index 1 and
		// scene name.
		List<string> scenes = play.Run("click playText", "click box1", "wait 1").Where(l => l.StartsWith("scene")).ToList();
		Assert.Equal(new[] { "scene LoadScreen", "scene BriefingScene" }, scenes);
		Assert.Equal(1, Globals.Instance.levelIndex);
		Assert.Equal("Level1", Globals.Instance.levelName);
		play.NoError();
	}
}
