// The Level1 and Level2 scenes: one builder, the level's own data (data/levelN.xml, its waves in
// data/levelN_units.xml). The same map for both: a ground box (layer 8) under the ground path, the
// air path above it, three turret places (layer 9) beside the path. The scene manager gets the unit,
// turret and effect prefabs it clones; the main camera turns about cameraTarget; the GUI camera holds
// the HUD, the radar, the build/sell menu and the pause and end-of-level menus.
using UnityEngine;

/// <summary>
/// Builds both level scenes from fixed geometry. Only the data files and the next-level fields
/// depend on the level number, so a change to a path, a place or a prefab shows in Level1 and
/// Level2 alike.
/// </summary>
static class LevelScene {
	/// <summary>
	/// Every ground point lies at y 0, the top face of the ground box. A unit walks from x -90 to x
	/// 90 along z -30, 20 and -20, and takes four right-angle turns on the way.
	/// </summary>
	static readonly Vector3[] groundPath = {
		new Vector3(-90, 0, -30), new Vector3(-40, 0, -30), new Vector3(-40, 0, 20),
		new Vector3(20, 0, 20), new Vector3(20, 0, -20), new Vector3(90, 0, -20)
	};
	/// <summary>
	/// The air points stay at height 20 and cross the map diagonally from z 35 to z -35. They lie
	/// inside the ground box's x and z extent, but not over the ground path's corners.
	/// </summary>
	static readonly Vector3[] airPath = {
		new Vector3(-100, 20, 35), new Vector3(-30, 20, 35), new Vector3(30, 20, -35), new Vector3(100, 20, -35)
	};
	/// <summary>
	/// The three turret places sit at y 0 between the ground path's legs. Each becomes place1,
	/// place2 or place3, by its index plus one.
	/// </summary>
	static readonly Vector3[] places = { new Vector3(-30, 0, 0), new Vector3(10, 0, 0), new Vector3(50, 0, -5) };

	/// <summary>
	/// Takes a level of 1 or 2. Any other number still loads "level" + number + ".xml", and it gets
	/// the last level's empty next-level fields.
	/// </summary>
	public static void Build(int level) {
		// The manager first: its LateUpdate then runs before the menus' in a frame, so the release
		// that closes the pause menu is not taken for a click on the world.
		SceneManager manager = new GameObject("sceneManager").AddComponent<SceneManager>();
		// The file names are built from the number: level 2 reads level2.xml and level2_units.xml,
		// while weapons.xml and units.xml are shared by both levels.
		manager.weaponsConfig = Make.Data("weapons.xml");
		manager.unitsConfig = Make.Data("units.xml");
		manager.levelConfig = Make.Data("level" + level + ".xml");
		manager.levelUnits = Make.Data("level" + level + "_units.xml");
		// Only level 1 has a follow-up, "Level2" at index 2. Level 2 gets "" and 0, so it is
		// treated as the last level.
		manager.nextLevelName = level == 1 ? "Level2" : "";
		manager.nextLevelIndex = level == 1 ? 2 : 0;

		// The box is centred at y -0.5 with height 1, so it spans y -1 to 0 and its top face meets
		// the ground path at y 0. At 240 by 160 it covers x -120..120 and z -80..80, which holds
		// both paths.
		World("ground", 8, new Vector3(0, -0.5f, 0), new Vector3(240, 1, 160));
		for (int i = 0; i < places.Length; i++) {
			// The box is set before the place is moved, but its centre is local, so it moves with
			// the transform. Its centre is y 0.25 and its height 0.5, so each place stands from y
			// 0 to 0.5 on a 6 by 6 footprint, on layer 9.
			GameObject place = World("place" + (i + 1), 9, new Vector3(0, 0.25f, 0), new Vector3(6, 0.5f, 6));
			place.transform.position = places[i];
			place.AddComponent<TurretPlace>();
		}
		// With a zero size, World adds no collider, so the flag can never be hit by a click ray.
		// It is deactivated at once, so it starts hidden until the manager shows it.
		manager.flag = World("flag", 0, Vector3.zero, Vector3.zero);
		manager.flag.SetActiveRecursively(false);
		// Each path becomes its own holder of WayPoint children. The manager receives their
		// transforms in path order, and the last transform is the end point.
		manager.groundWayPoints = WayPoints("groundWayPoints", groundPath);
		manager.airWayPoints = WayPoints("airWayPoints", airPath);
		GameObject trail = new GameObject("airPathTrail");
		trail.AddComponent<ParticleEmitter>();
		manager.airPathTrail = trail.AddComponent<AirPathTrail>();
		GameObject mark = new GameObject("airPathMark");
		mark.AddComponent<MeshFilter>();
		mark.AddComponent<MeshRenderer>().material = Make.Material("airPathMark");
		// The mesh filter and renderer are added before AirPathMark, so they are already on the
		// object when its InitPathMark runs after the load.
		AirPathMark pathMark = mark.AddComponent<AirPathMark>();
		// The editor ran it when the level was made; here, once the scene has woken.
		Engine.AfterLoad(pathMark.InitPathMark);
		GameObject smoke = new GameObject("smokeParticles");
		smoke.AddComponent<ParticleEmitter>();
		smoke.AddComponent<SmokeParticlesScene>();

		// Units and Turrets fill the manager's prefab fields. Effects builds its own EffectManager
		// object and touches the manager not at all.
		Units(manager);
		Turrets(manager);
		Effects();
		Make.SoundManager();
		Make.CursorAndFrameRate();

		// The main camera is built before the health-bar camera, which takes it as its scene
		// camera.
		Camera mainCamera = MainCamera(manager);
		GameObject health = new GameObject("unitsHealthCamera");
		// A culling mask of 0 renders no layer, so this camera only carries the health-bar script.
		// Host.OnScreen also skips it when it locates objects.
		health.AddComponent<Camera>().cullingMask = 0;
		GUIUnitsHealthCamera bars = health.AddComponent<GUIUnitsHealthCamera>();
		bars.sceneCamera = mainCamera;
		bars.maxHealthColor = Color.green;
		bars.midHealthColor = Color.yellow;
		bars.minHealthColor = Color.red;
		// The GUI is built last and handed to the manager. It creates its own GUI camera apart
		// from the main one.
		manager.levelGUI = Gui();
	}

