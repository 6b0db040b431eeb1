// The end of a level: victory and defeat menus, replay, main menu, next, results kept across a
// restart; then the rules: stars by the thresholds, the lives percentage, saved once, expert apart.
// Level1: lives 10, stars at 3, 6 and 9 lives; Level2: lives 15.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EndTests : IDisposable {
	readonly List<Play> plays = new List<Play>();

	public void Dispose() {
		foreach (Play p in plays)
			p.NoError();
	}

	Play Start(string scene, string prefs = null, Action before = null) {
		Play play = new Play(scene, prefs, before: before);
		plays.Add(play);
		return play;
	}

	// The level with its waves all spawned, no unit on stage and these lives: CheckEndGame, every
	// 3 s, ends it, and the menu shows 3 s later.
	Play Ended(int lives, string scene = "Level1", string prefs = null, Action before = null) {
		Play play = Start(scene, prefs, before);
		foreach (UnitsGroup group in SceneManager.Instance.unitsGroups) {
			group.isSpawned = true;
			foreach (GroupUnit unit in group.units)
				unit.isSpawned = true;
		}
		SceneManager.Instance.GetLevelInfo.lives = lives;
		play.Run("wait 6.1");
		return play;
	}

	static int StarsShown() {
		return new[] { "star1", "star2", "star3" }.Count(s => Play.Find(s) != null);
	}

	static PlayerStats.LevelStats Stats(int level) {
		return PlayerStats.Instance.GetLevelStats(level - 1);
	}

	static string[] Scenes(List<string> lines) {
		return lines.Where(l => l.StartsWith("scene ")).ToArray();
	}

	[Fact]
	public void HoldingLevel1ShowsTheVictoryMenuKeepsTheResultAndOpensLevel2() {
		Play play = Start("Level1");
		play.Run("click place1", "wait 1", "click buttonHeavyGun", "click buttonHeavyGun", "wait 3",
			"click place2", "wait 1", "click buttonCannon", "click buttonCannon", "wait 3", "click nextWave");
		Assert.DoesNotContain("sound victory", play.Run("wait 60"));
		List<string> lines = play.Run("wait 90", "look");
		Assert.Contains("sound victory", lines);
		On.Shows(lines, "button replayText", "button mainMenuText", "button nextText");
		Assert.DoesNotContain("button nextWave", lines);
		Assert.DoesNotContain(lines, l => l.StartsWith("text livesText"));
		Assert.Equal(0, Time.timeScale);
		int lives = SceneManager.Instance.GetLevelInfo.lives;
		Assert.True(lives >= 3);
		Assert.Equal(new[] { StarsShown(), lives * 10, -1 }, new[] { Stats(1).stats, Stats(1).lives, Stats(2).stats });
	}

	[Fact]
	public void AnUndefendedLevelEndsInDefeatWithoutNext() {
		Play play = Start("Level1");
		List<string> lines = play.Run("click nextWave", "wait 110", "look");
		Assert.Contains("sound defeat", lines);
		Assert.DoesNotContain("sound victory", lines);
		On.Shows(lines, "button replayText", "button mainMenuText");
		Assert.DoesNotContain("button nextText", lines);
		Assert.Equal(0, StarsShown());
		Assert.Equal(new[] { -1, -2 }, new[] { Stats(1).stats, Stats(2).stats });
	}

	[Fact]
	public void ReplayReloadsTheLevelWithoutTheBriefing() {
		// As level 1's box left it.
		Play play = Ended(0, before: () => Globals.Instance.levelIndex = 1);
		Assert.Contains("sound defeat", play.Output);
		List<string> lines = play.Run("click replayText", "wait 0.1", "look");
		Assert.Equal(new[] { "scene LoadScreen", "scene Level1" }, Scenes(lines));
		Assert.Contains("text livesText = 10", lines);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void MainMenuShowsTheWonLevelAndItsNextBoxOpen() {
		Play play = Ended(7);
		Assert.Contains("scene MainScreen", play.Run("click mainMenuText"));
		List<string> look = play.Run("click playText", "look");
		On.Shows(look, "text livesText = 70");
		// Box1's three stars, two lit; box2 open.
		Assert.Equal(new[] { true, true, false }, look.Where(l => l.StartsWith("picture star")).Select(l => l.EndsWith(" offset 0.5 0")));
		Assert.Contains(look, l => l.StartsWith("picture box2 ") && l.EndsWith(" offset 0.5 0"));
		List<string> lines = play.Run("click box2", "wait 0.1", "look");
		Assert.Equal(new[] { "scene LoadScreen", "scene BriefingScene" }, Scenes(lines));
		Assert.Contains("text levelNumberText = Level 2", lines);
	}

	[Fact]
	public void NextLoadsTheNextLevelsBriefing() {
		Play play = Ended(7);
		List<string> lines = play.Run("click nextText", "wait 0.1", "look");
		Assert.Equal(new[] { "scene LoadScreen", "scene BriefingScene" }, Scenes(lines));
		Assert.Contains("text levelNumberText = Level 2", lines);
		Assert.Equal("Level2", Globals.Instance.levelName);
	}

	[Fact]
	public void ResultsAreKeptAcrossARestart() {
		string file = Path.GetTempFileName();
		Ended(9, prefs: file).Run("quit");
		Play play = Start("MainScreen", file);
		On.Shows(play.Run("click playText", "look"), "text livesText = 90");
		Assert.Equal(0.5f, On.Offset(On.Box("box1").stars[2]));
		Assert.Equal(0.5f, On.Offset(Play.Find("box2")));
		File.Delete(file);
	}

	// One row for each number of stars: under the first threshold, Level2's 7 of 15 lives kept as 46
	// (the percentage cut to a whole number), at a threshold, lives above the level's count kept as 100.
	[Theory]
	[InlineData("Level1", 2, 0, 20)]
	[InlineData("Level2", 7, 1, 46)]
	[InlineData("Level1", 6, 2, 60)]
	[InlineData("Level1", 12, 3, 100)]
	public void StarsAndLivesKeptFollowTheLevelsThresholds(string scene, int lives, int stars, int percent) {
		Play play = Ended(lives, scene);
		Assert.Contains("sound victory", play.Output);
		Assert.Equal(stars, StarsShown());
		int level = scene == "Level1" ? 1 : 2;
		Assert.Equal(new[] { stars, percent }, new[] { Stats(level).stats, Stats(level).lives });
	}

	// Once ended, the check stops: lives won back and the game running again save nothing more.
	[Fact]
	public void AVictoryIsSavedOnce() {
		Play play = Ended(4);
		SceneManager.Instance.GetLevelInfo.lives = 10;
		Time.timeScale = 1;
		play.Run("wait 7");
		Assert.Equal(new[] { 1, 40 }, new[] { Stats(1).stats, Stats(1).lives });
		Assert.Single(play.Output.Split('\n'), l => l.Trim() == "sound victory");
	}

	[Fact]
	public void ExpertResultsAreKeptApartFromNormalOnes() {
		Ended(7, before: () => PlayerStats.Instance.SetDifficulty(10));
		Assert.Equal(new[] { 2, 70, -1 }, new[] { Stats(1).expStats, Stats(1).expLives, Stats(2).expStats });
		Assert.Equal(new[] { -1, 0, -2 }, new[] { Stats(1).stats, Stats(1).lives, Stats(2).stats });
	}
}
