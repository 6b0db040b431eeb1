// Turrets on the host's levels: build, preview, sell, upgrade, turret view, and they fire
// and kill; then the rules they rest on. Level1: treasure 300, heavy gun 100 (upgrades 80, 120),
// artillery 350; Level2: treasure 400, tesla too.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a fresh Play on a level and keeps it in the shared play field, which xUnit's
/// per-test Dispose then checks for printed error lines. The tests mix two styles: player commands
/// (click, key, wait, look) sent through Play, and direct calls on SceneManager.Instance, Weapon
/// and Unit objects cloned from the manager's prefabs. Units cloned by hand get an Index and are
/// added to Manager.Units so the scene's turrets and payouts see them. Numbers in the asserts
/// follow from the level treasures and costs, for example 300 - 100 = 200 after one heavy gun on
/// Level1.
/// </summary>
public class TurretTests : IDisposable {
	/// <summary>
	/// Set by every test, directly or through Built; Dispose reads it, so a test that left it null
	/// would fail there.
	/// </summary>
	Play play;

	/// <summary>
	/// Read on every access, so it always gives the manager of the scene the latest Play started.
	/// </summary>
	SceneManager Manager {
		get { return SceneManager.Instance; }
	}

	/// <summary>
	/// xUnit makes a new instance per test and calls this afterwards, so each run's whole output is
	/// checked once.
	/// </summary>
	public void Dispose() {
		play.NoError();
	}

	// The level with the turret that button builds on the place, effect over.
	Play Built(string level, string place, string button) {
		play = new Play(level);
		// The button is clicked twice because the first click only previews and the second builds;
		// wait 1 lets the menu appear, wait 3 lets the build effect end.
		play.Run("click " + place, "wait 1", "click " + button, "click " + button, "wait 3");
		return play;
	}

	static T Clone<T>(GameObject prefab, Vector3 position) where T : Component {
		// Instantiate returns an Object, hence the cast; GetComponent gives null if the prefab
		// lacks T.
		return ((GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity)).GetComponent<T>();
	}

	Weapon Gun() {
		// A loose heavy gun on no turret place, flagged as a preview.
		Weapon gun = Clone<Weapon>(Manager.heavyGunTurretPrefab, Vector3.zero);
		gun.IsPreviewWeapon = true;
		return gun;
	}

	[Fact]
	public void AClickOnAPlaceShowsTheFlagAndTheBuildMenuUntilEscapeOrTheGround() {
		play = new Play("Level1");
		List<string> look = play.Run("click place1", "wait 1", "look");
		Assert.Contains("text buttonHeavyGunText = 100", look);
		Assert.Contains("text buttonArtilleryText = 350", look);
		Assert.DoesNotContain("button buttonTesla", look);
		Assert.Equal(new Vector3(-30, 0, 0), Play.Find("flag").transform.position);
		Assert.DoesNotContain("button buttonHeavyGun", play.Run("key Escape", "wait 1", "look"));
		Assert.Null(Play.Find("flag"));
		play.Run("click place2", "wait 1");
		Assert.NotNull(Play.Find("flag"));
		Assert.DoesNotContain("button buttonCannon", play.Run("click ground", "wait 1", "look"));
	}

	[Fact]
	public void AFirstClickPreviewsASecondBuildsWhenTheMoneyIsThere() {
		// Artillery costs 350, more than Level1's 300, so both clicks in Built leave the place
		// empty.
		Built("Level1", "place1", "buttonArtillery");
		Assert.Equal(GUIButton2.MAX_X, Play.Find("buttonArtillery").transform.localPosition.x);
		Assert.Null(Manager.SelectedTurretPlace.currentWeapon);
		play.Run("click buttonHeavyGun");
		Weapon preview = Play.Find("heavyGunTurretPrefab(Clone)").GetComponent<Weapon>();
		Assert.True(preview.IsPreviewWeapon);
		Assert.True(preview.farRange.active);
		// 60 is twice the heavy gun's far range of 30.
		Assert.Equal(60, preview.farRange.transform.localScale.x);
		Assert.Contains("sound buildEffect", play.Run("click buttonHeavyGun", "wait 3"));
		// 300 - 100 for the heavy gun.
		Assert.Equal("200", play.Text("treasureText"));
		Weapon gun = Manager.SelectedTurretPlace.currentWeapon;
		Assert.False(gun.IsPreviewWeapon);
		Assert.Equal(new Vector3(-30, 0, 0), gun.transform.position);
	}