	// A world object with a blank renderer; with a size, a box collider on its layer.
	static GameObject World(string name, int layer, Vector3 center, Vector3 size) {
		// The layer is set in the initializer, so any collider added below is already on that
		// layer.
		GameObject go = new GameObject(name) { layer = layer };
		go.AddComponent<MeshRenderer>().material = Make.Material(name);
		// A zero size is the only way to get no collider. A box of any other size, even a flat
		// one, gets a BoxCollider.
		if (size != Vector3.zero) {
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.center = center;
			box.size = size;
		}
		return go;
	}

	// The path's points under one holder; the last is the end point.
	static Transform[] WayPoints(string name, Vector3[] path) {
		GameObject holder = new GameObject(name);
		Transform[] points = new Transform[path.Length];
		for (int i = 0; i < path.Length; i++) {
			// TrimEnd drops the trailing s, so groundWayPoints gives children named
			// groundWayPoint0 to groundWayPoint5, at the path's positions under the holder.
			WayPoint point = Make.Object(name.TrimEnd('s') + i, holder.transform, path[i]).AddComponent<WayPoint>();
			// Only the final index is flagged. For the six ground points that is index 5, and for
			// the four air points it is index 3.
			point.isEndPoint = i == path.Length - 1;
			points[i] = point.transform;
		}
		return points;
	}

	static Camera MainCamera(SceneManager manager) {
		// The camera is a child of cameraTarget at local zero, with p0 and p1 beside it. Where it
		// ends up is left to CameraControl, through the distance set below.
		GameObject target = new GameObject("cameraTarget");
		GameObject go = Make.Object("mainCamera", target.transform, Vector3.zero);
		go.tag = "MainCamera";
		Camera camera = go.AddComponent<Camera>();
		// The mask renders every layer except the GUI layer, so HUD sprites and radar marks are
		// drawn only by the GUI camera and are never found through this camera.
		camera.cullingMask = ~(1 << Make.GuiLayer);
		CameraControl control = go.AddComponent<CameraControl>();
		control.cameraTarget = target.transform;
		control.p0 = Make.Object("p0", target.transform, Vector3.zero).transform;
		control.p1 = Make.Object("p1", target.transform, Vector3.zero).transform;
		// Farther out than the script's 50, so that the three places and the path are on screen.
		control.distance = 70;
		// The range camera is a root object, not under cameraTarget. With a mask of 0 it renders
		// nothing of its own, and CameraControl is the only holder of it.
		GameObject range = new GameObject("rangeCamera");
		control.rangeCamera = range.AddComponent<Camera>();
		control.rangeCamera.cullingMask = 0;
		manager.cameraControl = control;
		return camera;
	}

	// A child with a blank renderer.
	static GameObject Part(string name, Transform parent, Vector3 localPosition) {
		GameObject go = Make.Object(name, parent, localPosition);
		go.AddComponent<MeshRenderer>().material = Make.Material(name);
		return go;
	}

