using UnityEngine;

using System.Xml;

public class LevelUtils {
	// Reads the level's start values and which turrets it offers from the level xml file.
	public static LevelInfo GetLevelInfo(TextAsset textAsset) {
		LevelInfo levelInfo = new LevelInfo();

		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(textAsset.text);

		XmlNode node = xmlDocument.SelectSingleNode("/data/level");
		levelInfo.level = System.Convert.ToInt32(node.Attributes["number"].Value);
		levelInfo.treasure = System.Convert.ToInt32(node.Attributes["treasure"].Value);
		levelInfo.lives = System.Convert.ToInt32(node.Attributes["lives"].Value);
		levelInfo.maxLives = levelInfo.lives;
		levelInfo.stars1 = System.Convert.ToInt32(node.Attributes["stars1"].Value);
		levelInfo.stars2 = System.Convert.ToInt32(node.Attributes["stars2"].Value);
		levelInfo.stars3 = System.Convert.ToInt32(node.Attributes["stars3"].Value);
		// maxWave is set by SceneManager from the waves file.
		levelInfo.wave = 0;
		levelInfo.maxWave = 0;

		levelInfo.heavyGunAvailable = IsAvailable(xmlDocument, "heavy_gun");
		levelInfo.cannonAvailable = IsAvailable(xmlDocument, "cannon");
		levelInfo.artilleryAvailable = IsAvailable(xmlDocument, "artillery");
		levelInfo.teslaAvailable = IsAvailable(xmlDocument, "tesla");
		levelInfo.flakCannonAvailable = IsAvailable(xmlDocument, "flak_cannon");

		return levelInfo;
	}

	// A turret without its element is not available; only the value 1 makes it available.
	private static bool IsAvailable(XmlDocument xmlDocument, string weaponName) {
		XmlNode node = xmlDocument.SelectSingleNode("/data/" + weaponName);
		if (node != null) {
			return System.Convert.ToInt32(node.Attributes["available"].Value) == 1;
		}
		return false;
	}
}