	// Each type on a place its units pass: two kills at least by 50 s into the waves.
	[Theory]
	[InlineData("Level1", "place1", "buttonHeavyGun", 200)]
	[InlineData("Level1", "place1", "buttonCannon", 150)]
	[InlineData("Level2", "place1", "buttonFlakCannon", 240)]
	[InlineData("Level2", "place2", "buttonArtillery", 50)]
	[InlineData("Level2", "place2", "buttonTesla", 150)]
	public void EachTurretKillsTheUnitsItCanTarget(string level, string place, string button, int left) {
		Built(level, place, button);
		// The treasure after building: Level1 300 - 100 or 300 - 150, Level2 400 - 160, 400 - 350
		// or 400 - 250.
		Assert.Equal(left, Manager.GetLevelInfo.treasure);
		play.Run("click nextWave", "wait 50");
		// Nothing else is spent during the wait, so a rise of 50 or more can only come from kill
		// payouts.
		Assert.True(Manager.GetLevelInfo.treasure >= left + 50);
	}

	[Fact]
	public void TheTeslaArcSlowsTheCarItHits() {
		Built("Level2", "place2", "buttonTesla");
		play.Run("click nextWave", "wait 16");
		Unit car = Manager.Units.Values[0];
		// Compared to 3 decimals against 40% of the car's set speed.
		Assert.Equal(car.speed * 0.4f, car.CurrentSpeed, 3);
	}

	// Tesla: two arcs 0.2 s apart each burst.
	[Fact]
	public void ABurstsShotsComeTheirIntervalApart() {
		Built("Level2", "place2", "buttonTesla");
		play.Run("click nextWave");
		List<float> shots = new List<float>();
		// Polls in 0.02 s steps and keeps Time.time of each step that played the shot sound; the
		// limit of 30 ends the loop if shots never come. The step size is why the range below
		// reaches 0.25.
		while (shots.Count < 2 && Time.time < 30)
			if (play.Run("wait 0.02").Contains("sound teslaShot"))
				shots.Add(Time.time);
		Assert.InRange(shots[1] - shots[0], 0.19f, 0.25f);
	}

	// A still car 20 to the side of a heavy gun; then artillery 40 off the cars' first leg, a car
	// on it at 10 a second: the barrel turns to where the car will be when the shell arrives.
	[Fact]
	public void TurretsAimAtAStillUnitAndLeadAMovingOne() {
		play = new Play("Level1");
		Unit still = Clone<Unit>(Manager.car1Prefab, new Vector3(20, 0, 0));
		// Speed 0 keeps it still; being outside the waves, it needs an Index and a manual entry in
		// Manager.Units.
		still.speed = 0;
		still.Index = 100;
		Manager.Units.Add(100, still);
		Weapon gun = Clone<Weapon>(Manager.heavyGunTurretPrefab, Vector3.zero);
		play.Run("wait 1");
		// The gun is at the origin and the car at (20, 0, 0), so the barrel should face +x within
		// 1 degree.
		Assert.InRange(Vector3.Angle(Vector3.right, gun.weaponBase.transform.forward), 0, 1);
		UnityEngine.Object.Destroy(gun.gameObject);

		Unit car = Clone<Unit>(Manager.car1Prefab, new Vector3(-95, 0, -30));
		// High health keeps the car alive through the shells so its path stays straight.
		car.health = 10000;
		car.Index = 101;
		Manager.Units.Add(101, car);
		// Leaves the moving car as the only unit in Manager.Units.
		Manager.Units.Remove(100);
		Weapon artillery = Clone<Weapon>(Manager.artilleryTurretPrefab, new Vector3(-85, 0, -70));
		play.Run("wait 4");
		Vector3 d = car.Position - artillery.transform.position;
		float u = car.CurrentSpeed, v = artillery.projectileSpeed;
		float b = Vector3.Dot(d, car.transform.forward) * u;
		// Positive root of |d + w t| = v t with w = forward * u: (v² - u²) t² - 2 b t - |d|² = 0.
		// For a car moving straight away with |d| = 30, u = 10, v = 40: b = 300, t = (300 + 900) /
		// 1500 = 0.8... checked as (300 + sqrt(90000 + 1500 * 900)) / 1500 = 1 s.
		float t = (b + Mathf.Sqrt(b * b + (v * v - u * u) * d.sqrMagnitude)) / (v * v - u * u);
		Vector3 aim = d + car.transform.forward * u * t;
		// Only the horizontal heading is compared.
		aim.y = 0;
		Assert.InRange(Vector3.Angle(aim, artillery.weaponBase.transform.forward), 0, 1);
	}