	// A child whose Animation holds one clip under that name.
	static GameObject Animated(string name, Transform parent, Vector3 localPosition, string clip, float length, params AnimationEvent[] events) {
		GameObject go = Part(name, parent, localPosition);
		go.AddComponent<Animation>().AddClip(Make.Clip(length, events), clip);
		return go;
	}

	static ParticleEmitter Emitter(string name, Transform parent) {
		return Make.Object(name, parent, Vector3.zero).AddComponent<ParticleEmitter>();
	}

	/// <summary>
	/// Each prefab starts as a fresh root object named after its manager field, and it is passed
	/// through Engine.Prefab before it is filled.
	/// </summary>
	static GameObject Prefab(string name) {
		return Engine.Prefab(new GameObject(name));
	}

	// The 21 unit prefabs, parameters from units.xml applied by the manager on Awake.
	static void Units(SceneManager m) {
		m.car1Prefab = UnitPrefab("car1Prefab", UnitUtils.UnitType.CAR1);
		m.car1_2Prefab = UnitPrefab("car1_2Prefab", UnitUtils.UnitType.CAR1_2);
		m.car1_3Prefab = UnitPrefab("car1_3Prefab", UnitUtils.UnitType.CAR1_3);
		m.car2Prefab = UnitPrefab("car2Prefab", UnitUtils.UnitType.CAR2);
		m.car2_2Prefab = UnitPrefab("car2_2Prefab", UnitUtils.UnitType.CAR2_2);
		m.car2_3Prefab = UnitPrefab("car2_3Prefab", UnitUtils.UnitType.CAR2_3);
		m.tank1Prefab = UnitPrefab("tank1Prefab", UnitUtils.UnitType.TANK1);
		m.tank1_2Prefab = UnitPrefab("tank1_2Prefab", UnitUtils.UnitType.TANK1_2);
		m.tank1_3Prefab = UnitPrefab("tank1_3Prefab", UnitUtils.UnitType.TANK1_3);
		m.tank2Prefab = UnitPrefab("tank2Prefab", UnitUtils.UnitType.TANK2);
		m.tank2_2Prefab = UnitPrefab("tank2_2Prefab", UnitUtils.UnitType.TANK2_2);
		m.tank2_3Prefab = UnitPrefab("tank2_3Prefab", UnitUtils.UnitType.TANK2_3);
		m.airplane1Prefab = UnitPrefab("airplane1Prefab", UnitUtils.UnitType.AIRPLANE1);
		m.airplane1_2Prefab = UnitPrefab("airplane1_2Prefab", UnitUtils.UnitType.AIRPLANE1_2);
		m.airplane1_3Prefab = UnitPrefab("airplane1_3Prefab", UnitUtils.UnitType.AIRPLANE1_3);
		m.airplane2Prefab = UnitPrefab("airplane2Prefab", UnitUtils.UnitType.AIRPLANE2);
		m.airplane2_2Prefab = UnitPrefab("airplane2_2Prefab", UnitUtils.UnitType.AIRPLANE2_2);
		m.airplane2_3Prefab = UnitPrefab("airplane2_3Prefab", UnitUtils.UnitType.AIRPLANE2_3);
		m.dirigiblePrefab = UnitPrefab("dirigiblePrefab", UnitUtils.UnitType.DIRIGIBLE);
		m.dirigible_2Prefab = UnitPrefab("dirigible_2Prefab", UnitUtils.UnitType.DIRIGIBLE_2);
		m.dirigible_3Prefab = UnitPrefab("dirigible_3Prefab", UnitUtils.UnitType.DIRIGIBLE_3);
	}

