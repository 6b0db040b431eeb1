// The MainScreen scene: the main menu (MainScreenGUI on the GUI camera) and the screens it opens,
// each a group under the camera: level select, options with the reset dialog, help with its three
// tabs, credits. Options, reset dialog and credits open over the menu, so they sit nearer the camera.
// Laid out so that the screen a control opens or returns to has no control where that one is
// clicked: the newly shown screen's scripts may see the same release of the button.
using UnityEngine;

/// <summary>
/// Scenes.Register hands Build to the engine for the MainScreen scene; every other method here is a
/// helper that Build reaches, directly or through another helper.
/// </summary>
static class MainScreenScene {
	static Camera camera;

	public static void Build() {
		Make.SoundManager();
		Make.CursorAndFrameRate();
		camera = Make.GuiCamera("guiCamera");
		Transform root = camera.transform;
		MainScreenGUI menu = camera.gameObject.AddComponent<MainScreenGUI>();
		// The background sits at local z 20, behind the menu group at 10, because the camera looks
		// from z -1000 and a larger z is farther away.
		menu.backGround = Make.Background("backGround", root, new Vector3(0, 0, 20));
		menu.menuGroup = Make.Object("menuGroup", root, new Vector3(0, 0, 10));
		Transform m = menu.menuGroup.transform;
		// Passing true makes the text clickable: Make.Text adds a box 22 pixels a character wide
		// (at least 40) and 40 tall. For example, "Options" gets a 154 by 40 box, and the 60-pixel
		// spacing of the column leaves 20 pixels between boxes.
		menu.playText = Make.Text("playText", m, new Vector3(0, 40, 0), "Play", true);
		menu.optionsText = Make.Text("optionsText", m, new Vector3(0, -20, 0), "Options", true);
		menu.helpText = Make.Text("helpText", m, new Vector3(0, -80, 0), "Help", true);
		menu.creditsText = Make.Text("creditsText", m, new Vector3(0, -140, 0), "Credits", true);
		menu.quitText = Make.Text("quitText", m, new Vector3(0, -200, 0), "Quit", true);
		// It is not clickable and starts unseen, at the menu group's centre.
		menu.expertModeOn = Hidden(Make.Text("expertModeOn", m, Vector3.zero, "Expert mode"));
		// The boxes show the player's results from the first time the level select is shown.
		menu.updateBoxGUIFlag = true;
		// The order matters: LevelSelect and Help read menu.menuGroup, made above, and Options
		// reads menu.resetGroup, so ResetDialog has to run before Options or the options would get
		// a null dialog.
		menu.levelSelectGroup = LevelSelect(root, menu);
		menu.resetGroup = ResetDialog(root, menu);
		menu.optionsGroup = Options(root, menu);
		menu.helpGroup = Help(root, menu);
		menu.creditsGroup = Credits(root);
		// The groups are switched off only after they are fully built, so at start only the
		// background and the menu column are live.
		foreach (GameObject group in new[] { menu.levelSelectGroup, menu.optionsGroup, menu.resetGroup, menu.helpGroup, menu.creditsGroup })
			group.SetActiveRecursively(false);
	}

	// A sprite button: collider and GUIButton, which the scripts send Select and Unselect.
	static GameObject Button(string name, Transform parent, Vector3 at, Vector2 size) {
		// Clickable, so it gets a collider of the given size.
		GameObject go = Make.Sprite(name, parent, at, size, true);
		go.AddComponent<GUIButton>();
		return go;
	}

	/// <summary>
	/// Only the renderer is turned off; the object stays active. Callers pass objects from
	/// Make.Text or Make.Sprite, which always carry a MeshRenderer.
	/// </summary>
	static GameObject Hidden(GameObject go) {
		go.renderer.enabled = false;
		return go;
	}

	/// <summary>
	/// Returns the TextMesh rather than the object; the text is never clickable.
	/// </summary>
	static TextMesh Mesh(string name, Transform parent, Vector3 at, string text = "") {
		return Make.Text(name, parent, at, text).GetComponent<TextMesh>();
	}

