// The level scene on the host's Level1: waves, units, radar, camera, pause and speed-up, then the
// rules they rest on. Level1: treasure 300, lives 10, three waves; six cars from 3 s (2 s apart),
// tanks and planes from 35 s, a dirigible at 70 s.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : IDisposable {
	/// <summary>
	/// xUnit builds a new instance for each test, so each test starts from its own Play on Level1.
	/// </summary>
	readonly Play play = new Play("Level1");

	SceneManager Manager {
		get { return SceneManager.Instance; }
	}

	// No run prints an error.
	public void Dispose() {
		play.NoError();
	}

	static Unit Spawn(GameObject prefab, Vector3 position) {
		// Instantiate returns an Object, so it is cast to GameObject before taking its Unit; the
		// unit is not put in Manager.Units here, and callers that need that add it themselves.
		return ((GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity)).GetComponent<Unit>();
	}

	int MarksShown() {
		// Counts only the marks that Look reports as drawn pictures, so hidden marks are left out:
		// 6 show at the start while 12 mark objects exist.
		return play.Look().Count(l => l.StartsWith("picture unitMark"));
	}

	[Fact]
	public void TheLevelOpensWithItsNumbersMusicRadarAndTrail() {
		Assert.Contains("sound levelMusic", play.Output.Split('\n'));
		List<string> look = play.Look();
		Assert.Contains("text treasureText = 300", look);
		Assert.Contains("text livesText = 10", look);
		// The wave text holds a literal backslash and n (escaped in this string): wave 0 over the
		// three waves.
		Assert.Contains("text waveText = 0\\n--\\n3", look);
		// Counts every mark object under the marks group, shown or not, unlike MarksShown.
		Assert.Equal(12, Engine.objects.Count(go => go.transform.parent == Manager.levelGUI.radarGUI.marksGroup.transform));
		AirPathTrail trail = Manager.airPathTrail;
		Assert.True(trail.particleEmitter.emit);
		// Precision 1 compares to one decimal; the plane in UnitsFollowTheirPaths flies at the
		// same height 20.
		Assert.Equal(20, trail.transform.position.y, 1);
		// The air path's mark: the second leg's piece starts square across that leg.
		Vector3[] mark = Play.Find("airPathMark").GetComponent<MeshFilter>().mesh.vertices;
		// Precision 3 lets the dot product be off by up to half a thousandth and still count as
		// square.
		Assert.Equal(0, Vector3.Dot(mark[6] - mark[7], Manager.airWayPoints[2].position - Manager.airWayPoints[1].position), 3);
	}

	[Fact]
	public void NextWaveRunsTheWavesAndCountsDownToEachGroup() {
		Assert.Contains("sound waveAlarm", play.Run("click nextWave"));
		// A second click is ignored: no mouseUp sound, and the button's texture offset reads zero.
		Assert.DoesNotContain("sound mouseUp", play.Run("click nextWave"));
		Assert.Equal(Vector2.zero, Manager.levelGUI.nextWave.renderer.material.mainTextureOffset);
		// At 4.5 s only the first car is out (cars from 3 s, 2 s apart), so Single holds; 30 s are
		// left before the 35 s group.
		play.Run("wait 4.5");
		Assert.Equal("30", play.Text("timeText"));
		Assert.Equal("1\\n--\\n3", play.Text("waveText"));
		Assert.InRange(Manager.Units.Values.Single().Position.x, -76, -74);
		// The next alarm falls between 30.5 s and 31.5 s after the click, before that wave's
		// groups spawn at 35 s.
		Assert.DoesNotContain("sound waveAlarm", play.Run("wait 26"));
		Assert.Contains("sound waveAlarm", play.Run("wait 1"));
		// At 71.5 s the dirigible's wave at 70 s has begun, so the text reads 3 of 3 and the
		// button is gone, with no wave left to call.
		play.Run("wait 40");
		Assert.Equal("3\\n--\\n3", play.Text("waveText"));
		Assert.DoesNotContain("button nextWave", play.Look());
	}

	[Fact]
	public void UnitsFollowTheirPathsAndAnEscapeCostsALife() {
		// At 20 s all six cars are out (3 s to 13 s) and on the ground; each car holds the one
		// spawned before it as PrevUnit.
		play.Run("click nextWave", "wait 20");
		Unit[] cars = Manager.Units.Values.ToArray();
		Assert.Equal(6, cars.Length);
		Assert.All(cars, car => Assert.Equal(0, car.Position.y, 3));
		Assert.Equal(4, cars[0].CurrentWayPointIndex);
		Assert.Same(cars[0], cars[1].PrevUnit);
		// The first car escapes between 29 s and 30 s: lives go from 10 to 9 with the escape
		// sound, and the car is gone from Units.
		play.Run("wait 9");
		Assert.Equal("10", play.Text("livesText"));
		Assert.Contains("sound enemyEscaped", play.Run("wait 1"));
		Assert.Equal("9", play.Text("livesText"));
		Assert.True(cars[0] == null);
		Assert.Equal(5, Manager.Units.Count);
		// At 38 s a plane from the 35 s group is on the air path at height 20.
		play.Run("wait 8");
		Unit plane = Manager.Units.Values.First(u => u.IsAirUnit);
		Assert.Equal(20, plane.Position.y, 3);
		Assert.Equal(35, plane.Position.z, 1);
	}

	[Fact]
	public void RadarMarksScrollAndHideOffTheStrip() {
		Assert.Equal(6, MarksShown());
		// The strip's picture upright: each corner of its quad takes that corner of the texture.
		Mesh strip = Manager.levelGUI.radarGUI.GetComponent<MeshFilter>().mesh;
		for (int i = 0; i < 4; i++)
			Assert.Equal(new Vector2(strip.vertices[i].x, strip.vertices[i].y), strip.uv[i]);
		// After 22 s the marks group has scrolled to about x -462, and one mark has left the
		// strip: 5 shown.
		play.Run("click nextWave", "wait 22");
		Assert.InRange(Manager.levelGUI.radarGUI.marksGroup.transform.localPosition.x, -463, -461);
		Assert.Equal(5, MarksShown());
	}

	[Fact]
	public void SpeedupCyclesTheGameTime() {
		// Each click steps 1, 2, 3 and back to 1, and the text and Time.timeScale change together.
		foreach (string speed in new[] { "2", "3", "1" }) {
			play.Run("click speedupButton");
			Assert.Equal(speed, play.Text("speedupText"));
			Assert.Equal(float.Parse(speed), Time.timeScale);
		}
	}

	[Fact]
	public void CameraPansWithinItsBordersZoomsAndTurns() {
		CameraControl control = Manager.cameraControl;
		Transform target = control.cameraTarget;
		// Four seconds of D pan the target past the border, so it stops exactly at rightBorder
		// instead of going beyond it.
		play.Run("hold D 4");
		Assert.Equal(control.rightBorder, target.position.x);
		// A 300-pixel drag brings it back left of 40, and UpArrow moves it toward +z.
		play.Run("drag 300 0");
		Assert.True(target.position.x < 40);
		play.Run("hold UpArrow 1");
		Assert.True(target.position.z > 10);
		// The zoomIn button shortens distance, while the Minus key and a wheel step of 1 each
		// lengthen it; each reading comes 1 s after the input.
		float distance = control.distance;
		play.Run("click zoomIn", "wait 1");
		Assert.True(control.distance < distance);
		distance = control.distance;
		play.Run("key Minus", "wait 1");
		Assert.True(control.distance > distance);
		distance = control.distance;
		play.Run("wheel 1", "wait 1");
		Assert.True(control.distance > distance);
		// A right-button drag of 200 turns the target about y to between 1 and 90 degrees.
		play.Run("rdrag 200", "wait 1");
		Assert.InRange(target.eulerAngles.y, 1, 90);
	}

	[Fact]
	public void PauseFreezesAndItsMenuResumesRestartsOrLeaves() {
		// Speed-up goes to 2 before the pause, so the check after resume shows speed back at 1,
		// not 2.
		play.Run("click nextWave", "wait 4", "click speedupButton", "click pause");
		Unit car = Manager.Units.Values.Single();
		float x = car.Position.x;
		play.Run("wait 1");
		// timeScale 0 leaves the car's x exactly unchanged after 1 s; the car's audio is muted,
		// and resume sets it back to 1.
		Assert.Equal(x, car.Position.x);
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("text resumeText = Resume", play.Look());
		Assert.Equal(0, car.audio.volume);
		play.Run("click resumeText");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("1", play.Text("speedupText"));
		Assert.DoesNotContain("text resumeText = Resume", play.Look());
		Assert.Equal(1, car.audio.volume);
		// Restart goes through LoadScreen to Level1, and both scene lines come within the 0.1 s
		// wait.
		List<string> lines = play.Run("click pause", "click restartText", "wait 0.1");
		Assert.Equal(new[] { "scene LoadScreen", "scene Level1" }, lines.Where(l => l.StartsWith("scene")));
		Assert.Contains("scene MainScreen", play.Run("click pause", "click mainMenuText"));
	}

	[Fact]
	public void HealthBarsFollowTheUnitsAndTheFrameRateShows() {
		play.Run("click nextWave", "wait 6");
		Unit first = Manager.Units.Values[0];
		first.DoDamage(first.maxHealth / 2);
		play.Run("wait 0.1");
		// The fifth word of each gui box line is its width; sorting removes any dependence on draw
		// order.
		float[] widths = play.Look().Where(l => l.StartsWith("gui box ")).Select(l => float.Parse(l.Split(' ')[4])).OrderBy(w => w).ToArray();
		Assert.Equal(new float[] { 13, 26, 28, 28 }, widths);
		Assert.Equal("50.00", play.Text("framesPerSecond"));
	}

	[Fact]
	public void SecondsToNextWaveIsUnsetBeforeTheWavesAndAfterTheLastGroup() {
		// 10000 comes back when no group is left to count down to: before the first click and once
		// every group is spawned.
		Assert.Equal(10000, Manager.SecondsToNextWave());
		play.Run("click nextWave", "wait 1.5");
		// The first group is due at 3 s, so 1.5 s is left, and that comes out as 1.
		Assert.Equal(1, Manager.SecondsToNextWave());
		foreach (UnitsGroup group in Manager.unitsGroups)
			group.isSpawned = true;
		Assert.Equal(10000, Manager.SecondsToNextWave());
	}

	[Theory]
	[InlineData(2.9, 0, 0)]
	[InlineData(3.1, 1, 1)]
	[InlineData(5.1, 2, 1)]
	[InlineData(35.1, 7, 2)]
	public void GroupsAndTheirUnitsSpawnAtTheirOffsets(float seconds, int spawned, int wave) {
		// Rows: at 2.9 s nothing is out; at 3.1 s the first car, in wave 1; at 5.1 s the second
		// car; at 35.1 s the six cars and one unit of the 35 s group, in wave 2.
		play.Run("click nextWave", "wait " + seconds);
		Assert.Equal(spawned, Manager.unitsGroups.Sum(g => g.units.Count(u => u.isSpawned)));
		Assert.Equal(wave, Manager.GetLevelInfo.wave);
	}

	[Theory]
	[InlineData(false, 4, 5)]
	[InlineData(false, 5, -1)]
	[InlineData(true, 2, 3)]
	[InlineData(true, 3, -1)]
	public void GetNextWayPointEndsWithThePath(bool air, int index, int next) {
		// The ground path ends at index 5 and the air path at 3: past the end the next waypoint is
		// null and the index stays.
		Unit unit = Spawn(air ? Manager.airplane1Prefab : Manager.car1Prefab, Vector3.zero);
		unit.CurrentWayPointIndex = index;
		Transform point = Manager.GetNextWayPoint(unit);
		Assert.Same(next < 0 ? null : (air ? Manager.airWayPoints : Manager.groundWayPoints)[next], point);
		Assert.Equal(next < 0 ? index : next, unit.CurrentWayPointIndex);
	}

	[Fact]
	public void KillLifeNeverGoesBelowZero() {
		// From 1 life, two escapes leave 0, but each one still plays the escape sound.
		Manager.GetLevelInfo.lives = 1;
		Manager.KillLife();
		Manager.KillLife();
		Assert.Equal(0, Manager.GetLevelInfo.lives);
		Assert.Equal(2, play.Output.Split('\n').Count(l => l.Trim() == "sound enemyEscaped"));
	}

	// Three stopped cars on the first leg, 10, 40 and 20 from its waypoint, on the given waypoint
	// indices: the new car follows the last one (lowest index, then farthest), a turret aims at the
	// nearest one (highest index, then nearest).
	[Theory]
	[InlineData(2, 1, 1, 1, 0)]
	[InlineData(1, 2, 2, 0, 2)]
	[InlineData(1, 1, 1, 1, 0)]
	public void LastAndNearUnitsGoByWayPointIndexThenDistance(int a, int b, int c, int last, int near) {
		// Traced for row 2 (indices 1, 2, 2): car 0 alone has the lowest index, so it is last;
		// cars 1 and 2 share the highest, and car 2 at 20 is nearer than car 1 at 40.
		float[] xs = { -50, -80, -60 };
		int[] indices = { a, b, c };
		Unit[] cars = new Unit[3];
		for (int i = 0; i < 3; i++) {
			cars[i] = Spawn(Manager.car1Prefab, new Vector3(xs[i], 0, -30));
			cars[i].speed = 0;
			// Keys from 100 keep these cars apart from the wave's first car, which the check at
			// the end reads as Units[0].
			cars[i].Index = 100 + i;
			Manager.Units.Add(100 + i, cars[i]);
		}
		// The indices are set after one 0.02 s step, so that step's update has already run on the
		// new cars.
		play.Run("wait 0.02");
		for (int i = 0; i < 3; i++)
			cars[i].CurrentWayPointIndex = indices[i];
		Weapon gun = ((GameObject)UnityEngine.Object.Instantiate(Manager.heavyGunTurretPrefab, Vector3.zero, Quaternion.identity)).GetComponent<Weapon>();
		// Range 1000 puts all three cars within reach.
		gun.maxDistance = 1000;
		gun.IsPreviewWeapon = true;
		Assert.Same(cars[near], Manager.GetNearUnit(gun));
		// At 3.1 s the wave's first car has spawned and picked its PrevUnit from among the three.
		play.Run("click nextWave", "wait 3.1");
		Assert.Same(cars[last], Manager.Units[0].PrevUnit);
	}

	// The follower's front 2 or 5 behind the leader's back.
	[Theory]
	[InlineData(2, 8, 10, 6)]
	[InlineData(2, 20, 10, 10)]
	[InlineData(5, 8, 10, 10)]
	public void AFollowerTakesThreeQuartersOfTheLeadersSpeedWithinThreeUnits(float gap, float leaderSpeed, float speed, float expected) {
		// Rows: at gap 2, a leader at 8 gives 0.75 × 8 = 6, below the follower's own 10; a leader
		// at 20 would give 15, so the follower keeps 10; at gap 5, more than 3, it keeps 10.
		Unit leader = Spawn(Manager.car1Prefab, new Vector3(-60, 0, -30));
		leader.speed = leaderSpeed;
		Unit follower = Spawn(Manager.car1Prefab, new Vector3(-64 - gap, 0, -30));
		follower.speed = speed;
		follower.PrevUnit = leader;
		play.Run("wait 0.02");
		Assert.Equal(expected, follower.CurrentSpeed, 3);
	}
}