	// The root sits on the ground (ground units) or on the path (air units); the body's box is
	// above it, border1v at its front, border2v at its back; the ground rays' control points ahead
	// of and behind the root.
	static GameObject UnitPrefab(string name, UnitUtils.UnitType type) {
		GameObject go = Prefab(name);
		bool air = UnitUtils.IsAirUnit(type);
		bool dirigible = type >= UnitUtils.UnitType.DIRIGIBLE;
		bool tank = type >= UnitUtils.UnitType.TANK1 && type <= UnitUtils.UnitType.TANK2_3;
		// Dirigible is tested before air, and tank before car. The body sizes come out as 5x5x14
		// for a dirigible, 6x1.5x5 for an airplane, 3x2x5 for a tank and 2x1.5x4 for a car.
		Vector3 size = dirigible ? new Vector3(5, 5, 14) : air ? new Vector3(6, 1.5f, 5) : tank ? new Vector3(3, 2, 5) : new Vector3(2, 1.5f, 4);
		go.AddComponent<Rigidbody>().isKinematic = true;
		BoxCollider box = go.AddComponent<BoxCollider>();
		// The box centre is half the height, so the collider's bottom sits at the root. A tank's
		// box, centred at y 1, spans y 0 to 2.
		box.center = new Vector3(0, size.y / 2, 0);
		box.size = size;
		go.AddComponent<AudioSource>().clip = Make.Sound(air ? "airEngine" : "groundEngine");
		go.AddComponent<MeshRenderer>().material = Make.Material(name);
		Unit unit;
		if (air) {
			AirUnit airUnit = go.AddComponent<AirUnit>();
			// A dirigible has two propellers and an airplane one. The x position i*2 minus 1 puts
			// a dirigible's pair at -1 and 1 and an airplane's single one at 0. All of them sit at
			// mid height on the back face: z -7 for a dirigible, -2.5 for an airplane.
			airUnit.propellers = new GameObject[dirigible ? 2 : 1];
			for (int i = 0; i < airUnit.propellers.Length; i++)
				airUnit.propellers[i] = Animated("propeller" + (i + 1), go.transform, new Vector3(i * 2 - (dirigible ? 1 : 0), size.y / 2, -size.z / 2), "RotatePropeller", 0.5f);
			unit = airUnit;
		} else {
			GroundUnit groundUnit;
			if (tank) {
				TankUnit tankUnit = go.AddComponent<TankUnit>();
				// The treads lie at x -1.3 and 1.3, low at y 0.4, and each plays a one-second
				// TreadMove clip.
				tankUnit.treads = new[] {
					Animated("tread1", go.transform, new Vector3(-1.3f, 0.4f, 0), "TreadMove", 1),
					Animated("tread2", go.transform, new Vector3(1.3f, 0.4f, 0), "TreadMove", 1)
				};
				groundUnit = tankUnit;
			} else {
				CarUnit carUnit = go.AddComponent<CarUnit>();
				carUnit.wheels = new GameObject[4];
				for (int i = 0; i < 4; i++)
					carUnit.wheels[i] = Animated("wheel" + (i + 1), go.transform, new Vector3(i % 2 == 0 ? -1 : 1, 0.4f, i < 2 ? 1.3f : -1.3f), "RotateWheel", 1);
				groundUnit = carUnit;
			}
			// The control points sit half a unit inside the body's ends: z 1.5 and -1.5 for a car
			// of length 4, and z 2 and -2 for a tank of length 5.
			groundUnit.controlPointsV1 = new Vector3(0, 0, size.z / 2 - 0.5f);
			groundUnit.controlPointsV2 = new Vector3(0, 0, -size.z / 2 + 0.5f);
			unit = groundUnit;
		}
		unit.unitType = type;
		// The borders are the centres of the front and back faces. For a car that gives (0, 0.75,
		// 2) and (0, 0.75, -2).
		unit.border1v = new Vector3(0, size.y / 2, size.z / 2);
		unit.border2v = new Vector3(0, size.y / 2, -size.z / 2);
		// Each unit gets one smoke emitter, a child at its root.
		unit.smoke = new[] { Emitter("smoke", go.transform) };
		return go;
	}

	// The five turret prefabs, parameters from weapons.xml applied by the manager on Awake.
	static void Turrets(SceneManager m) {
		// Each turret gets its own projectile prefab, all named projectile. The heavy gun and the
		// cannon share the base Projectile type but not the object, and only artillery shots fall
		// under gravity.
		m.heavyGunTurretPrefab = Turret<HeavyGun>("heavyGunTurretPrefab", WeaponUtils.WeaponType.HEAVY_GUN, Projectile<Projectile>(false));
		m.cannonTurretPrefab = Turret<Cannon>("cannonTurretPrefab", WeaponUtils.WeaponType.CANNON, Projectile<Projectile>(false));
		m.artilleryTurretPrefab = Turret<Artillery>("artilleryTurretPrefab", WeaponUtils.WeaponType.ARTILLERY, Projectile<ArtilleryProjectile>(true));
		m.teslaTurretPrefab = Turret<Tesla>("teslaTurretPrefab", WeaponUtils.WeaponType.TESLA, Projectile<TeslaProjectile>(false));
		m.flakCannonTurretPrefab = Turret<FlakCannon>("flakCannonTurretPrefab", WeaponUtils.WeaponType.FLAK_CANNON, Projectile<FlakProjectile>(false));
	}