	[Fact]
	public void SellingReturnsHalfTheCostAndFreesThePlace() {
		Built("Level1", "place1", "buttonHeavyGun");
		List<string> look = play.Run("click place1", "wait 1", "look");
		// Half of the heavy gun's 100.
		Assert.Contains("text sellCostText = 50", look);
		Assert.Contains("text upgradeCostText = 80", look);
		Assert.Contains("text weaponLevelText = 1", look);
		Assert.Contains("sound buildEffect", play.Run("click buttonSell", "wait 3"));
		// 200 plus the 50 returned.
		Assert.Equal("250", play.Text("treasureText"));
		Assert.Null(Play.Find("heavyGunTurretPrefab(Clone)"));
		play.Run("click place1", "wait 1");
		Assert.NotNull(Play.Find("flag"));
	}

	[Fact]
	public void UpgradesRaiseTheLevelUntilThree() {
		Built("Level1", "place1", "buttonHeavyGun");
		play.Run("click place1", "wait 1", "click buttonUpgrade", "wait 3");
		Weapon gun = Manager.SelectedTurretPlace.currentWeapon;
		Assert.Equal(2, gun.WeaponLevel);
		Assert.True(gun.level2Part.active);
		// 200 - 80 leaves 120, and the sell price is half of 100 + 80.
		On.Shows(play.Look(), "text treasureText = 120", "text weaponLevelText = 2", "text upgradeCostText = 120", "text sellCostText = 90");
		play.Run("click buttonUpgrade", "wait 3");
		Assert.True(gun.level3Part.active);
		List<string> look = play.Look();
		// 120 - 120 leaves 0; at level 3 the upgrade button is gone.
		Assert.Contains("text treasureText = 0", look);
		Assert.Contains("text weaponLevelText = 3", look);
		Assert.DoesNotContain("button buttonUpgrade", look);
	}

	[Fact]
	public void TurretViewHidesTheGuiUntilTheNextClick() {
		Built("Level1", "place1", "buttonHeavyGun");
		play.Run("click place1", "wait 1", "click buttonTurretView", "wait 1");
		Assert.Equal(LevelGUI.LevelGUIStatus.TURRET_VIEW, LevelGUI.guiStatus);
		// The camera sits 4 up and 6 along -z from the gun at (-30, 0, 0), within 0.001.
		Assert.Equal(0, (Camera.main.transform.position - new Vector3(-30, 4, -6)).magnitude, 3);
		Assert.Null(play.Text("treasureText"));
		play.Run("click place1");
		Assert.Equal(LevelGUI.LevelGUIStatus.LEVEL_RUNNING, LevelGUI.guiStatus);
		Assert.Equal("200", play.Text("treasureText"));
	}

