// The BriefingScene scene: BriefingGUI on a GUI camera shows the level that Globals names (its
// number, briefing text, map, new weapon and unit cards, the turrets and enemy kinds it has) from
// data/level1.xml and data/level2.xml; startText goes on to the level, backText to the main screen.
using UnityEngine;

static class BriefingScene {
	// In the order BriefingGUI sets them active; named after their elements in the level XML.
	static readonly string[] Weapons = { "heavy_gun", "cannon", "flak_cannon", "artillery", "tesla" };
	static readonly string[] Units = { "car1", "car2", "air1", "air2", "tank1", "tank2", "dir" };

	public static void Build() {
		Make.SoundManager();
		Camera camera = Make.GuiCamera("guiCamera");
		Transform gui = camera.transform;
		BriefingGUI briefing = camera.gameObject.AddComponent<BriefingGUI>();
		briefing.backGround = Make.Background("backGround", gui, new Vector3(0, 0, 10));
		briefing.levelNumberText = Make.Text("levelNumberText", gui, new Vector3(-450, 340, 10), "Level ").GetComponent<TextMesh>();
		briefing.briefingText = Make.Text("briefingText", gui, new Vector3(-450, 280, 10), "").GetComponent<TextMesh>();
		briefing.map = Make.Sprite("map", gui, new Vector3(250, 120, 10), new Vector2(400, 300));
		briefing.weaponCard = Make.Sprite("weaponCard", gui, new Vector3(-380, -110, 10), new Vector2(180, 120));
		briefing.unitCard = Make.Sprite("unitCard", gui, new Vector3(-180, -110, 10), new Vector2(180, 120));
		briefing.unitCard2 = Make.Sprite("unitCard2", gui, new Vector3(20, -110, 10), new Vector2(180, 120));
		briefing.briefings = new[] { Make.Data("level1.xml"), Make.Data("level2.xml") };
		briefing.mapMaterials = Make.Materials("map", 2);
		// Card n is the n-th weapon or unit kind of the lists above.
		briefing.weaponsCards = Make.Materials("weaponCard", Weapons.Length);
		briefing.intelligenceCards = Make.Materials("intelligenceCard", Units.Length);
		briefing.weapons = new GameObject[Weapons.Length];
		for (int i = 0; i < Weapons.Length; i++)
			briefing.weapons[i] = Make.Sprite(Weapons[i], gui, new Vector3(-460 + 70 * i, -250, 10), new Vector2(60, 60));
		briefing.units = new GameObject[Units.Length];
		for (int i = 0; i < Units.Length; i++)
			briefing.units[i] = Make.Sprite(Units[i], gui, new Vector3(20 + 70 * i, -250, 10), new Vector2(60, 60));
		briefing.startText = Make.Text("startText", gui, new Vector3(380, -340, 10), "Start", clickable: true);
		briefing.backText = Make.Text("backText", gui, new Vector3(-380, -340, 10), "Back", clickable: true);
	}
}