	// weaponBase turns about the root, weaponBreech (the barrel's pivot) pitches on it, shots leave
	// from projectileSpawnPosition at its muzzle; the range discs are off until shown.
	static GameObject Turret<T>(string name, WeaponUtils.WeaponType type, GameObject projectile) where T : Weapon, new() {
		GameObject go = Prefab(name);
		go.AddComponent<MeshRenderer>().material = Make.Material(name);
		go.AddComponent<AudioSource>().clip = Make.Sound(name.Replace("TurretPrefab", "Shot"));
		T weapon = go.AddComponent<T>();
		weapon.weaponType = type;
		weapon.projectile = projectile;
		weapon.weaponBase = Part("weaponBase", go.transform, new Vector3(0, 1, 0));
		// Before any turning, the breech is 1 above the base and the base is 1 above the root, so
		// the pivot is 2.5 up. The spawn point is 2.5 along the breech's local z and pitches with
		// it.
		weapon.weaponBreech = Part("weaponBreech", weapon.weaponBase.transform, new Vector3(0, 1.5f, 0));
		weapon.projectileSpawnPosition = Make.Object("projectileSpawnPosition", weapon.weaponBreech.transform, new Vector3(0, 0, 2.5f)).transform;
		// The level parts are children of weaponBase, so they turn with the gun rather than stay
		// fixed on the root.
		weapon.level2Part = Part("level2Part", weapon.weaponBase.transform, new Vector3(0, 0.5f, -1));
		weapon.level3Part = Part("level3Part", weapon.weaponBase.transform, new Vector3(0, 1, -1));
		weapon.nearRange = Part("nearRange", go.transform, Vector3.zero);
		weapon.farRange = Part("farRange", go.transform, Vector3.zero);
		weapon.nearRange.active = false;
		weapon.farRange.active = false;
		// Both view points are children of the root, not of weaponBase: the eye sits 6 back and 4
		// up, looking at a point 10 ahead and 2 up. So the turret view keeps its heading when the
		// gun turns.
		weapon.cameraView = Make.Object("cameraView", go.transform, new Vector3(0, 4, -6)).transform;
		weapon.cameraViewTarget = Make.Object("cameraViewTarget", go.transform, new Vector3(0, 2, 10)).transform;
		GameObject barrel = null;
		// Only a Cannon or an Artillery gets a barrel child with a 0.3-second Recoil clip. Each
		// type test assigns it to whichever field matches, and the other three weapons have none.
		if (weapon is Cannon || weapon is Artillery)
			barrel = Animated("barrel", weapon.weaponBreech.transform, new Vector3(0, 0, 1), "Recoil", 0.3f);
		if (weapon is Cannon cannon)
			cannon.barrel = barrel;
		if (weapon is Artillery artillery)
			artillery.barrel = barrel;
		return go;
	}

	/// <summary>
	/// Every projectile gets a Rigidbody and a sphere of radius 0.25. Gravity is switched on only
	/// where the caller asks for it.
	/// </summary>
	static GameObject Projectile<T>(bool gravity) where T : Projectile, new() {
		GameObject go = Prefab("projectile");
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.useGravity = gravity;
		SphereCollider sphere = go.AddComponent<SphereCollider>();
		sphere.radius = 0.25f;
		T projectile = go.AddComponent<T>();
		if (projectile is TeslaProjectile tesla) {
			// The arc's end is put on the ray's hit, low on a ground unit's side: a point there,
			// so that it touches the unit and not the ground under it too.
			sphere.radius = 0.05f;
			tesla.lineRenderer = go.AddComponent<LineRenderer>();
			tesla.lineRenderer.enabled = false;
		} else {
			go.AddComponent<MeshRenderer>().material = Make.Material("projectile");
		}
		return go;
	}