	// 4 pages of 6 boxes; inner group i sits at x = 1024 * i, as SelectLevelGUI places it.
	static GameObject LevelSelect(Transform root, MainScreenGUI menu) {
		GameObject group = Make.Object("levelSelectGroup", root, new Vector3(0, 0, 10));
		Transform t = group.transform;
		SelectLevelGUI select = group.AddComponent<SelectLevelGUI>();
		select.guiCamera = camera;
		select.mainMenuGUI = menu;
		select.mainMenuGroup = menu.menuGroup;
		select.boxesGroup = Make.Object("boxesGroup", t, Vector3.zero);
		select.innerGroups = new GameObject[4];
		select.pageButtons = new GameObject[4];
		// Boxes are numbered 6 * page + i + 1: page 0 holds levels 1 to 6 and page 3 holds 19 to
		// 24. Column i % 3 gives x -260, 0 or 260, and i < 3 puts the box in the top row. For
		// example, page 1, i 4 is box 11 at (0, -110).
		for (int page = 0; page < 4; page++) {
			select.innerGroups[page] = Make.Object("innerGroup" + (page + 1), select.boxesGroup.transform, new Vector3(1024 * page, 0, 0));
			for (int i = 0; i < 6; i++)
				Box(6 * page + i + 1, select.innerGroups[page].transform, new Vector3(-260 + 260 * (i % 3), i < 3 ? 170 : -110, 0));
			// The page buttons are plain sprites with no collider, at x -90, -30, 30 and 90.
			select.pageButtons[page] = Make.Sprite("pageButton" + (page + 1), t, new Vector3(-90 + 60 * page, -250, 0), new Vector2(40, 40));
		}
		// Play's click point (0, 40) falls between the box rows, whose 180-pixel boxes span y 80
		// to 260 and -200 to -20, so the release that opens this screen lands on no box.
		select.buttonLeft = Button("buttonLeft", t, new Vector3(-450, 30, 0), new Vector2(60, 80));
		select.buttonRight = Button("buttonRight", t, new Vector3(450, 30, 0), new Vector2(60, 80));
		select.mainMenuText = Make.Text("mainMenuText", t, new Vector3(0, -320, 0), "Main menu", true);
		return group;
	}

	// Stars, lives and the expert bubble start hidden; BoxGUI shows them for a won level.
	static void Box(int index, Transform parent, Vector3 at) {
		GameObject go = Make.Sprite("box" + index, parent, at, new Vector2(180, 180), true);
		Transform t = go.transform;
		BoxGUI box = go.AddComponent<BoxGUI>();
		box.levelIdx = index;
		box.guiCamera = camera;
		// Only boxes 1 and 2 name a scene, matching the Level1 and Level2 scenes in Scenes.cs;
		// every other box gets an empty name.
		box.levelName = index <= 2 ? "Level" + index : string.Empty;
		box.stars = new GameObject[3];
		for (int i = 0; i < 3; i++)
			box.stars[i] = Hidden(Make.Sprite("star" + (i + 1), t, new Vector3(-50 + 50 * i, -25, -1), new Vector2(40, 40)));
		box.plajka = Make.Sprite("plajka", t, new Vector3(0, 70, -1), new Vector2(120, 30));
		box.levelText = Mesh("levelText", t, new Vector3(0, 20, -1), index.ToString());
		// At z -2 the bubble sits in front of both the stars and the face.
		box.expertBubble = Hidden(Make.Sprite("expertBubble", t, new Vector3(65, 65, -2), new Vector2(50, 40)));
		box.boxLives = Hidden(Make.Sprite("boxLives", t, new Vector3(-25, -70, -1), new Vector2(30, 30)));
		box.livesText = Mesh("livesText", t, new Vector3(15, -70, -1), "0");
		// Mesh returns the TextMesh, not the object, so its renderer is switched off here rather
		// than through Hidden.
		box.livesText.renderer.enabled = false;
	}

