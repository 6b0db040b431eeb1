using UnityEngine;

// Plain class, not a MonoBehaviour, so what it holds outlives scene loads.
public class Globals {
	private static Globals instance = null;

	public static Globals Instance {
		get {
			if (instance == null) {
				instance = new Globals();
			}
			return instance;
		}
	}

	public SoundManager soundManager;
	public string levelName = string.Empty;
	public int levelIndex;
	public bool shouldLoadBriefing;
}