	// EffectManager with its prefabs: build, sell and upgrade effects whose anim child's clip sends
	// the effect's steps, flak and explosion bursts, and the one unit explosion it moves about.
	static void Effects() {
		EffectManager effects = new GameObject("effectManager").AddComponent<EffectManager>();

		GameObject build = Prefab("buildEffectPrefab");
		BuildEffect buildEffect = build.AddComponent<BuildEffect>();
		buildEffect.anim = Animated("anim", build.transform, Vector3.zero, "BuildEffect", 2, Make.Event(1, "BuildWeapon"), Make.Event(2, "DestroyEffect"));
		buildEffect.anim.AddComponent<BuildEffectAnim>().buildEffect = buildEffect;
		effects.buildEffectPrefab = build;

		GameObject sell = Prefab("sellEffectPrefab");
		SellEffect sellEffect = sell.AddComponent<SellEffect>();
		sellEffect.anim = Animated("anim", sell.transform, Vector3.zero, "SellEffect", 2, Make.Event(1, "SellWeapon"), Make.Event(2, "DestroyEffect"));
		sellEffect.anim.AddComponent<SellEffectAnim>().sellEffect = sellEffect;
		effects.sellEffectPrefab = sell;

		GameObject upgrade = Prefab("upgradeEffectPrefab");
		UpgradeEffect upgradeEffect = upgrade.AddComponent<UpgradeEffect>();
		upgradeEffect.anim = Animated("anim", upgrade.transform, Vector3.zero, "UpgradeEffect", 2,
			Make.Event(1, "UpgradeWeapon"), Make.Event(1.5f, "UpgradeDone"), Make.Event(2, "DestroyEffect"));
		upgradeEffect.anim.AddComponent<UpgradeEffectAnim>().upgradeEffect = upgradeEffect;
		effects.upgradeEffectPrefab = upgrade;

		GameObject flak = Prefab("flakEffectPrefab");
		// A flak burst has a single emitter, while an explosion has fire and smoke, in that order.
		flak.AddComponent<FlakEffect>().emitters = new[] { Emitter("emitter", flak.transform) };
		effects.flakEffectPrefab = flak;
		GameObject explosion = Prefab("explosionEffectPrefab");
		explosion.AddComponent<ExplosionEffect>().emitters = new[] { Emitter("fire", explosion.transform), Emitter("smoke", explosion.transform) };
		effects.explosionEffectPrefab = explosion;
		// The unit explosion does not pass through Prefab. It is an ordinary scene object, present
		// from the start, that the EffectManager moves about instead of cloning.
		effects.unitExplosionEffect = new GameObject("unitExplosionEffect").AddComponent<ParticleEmitter>();
	}

	static TextMesh Label(string name, Transform parent, Vector3 localPosition, string text) {
		return Make.Text(name, parent, localPosition, text).GetComponent<TextMesh>();
	}

	/// <summary>
	/// Makes a sprite and adds the behaviour T to the same object. T decides what the click does.
	/// </summary>
	static GameObject Button<T>(string name, Transform parent, Vector3 localPosition, Vector2 size) where T : MonoBehaviour, new() {
		GameObject go = Make.Sprite(name, parent, localPosition, size, true);
		go.AddComponent<T>();
		return go;
	}