	static GameObject Options(Transform root, MainScreenGUI menu) {
		GameObject group = Make.Object("optionsGroup", root, new Vector3(0, 0, 7));
		Transform t = group.transform;
		OptionsGUI options = group.AddComponent<OptionsGUI>();
		// At local z 1 the background is at 8: in front of the menu at 10 and behind the option
		// controls at 7, so it covers the menu.
		options.backGround = Make.Background("backGround", t, new Vector3(0, 0, 1));
		options.guiCamera = camera;
		options.mainScreenGUI = menu;
		// This is the group ResetDialog built, which is why Build calls that helper first.
		options.resetDialogGroup = menu.resetGroup;
		options.normalDotText = Make.Text("normalDotText", t, new Vector3(-240, 250, 0), "*");
		options.normalText = Make.Text("normalText", t, new Vector3(-150, 250, 0), "Normal", true);
		options.expertDotText = Make.Text("expertDotText", t, new Vector3(60, 250, 0), "*");
		options.expertText = Make.Text("expertText", t, new Vector3(150, 250, 0), "Expert", true);
		// The rows sit at y 170, 100 and 30. Between -110 and 110 the 220-unit span is 22 steps of
		// 10 for the volumes and 11 steps of 20 for the quality.
		options.musicVolumeSB = Bar("musicVolumeSB", "music", t, 170, 10);
		options.soundVolumeSB = Bar("soundVolumeSB", "sound", t, 100, 10);
		options.graphicsQualitySB = Bar("graphicsQualitySB", "quality", t, 30, 20);
		// At x 260 the mark is just right of the quality row's right arrow, which spans x 175 to
		// 225.
		options.graphicsQualityWarning = Make.Text("graphicsQualityWarning", t, new Vector3(260, 30, 0), "!");
		// Built with the same arrow layout as Bar but as a ScrollList with a current text; it gets
		// no position limits or step.
		GameObject list = Make.Object("resolutionsSL", t, new Vector3(50, -40, 0));
		options.resolutionsSL = list.AddComponent<ScrollList>();
		options.resolutionsSL.guiCamera = camera;
		options.resolutionsSL.leftArrow = Button("resolutionLeft", list.transform, new Vector3(-150, 0, 0), new Vector2(50, 50));
		options.resolutionsSL.rightArow = Button("resolutionRight", list.transform, new Vector3(150, 0, 0), new Vector2(50, 50));
		options.resolutionsSL.currentText = Mesh("currentText", list.transform, Vector3.zero);
		options.resolutionWarning = Make.Text("resolutionWarning", t, new Vector3(260, -40, 0), "!");
		// Of the two dot texts in this row, only the full-screen one starts hidden.
		options.fullScreenDotText = Hidden(Make.Text("fullScreenDotText", t, new Vector3(-300, -110, 0), "*"));
		options.fullScreenText = Make.Text("fullScreenText", t, new Vector3(-150, -110, 0), "Full screen", true);
		options.customCursorDotText = Make.Text("customCursorDotText", t, new Vector3(40, -110, 0), "*");
		options.customCursorText = Make.Text("customCursorText", t, new Vector3(200, -110, 0), "Custom cursor", true);
		// It is not clickable, so its place at y -180 is free for the reset dialog's buttons.
		options.warning = Make.Text("warning", t, new Vector3(0, -180, 0), "! takes effect at the next start");
		options.resetText = Make.Text("resetText", t, new Vector3(-150, -260, 0), "Reset progress", true);
		options.backText = Make.Text("backText", t, new Vector3(200, -260, 0), "Back", true);
		return group;
	}

	// Arrows at x -100 and 200 in the options, named NAMELeft and NAMERight; the star slides between.
	static ScrollBar Bar(string name, string arrows, Transform parent, float y, float step) {
		GameObject go = Make.Object(name, parent, new Vector3(50, y, 0));
		ScrollBar bar = go.AddComponent<ScrollBar>();
		bar.guiCamera = camera;
		bar.leftArrow = Button(arrows + "Left", go.transform, new Vector3(-150, 0, 0), new Vector2(50, 50));
		bar.rightArow = Button(arrows + "Right", go.transform, new Vector3(150, 0, 0), new Vector2(50, 50));
		bar.star = Make.Sprite("star", go.transform, new Vector3(0, 0, -1), new Vector2(30, 30));
		bar.minPosition = -110;
		bar.maxPosition = 110;
		bar.scrollStep = step;
		return bar;
	}