	// A heavy gun (0..30, ground), a flak cannon (0..45, air), a cannon (5..40, ground) and a tesla
	// (both) at the origin; a car, a plane or a unit that is neither at that distance.
	[Theory]
	[InlineData("cannon", "car", 3, false)]
	[InlineData("cannon", "car", 20, true)]
	[InlineData("cannon", "car", 41, false)]
	[InlineData("heavyGun", "plane", 20, false)]
	[InlineData("flakCannon", "plane", 20, true)]
	[InlineData("heavyGun", "neither", 20, true)]
	[InlineData("tesla", "neither", 20, false)]
	public void CanFireAtUnitTakesTheRangesAndEitherMatchingKind(string weapon, string unit, float distance, bool expected) {
		play = new Play("Level2");
		// The field is found by name, for example cannonTurretPrefab; a wrong name gives null and
		// GetValue then throws.
		GameObject prefab = (GameObject)typeof(SceneManager).GetField(weapon + "TurretPrefab").GetValue(Manager);
		Weapon turret = Clone<Weapon>(prefab, Vector3.zero);
		Unit target = Clone<Unit>(unit == "plane" ? Manager.airplane1Prefab : Manager.car1Prefab, new Vector3(0, 0, distance));
		if (unit == "neither")
			target.IsGroundUnit = false;
		Assert.Equal(expected, turret.CanFireAtUnit(target));
	}

	[Fact]
	public void AKilledUnitPaysOnceFallsAndIsGone() {
		play = new Play("Level1");
		Unit plane = Clone<Unit>(Manager.airplane1Prefab, new Vector3(0, 20, 0));
		plane.Index = 100;
		Manager.Units.Add(100, plane);
		plane.DoDamage(50);
		// The first hit kills the plane; the second must not pay again, so 300 + 30 = 330.
		plane.DoDamage(10);
		Assert.Equal(330, Manager.GetLevelInfo.treasure);
		Assert.Empty(Manager.Units);
		// The explosion is placed 1 above the plane at y 20.
		Assert.Equal(new Vector3(0, 21, 0), EffectManager.Instance.unitExplosionEffect.transform.position);
		play.Run("wait 2");
		Assert.True(plane.Position.y < 15);
		play.Run("wait 3.1");
		// Unity's overloaded == is true once the object is destroyed.
		Assert.True(plane == null);
	}

	[Fact]
	public void TeslaSlowsGroundUnitsByTheStrongestArcForThreeSecondsAndHurtsAirUnits() {
		play = new Play("Level1");
		Unit car = Clone<Unit>(Manager.car1Prefab, Manager.groundWayPoints[0].position);
		Unit plane = Clone<Unit>(Manager.airplane1Prefab, Manager.airWayPoints[0].position);
		play.Run("wait 1");
		car.DoTeslaDamage(40);
		// Only the stronger 70 arc counts: speed goes from 10 to 4, not lower.
		car.DoTeslaDamage(70);
		plane.DoTeslaDamage(40);
		// One short step lets the slow take effect.
		play.Run("wait 0.02");
		Assert.Equal(4, car.CurrentSpeed, 3);
		// A 40 arc costs the plane 36 of its 50 health.
		Assert.Equal(50 - 36, plane.health, 3);
		play.Run("wait 3.1");
		Assert.Equal(10, car.CurrentSpeed, 3);
	}