	// LevelGUI on the GUI camera; its Awake moves the HUD group to the right edge, the build/sell
	// menu to the left edge and the radar to the top edge.
	static LevelGUI Gui() {
		Camera camera = Make.GuiCamera("guiCamera");
		Transform gui = camera.transform;
		LevelGUI level = camera.gameObject.AddComponent<LevelGUI>();

		// The group sits 10 in front of the GUI camera. Its labels and buttons stack from y 340
		// down to -130 in local space until LevelGUI moves the group.
		Transform group = Make.Object("levelGUIGroup", gui, new Vector3(0, 0, 10)).transform;
		level.levelGUIGroup = group.gameObject;
		level.treasureText = Label("treasureText", group, new Vector3(0, 340, 0), "");
		level.livesText = Label("livesText", group, new Vector3(0, 300, 0), "");
		level.waveText = Label("waveText", group, new Vector3(0, 240, 0), "");
		level.timeText = Label("timeText", group, new Vector3(0, 170, 0), "");
		level.nextWave = Button<GUIButtonNextWave>("nextWave", group, new Vector3(0, 110, 0), new Vector2(100, 50));
		level.speedupButton = Button<GUIButton>("speedupButton", group, new Vector3(-40, 30, 0), new Vector2(60, 50));
		level.speedupText = Label("speedupText", group, new Vector3(40, 30, 0), "1");
		level.zoomIn = Button<GUIButton>("zoomIn", group, new Vector3(-40, -50, 0), new Vector2(60, 50));
		level.zoomOut = Button<GUIButton>("zoomOut", group, new Vector3(40, -50, 0), new Vector2(60, 50));
		level.pause = Button<GUIButton>("pause", group, new Vector3(0, -130, 0), new Vector2(60, 50));
		// The expert mode text hangs on the GUI camera directly, not on the group, so it stays
		// centred when the group is moved to the edge.
		level.expertModeOn = Make.Text("expertModeOn", gui, new Vector3(0, 0, 10), "Expert mode");

		// The strip's marks sit at x = their spawn time x 21 on marksGroup, which scrolls left.
		Transform radarGroup = Make.Object("radarGUIGroup", gui, new Vector3(-250, 0, 10)).transform;
		level.radarGUIGroup = radarGroup.gameObject;
		GameObject strip = Make.Object("radarGUI", radarGroup, new Vector3(0, -45, 0));
		strip.AddComponent<MeshFilter>();
		strip.AddComponent<MeshRenderer>().material = Make.Material("radarGUI");
		strip.AddComponent<ScreenQuad>();
		level.radarGUI = strip.AddComponent<RadarGUI>();
		level.radarGUI.marksGroup = Make.Object("marksGroup", strip.transform, Vector3.zero);
		// In RadarGUI's order: the airplanes, the dirigibles, the cars, the tanks.
		UnitUtils.UnitType[] order = {
			UnitUtils.UnitType.AIRPLANE1, UnitUtils.UnitType.AIRPLANE1_2, UnitUtils.UnitType.AIRPLANE1_3,
			UnitUtils.UnitType.AIRPLANE2, UnitUtils.UnitType.AIRPLANE2_2, UnitUtils.UnitType.AIRPLANE2_3,
			UnitUtils.UnitType.DIRIGIBLE, UnitUtils.UnitType.DIRIGIBLE_2, UnitUtils.UnitType.DIRIGIBLE_3,
			UnitUtils.UnitType.CAR1, UnitUtils.UnitType.CAR1_2, UnitUtils.UnitType.CAR1_3,
			UnitUtils.UnitType.CAR2, UnitUtils.UnitType.CAR2_2, UnitUtils.UnitType.CAR2_3,
			UnitUtils.UnitType.TANK1, UnitUtils.UnitType.TANK1_2, UnitUtils.UnitType.TANK1_3,
			UnitUtils.UnitType.TANK2, UnitUtils.UnitType.TANK2_2, UnitUtils.UnitType.TANK2_3
		};
		// There are 21 mark prefabs, one per unit type, named from the enum, for example
		// unitMarkAIRPLANE1. Each is on the GUI layer, which the main camera's mask leaves out.
		level.radarGUI.unitMarks = new GameObject[order.Length];
		for (int i = 0; i < order.Length; i++) {
			GameObject mark = Prefab("unitMark" + order[i]);
			mark.layer = Make.GuiLayer;
			mark.AddComponent<MeshRenderer>().material = Make.Material("unitMark" + order[i]);
			level.radarGUI.unitMarks[i] = mark;
		}

		// The menus are built after the HUD. The pause and end menus take the LevelGUI they report
		// back to.
		level.buildSellMenuGUI = BuildSellMenu(camera);
		level.pauseMenuGUI = PauseMenu(camera, level);
		level.endGameMenuGUI = EndGameMenu(camera, level);
		return level;
	}

	// The buttons wait off screen at local x -95 and slide in; each build button carries its cost.
	static BuildSellMenuGUI BuildSellMenu(Camera camera) {
		GameObject go = Make.Object("buildSellMenuGUI", camera.transform, new Vector3(0, 0, 10));
		BuildSellMenuGUI menu = go.AddComponent<BuildSellMenuGUI>();

		BuildMenuGUI build = Make.Object("buildMenuGUI", go.transform, Vector3.zero).AddComponent<BuildMenuGUI>();
		build.guiCamera = camera;
		// The buttons are 60 apart, from y 150 down to -90. Each out argument writes the button's
		// cost label straight into the build menu's field.
		build.buttonHeavyGun = BuildButton("buttonHeavyGun", build.transform, 150, WeaponUtils.WeaponType.HEAVY_GUN, out build.buttonHeavyGunText);
		build.buttonCannon = BuildButton("buttonCannon", build.transform, 90, WeaponUtils.WeaponType.CANNON, out build.buttonCannonText);
		build.buttonFlakCannon = BuildButton("buttonFlakCannon", build.transform, 30, WeaponUtils.WeaponType.FLAK_CANNON, out build.buttonFlakCannonText);
		build.buttonArtillery = BuildButton("buttonArtillery", build.transform, -30, WeaponUtils.WeaponType.ARTILLERY, out build.buttonArtilleryText);
		build.buttonTesla = BuildButton("buttonTesla", build.transform, -90, WeaponUtils.WeaponType.TESLA, out build.buttonTeslaText);
		menu.buildMenuGUI = build;

		SellMenuGUI sell = Make.Object("sellMenuGUI", go.transform, Vector3.zero).AddComponent<SellMenuGUI>();
		sell.guiCamera = camera;
		// The sell and upgrade buttons wait at x -95 like the build buttons. Their labels sit 30
		// to the right and 1 nearer the camera, so they are drawn over the button.
		sell.buttonSell = Button<GUIButtonSell>("buttonSell", sell.transform, new Vector3(-95, 120, 0), new Vector2(120, 50));
		sell.sellCostText = Label("sellCostText", sell.buttonSell.transform, new Vector3(30, 0, -1), "");
		sell.buttonUpgrade = Button<GUIButtonUpgrade>("buttonUpgrade", sell.transform, new Vector3(-95, 60, 0), new Vector2(120, 50));
		sell.upgradeCostText = Label("upgradeCostText", sell.buttonUpgrade.transform, new Vector3(30, 0, -1), "");
		sell.turretInfo = Make.Sprite("turretInfo", sell.transform, new Vector3(-95, -40, 0), new Vector2(120, 110));
		sell.turretInfo.AddComponent<GUITurretInfo>();
		sell.weaponTypeText = Label("weaponTypeText", sell.turretInfo.transform, new Vector3(0, 35, -1), "");
		sell.weaponLevelText = Label("weaponLevelText", sell.turretInfo.transform, new Vector3(0, 5, -1), "");
		sell.buttonTurretView = Button<GUIButtonTurretView>("buttonTurretView", sell.turretInfo.transform, new Vector3(0, -30, -1), new Vector2(100, 40));
		menu.sellMenuGUI = sell;
		return menu;
	}