	// Over the options; yes and no sit where no option control is.
	static GameObject ResetDialog(Transform root, MainScreenGUI menu) {
		GameObject group = Make.Object("resetGroup", root, new Vector3(0, 0, 6));
		Transform t = group.transform;
		ResetDialogGUI dialog = group.AddComponent<ResetDialogGUI>();
		// At local z 0.5 the background lands at 6.5, between the options at 7 and the yes and no
		// texts at 6.
		dialog.backGround = Make.Background("backGround", t, new Vector3(0, 0, 0.5f));
		dialog.guiCamera = camera;
		dialog.mainScreenGUI = menu;
		// Reset progress (14 characters) has a 308 by 40 box spanning y -280 to -240, so its click
		// point (-150, -260) misses Yes, which spans y -200 to -160.
		dialog.yesText = Make.Text("yesText", t, new Vector3(-60, -180, 0), "Yes", true);
		dialog.noText = Make.Text("noText", t, new Vector3(60, -180, 0), "No", true);
		return group;
	}

	static GameObject Help(Transform root, MainScreenGUI menu) {
		GameObject group = Make.Object("helpGroup", root, new Vector3(0, 0, 10));
		Transform t = group.transform;
		HelpGUI help = group.AddComponent<HelpGUI>();
		help.guiCamera = camera;
		help.mainMenuGroup = menu.menuGroup;
		// The three tab texts share the top row at y 300, apart from every menu control.
		help.howToText = Make.Text("howToText", t, new Vector3(-300, 300, 0), "How to play", true);
		help.enemiesText = Make.Text("enemiesText", t, new Vector3(0, 300, 0), "Enemies", true);
		help.towersText = Make.Text("towersText", t, new Vector3(300, 300, 0), "Towers", true);
		help.mainMenuText = Make.Text("mainMenuText", t, new Vector3(0, -320, 0), "Main menu", true);
		help.howToGroup = HowTo(t);
		help.enemiesGroup = Enemies(t);
		help.towersGroup = Towers(t);
		return group;
	}

	// Each tab has its own next and previous texts; one tab is active at a time.
	static GameObject Tab(string name, Transform parent, out GameObject next, out GameObject previous) {
		GameObject group = Make.Object(name, parent, Vector3.zero);
		// All three tabs make objects named nextText and previousText at the same spots; Host's
		// click takes the first one with that name that is live and on screen.
		next = Make.Text("nextText", group.transform, new Vector3(380, -250, 0), "Next", true);
		previous = Make.Text("previousText", group.transform, new Vector3(-380, -250, 0), "Previous", true);
		return group;
	}

	static GameObject HowTo(Transform parent) {
		GameObject group = Tab("howToGroup", parent, out GameObject next, out GameObject previous);
		HelpHowToGUI howTo = group.AddComponent<HelpHowToGUI>();
		howTo.guiCamera = camera;
		howTo.nextText = next;
		howTo.previousText = previous;
		// Both pages sit at the same spot.
		howTo.pages = new[] {
			Make.Text("page1", group.transform, new Vector3(0, 50, 0), "Build turrets on the free places along the road\nto stop every wave before it gets through."),
			Make.Text("page2", group.transform, new Vector3(0, 50, 0), "Destroyed enemies pay a reward: spend it\non new turrets or on upgrading the ones you have.")
		};
		return group;
	}

	// Seven families (cars, planes, tanks, dirigible), three variants each, read from units.xml.
	static GameObject Enemies(Transform parent) {
		GameObject group = Tab("enemiesGroup", parent, out GameObject next, out GameObject previous);
		Transform t = group.transform;
		HelpEnemiesGUI enemies = group.AddComponent<HelpEnemiesGUI>();
		enemies.guiCamera = camera;
		enemies.nextText = next;
		enemies.previousText = previous;
		enemies.unitsConfig = Make.Data("units.xml");
		// Cards and names follow the same seven families in the same order, and the 21 radar marks
		// are three for each family.
		enemies.enemiesCards = Make.Materials("enemyCard", 7);
		enemies.enemyName = new[] { "Scout car", "Armoured car", "Fighter", "Bomber", "Light tank", "Heavy tank", "Dirigible" };
		enemies.radarMarks = Make.Materials("radarMark", 21);
		enemies.card = Make.Sprite("card", t, new Vector3(-270, 40, 0), new Vector2(200, 260));
		enemies.unitNameText = Mesh("unitNameText", t, new Vector3(0, 230, 0));
		enemies.marks = new GameObject[3];
		enemies.speeds = new TextMesh[3];
		enemies.healths = new TextMesh[3];
		enemies.rewards = new TextMesh[3];
		for (int i = 0; i < 3; i++) {
			// The three columns sit at x 0, 150 and 300, clear of the card, which spans x -370 to
			// -170.
			float x = 150 * i;
			enemies.marks[i] = Make.Sprite("mark" + (i + 1), t, new Vector3(x, 150, 0), new Vector2(40, 40));
			enemies.speeds[i] = Mesh("speed" + (i + 1), t, new Vector3(x, 80, 0));
			enemies.healths[i] = Mesh("health" + (i + 1), t, new Vector3(x, 20, 0));
			enemies.rewards[i] = Mesh("reward" + (i + 1), t, new Vector3(x, -40, 0));
		}
		return group;
	}