	// Damage 100 over an area of 10, falling off linearly from the impact point; artillery takes
	// ground units only, flak air units only.
	[Theory]
	[InlineData("artillery", "car", 4, 60)]
	[InlineData("artillery", "car", 11, 0)]
	[InlineData("artillery", "plane", 0, 0)]
	[InlineData("flakCannon", "plane", 4, 60)]
	[InlineData("flakCannon", "car", 0, 0)]
	public void ShellsHurtTheirKindLessWithDistance(string weapon, string unit, float distance, float expected) {
		play = new Play("Level1");
		// Only the prefab's projectile prefab is used; no turret is placed.
		Weapon turret = ((GameObject)typeof(SceneManager).GetField(weapon + "TurretPrefab").GetValue(Manager)).GetComponent<Weapon>();
		Unit target = Clone<Unit>(unit == "plane" ? Manager.airplane1Prefab : Manager.car1Prefab, Vector3.zero);
		// High health keeps the target alive, so the lost health equals the damage.
		target.health = 1000;
		Projectile shell = Clone<Projectile>(turret.projectile, new Vector3(0, 30, 0));
		// Damage 100 over area 10; at 4 off that gives 100 * (1 - 4 / 10) = 60, and at 11 nothing.
		shell.Init(100, 0, 10);
		ContactPoint[] contacts = { new ContactPoint { point = new Vector3(distance, 0, 0) } };
		// A hand-made collision on the ground with one contact at the given distance from the
		// target; RequireReceiver fails the test if no component handles the message.
		shell.SendMessage("OnCollisionEnter", new Collision { gameObject = Play.Find("ground"), contacts = contacts }, SendMessageOptions.RequireReceiver);
		Assert.Equal(expected, 1000 - target.health, 3);
	}

	// No upgrade cost on an empty place; a level 2 heavy gun's upgrade (120) beyond a treasure of 100.
	[Fact]
	public void UpgradeCostIsNoneOnAnEmptyPlaceAndMoneyCanFallShort() {
		play = new Play("Level1");
		play.Run("click place1");
		// No weapon on the place gives cost 0.
		Assert.Equal(0, Manager.GetUpgradeCost());
		Weapon gun = Gun();
		gun.weaponLevel = 2;
		Manager.SelectedTurretPlace.currentWeapon = gun;
		Manager.GetLevelInfo.treasure = 100;
		Assert.Equal(120, Manager.GetUpgradeCost());
		Assert.False(Manager.EnoughUpgradeMoney());
	}

	[Theory]
	[InlineData(1, 220, 180, 15, 1000)]
	[InlineData(2, 180, 220, 20, 800)]
	[InlineData(3, 300, 100, 10, 1200)]
	public void UpgradeTakesItsCostAndSetsTheNextLevelsDamageAndRate(int level, int treasure, int cost, float damage, float fireRate) {
		play = new Play("Level1");
		Weapon gun = Gun();
		gun.weaponLevel = level;
		gun.Upgrade();
		// Level 3 stays at 3.
		Assert.Equal(Math.Min(level + 1, 3), gun.WeaponLevel);
		// 300 - 80 from level 1, 300 - 120 from level 2, nothing from level 3.
		Assert.Equal(treasure, Manager.GetLevelInfo.treasure);
		// The fresh gun's 100 plus the paid 80 or 120; at level 3 it stays 100.
		Assert.Equal(cost, gun.cost);
		Assert.Equal(damage, gun.damage);
		Assert.Equal(fireRate, gun.fireRate);
		Assert.Equal(level >= 2, gun.level3Part.active);
	}

	// The data's numbers have a dot, also where the system writes a comma (set after the host's own).
	[Fact]
	public void TheDataReadsTheSameUnderACommaCulture() {
		CultureInfo culture = CultureInfo.CurrentCulture;
		try {
			// The culture is switched only while the host reads the data, and restored even if
			// construction throws.
			play = new Play("Level1", before: () => CultureInfo.CurrentCulture = new CultureInfo("de-DE"));
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
		// These exact values show the dots were read as decimal points under de-DE.
		Assert.Equal(6.5f, Manager.tank1_2Prefab.GetComponent<Unit>().speed);
		Assert.Equal(0.15f, Manager.heavyGunTurretPrefab.GetComponent<Weapon>().projectileFriquency);
	}

	[Fact]
	public void ApplyWeaponParamsTurnsThePercentIntoARotationFactor() {
		play = new Play("Level1");
		Weapon gun = Gun();
		WeaponUtils.ApplyWeaponParams(new WeaponParameters { turretRotationModifier = 150 }, gun);
		// 150 percent becomes 1.5, compared to 5 decimals.
		Assert.Equal(1.5f, gun.turretRotationModifier, 5);
	}
}