	static GameObject BuildButton(string name, Transform parent, float y, WeaponUtils.WeaponType type, out TextMesh cost) {
		// Each build button starts at GUIButton2.MIN_X and gets its weapon type right after the
		// script is added. Its label is named after the button plus Text, such as
		// buttonCannonText.
		GameObject go = Button<GUIButton2>(name, parent, new Vector3(GUIButton2.MIN_X, y, 0), new Vector2(120, 50));
		go.GetComponent<GUIButton2>().weaponType = type;
		cost = Label(name + "Text", go.transform, new Vector3(30, 0, -1), "");
		return go;
	}

	// Menus that open over the HUD sit nearer the camera (z 6), so clicks reach them first.
	static PauseMenuGUI PauseMenu(Camera camera, LevelGUI level) {
		GameObject go = Make.Object("pauseMenuGUI", camera.transform, new Vector3(0, 0, 6));
		PauseMenuGUI menu = go.AddComponent<PauseMenuGUI>();
		menu.guiCamera = camera;
		menu.levelGUI = level;
		// The background lies 1 behind the texts, so the texts are hit and drawn in front.
		menu.backGround = Make.Background("backGround", go.transform, new Vector3(0, 0, 1));
		menu.resumeText = Make.Text("resumeText", go.transform, new Vector3(0, 60, 0), "Resume", true);
		menu.restartText = Make.Text("restartText", go.transform, new Vector3(0, 0, 0), "Restart", true);
		menu.mainMenuText = Make.Text("mainMenuText", go.transform, new Vector3(0, -60, 0), "Main menu", true);
		// The menu is deactivated only after all its children exist, so the whole tree starts
		// hidden until LevelGUI opens it.
		go.SetActiveRecursively(false);
		return menu;
	}

	static EndGameMenuGUI EndGameMenu(Camera camera, LevelGUI level) {
		GameObject go = Make.Object("endGameMenuGUI", camera.transform, new Vector3(0, 0, 6));
		EndGameMenuGUI menu = go.AddComponent<EndGameMenuGUI>();
		menu.guiCamera = camera;
		menu.levelGUI = level;
		// The layers run back to front: the background at z 2, the win and defeat pictures at z 1,
		// and the stars and texts at z 0. The stars sit at x -80, 0 and 80.
		menu.backGround = Make.Background("backGround", go.transform, new Vector3(0, 0, 2));
		menu.winBG = Make.Sprite("winBG", go.transform, new Vector3(0, 0, 1), new Vector2(500, 400));
		menu.defeatBG = Make.Sprite("defeatBG", go.transform, new Vector3(0, 0, 1), new Vector2(500, 400));
		menu.stars = new GameObject[3];
		for (int i = 0; i < 3; i++)
			menu.stars[i] = Make.Sprite("star" + (i + 1), go.transform, new Vector3(-80 + 80 * i, 120, 0), new Vector2(64, 64));
		menu.replayText = Make.Text("replayText", go.transform, new Vector3(-150, -120, 0), "Replay", true);
		menu.mainMenuText = Make.Text("mainMenuText", go.transform, new Vector3(0, -120, 0), "Main menu", true);
		menu.nextText = Make.Text("nextText", go.transform, new Vector3(150, -120, 0), "Next", true);
		go.SetActiveRecursively(false);
		return menu;
	}
}