	// Five turrets in HelpTurretsGUI's order (heavy gun, cannon, flak cannon, artillery, tesla).
	static GameObject Towers(Transform parent) {
		GameObject group = Tab("towersGroup", parent, out GameObject next, out GameObject previous);
		Transform t = group.transform;
		HelpTurretsGUI towers = group.AddComponent<HelpTurretsGUI>();
		towers.guiCamera = camera;
		towers.nextText = next;
		towers.previousText = previous;
		towers.weaponsConfig = Make.Data("weapons.xml");
		// Index n must name the same turret in turretCards, turretNames and turretDescr.
		towers.turretCards = Make.Materials("turretCard", 5);
		towers.turretNames = new[] { "Heavy gun", "Cannon", "Flak cannon", "Artillery", "Tesla" };
		towers.turretDescr = new[] {
			"Fires bursts of bullets at ground units.",
			"Fires heavy shells at ground units.",
			"Fires bursting shells at aircraft.",
			"Lobs shells far at ground units.",
			"Lightning that slows ground units and burns aircraft."
		};
		towers.card = Make.Sprite("card", t, new Vector3(-300, 60, 0), new Vector2(200, 260));
		towers.turretNameText = Mesh("turretNameText", t, new Vector3(0, 230, 0));
		towers.turretDescrText = Mesh("turretDescrText", t, new Vector3(0, 170, 0));
		towers.damages = new TextMesh[3];
		towers.rates = new TextMesh[3];
		towers.costs = new TextMesh[3];
		towers.rangeStars = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			float x = 150 * i;
			towers.damages[i] = Mesh("damage" + (i + 1), t, new Vector3(x, 100, 0));
			towers.rates[i] = Mesh("rate" + (i + 1), t, new Vector3(x, 40, 0));
			towers.costs[i] = Mesh("cost" + (i + 1), t, new Vector3(x, -20, 0));
			// The three range stars, at x -340, -300 and -260, lie below the card, which spans y
			// -70 to 190.
			towers.rangeStars[i] = Make.Sprite("rangeStar" + (i + 1), t, new Vector3(-340 + 40 * i, -100, 0), new Vector2(30, 30));
		}
		towers.aoeText = Make.Text("aoeText", t, new Vector3(-300, -150, 0), "Area damage");
		towers.noteText = Make.Text("noteText", t, new Vector3(0, -180, 0), "%: speed a ground unit keeps, #: damage to aircraft");
		return group;
	}

	// Over the menu; the text sits above the menu's column.
	static GameObject Credits(Transform root) {
		// At z 7 it sits over the menu at 10; it has no background of its own, so the menu stays
		// visible behind it.
		GameObject group = Make.Object("creditsGroup", root, new Vector3(0, 0, 7));
		CreditsGUI credits = group.AddComponent<CreditsGUI>();
		credits.guiCamera = camera;
		// This text is not kept in any field and is not clickable.
		Make.Text("credits", group.transform, new Vector3(0, 220, 0), "A tower-defence game\nits scripts running headless on a stand-in engine");
		// Credits is clicked at (0, -140). Back's 88 by 40 box spans y -280 to -240, clear of that
		// point and of Quit's box at y -220 to -180.
		credits.backText = Make.Text("backText", group.transform, new Vector3(0, -260, 0), "Back", true);
		return group;
	}
}
