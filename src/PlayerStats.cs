using UnityEngine;

// Player progress and options. Nothing is cached here: every value is read from and written to
// PlayerPrefs, so it is kept across runs.
public class PlayerStats {
	public enum GameMode {
		NORMAL_MODE,
		EXPERT_MODE
	}

	public class LevelStats {
		public GameMode mode;
		public int stats;
		public int lives;
		public int expStats;
		public int expLives;
	}

	private const int LEVELS_COUNT = 24;

	// Stars kept for a level: -2 locked, -1 open, 0..3 won with that many stars.
	private const int LEVEL_LOCKED = -2;
	private const int LEVEL_OPEN = -1;

	private static PlayerStats instance = null;

	public static PlayerStats Instance {
		get {
			if (instance == null) {
				instance = new PlayerStats();
			}
			// The kept volumes reach the sound manager, so the options show them after a restart.
			if (SoundManager.Instance != null) {
				SoundManager.Instance.MusicVolume = instance.MusicVolume;
				SoundManager.Instance.SoundVolume = instance.SoundVolume;
			}
			return instance;
		}
	}

	// 1 is normal, any other value (10 from the options) is expert.
	public int Difficulty {
		get { return PlayerPrefs.GetInt("PW_DIFFICULTY", 1); }
		private set { PlayerPrefs.SetInt("PW_DIFFICULTY", value); }
	}

	public int GraphicsQuality {
		get { return PlayerPrefs.GetInt("PW_GRAPHICS_QUALITY", 3); }
		private set { PlayerPrefs.SetInt("PW_GRAPHICS_QUALITY", value); }
	}

	public bool CustomCursor {
		get { return PlayerPrefs.GetInt("PW_CUSTOM_CURSOR", 0) == 1; }
		private set { PlayerPrefs.SetInt("PW_CUSTOM_CURSOR", value ? 1 : 0); }
	}

	private float MusicVolume {
		get { return PlayerPrefs.GetFloat("PW_MUSIC_VOLUME", 1f); }
		set { PlayerPrefs.SetFloat("PW_MUSIC_VOLUME", value); }
	}

	private float SoundVolume {
		get { return PlayerPrefs.GetFloat("PW_SOUND_VOLUME", 1f); }
		set { PlayerPrefs.SetFloat("PW_SOUND_VOLUME", value); }
	}

	public void SetDifficulty(int difficulty) {
		Difficulty = difficulty;
	}

	public void SetMusic(float volume) {
		SoundManager.Instance.MusicVolume = volume;
		MusicVolume = volume;
	}

	public void SetSound(float volume) {
		SoundManager.Instance.SoundVolume = volume;
		SoundVolume = volume;
	}

	public void SetGraphicsQuality(int quality) {
		GraphicsQuality = quality;
	}

	public void SetCustomCursor() {
		CustomCursor = !CustomCursor;
	}

	// SplashScreenFadeInOut reads PW_FULLSCREEN at the next start.
	public void SaveFullScreen() {
		PlayerPrefs.SetInt("PW_FULLSCREEN", Screen.fullScreen ? 1 : 0);
	}

	// Every level locked again and level 1 open, in both the normal and the expert slot.
	public void ResetLevels() {
		for (int level = 1; level <= LEVELS_COUNT; level++) {
			int stars = level == 1 ? LEVEL_OPEN : LEVEL_LOCKED;
			PlayerPrefs.SetInt(StarsKey(level, false), stars);
			PlayerPrefs.SetInt(LivesKey(level, false), 0);
			PlayerPrefs.SetInt(StarsKey(level, true), stars);
			PlayerPrefs.SetInt(LivesKey(level, true), 0);
		}
	}

	// level is 1-based. Difficulty 1 keeps the result in the normal slot, any other in the expert
	// slot. Stars and lives are each kept at their best, and the next level is opened in that slot.
	public void SaveLevelVictory(int level, int stars, int lives, int difficulty) {
		bool expert = difficulty != 1;

		if (stars > GetStars(level, expert)) {
			PlayerPrefs.SetInt(StarsKey(level, expert), stars);
		}
		if (lives > GetLives(level, expert)) {
			PlayerPrefs.SetInt(LivesKey(level, expert), lives);
		}

		int nextLevel = level + 1;
		if (nextLevel <= LEVELS_COUNT && GetStars(nextLevel, expert) == LEVEL_LOCKED) {
			PlayerPrefs.SetInt(StarsKey(nextLevel, expert), LEVEL_OPEN);
		}
	}

	// index is 0-based.
	public LevelStats GetLevelStats(int index) {
		int level = index + 1;

		LevelStats levelStats = new LevelStats();
		levelStats.mode = Difficulty == 1 ? GameMode.NORMAL_MODE : GameMode.EXPERT_MODE;
		levelStats.stats = GetStars(level, false);
		levelStats.lives = GetLives(level, false);
		levelStats.expStats = GetStars(level, true);
		levelStats.expLives = GetLives(level, true);
		return levelStats;
	}

	// Level 1 is open from the start, every other level locked.
	private int GetStars(int level, bool expert) {
		return PlayerPrefs.GetInt(StarsKey(level, expert), level == 1 ? LEVEL_OPEN : LEVEL_LOCKED);
	}

	private int GetLives(int level, bool expert) {
		return PlayerPrefs.GetInt(LivesKey(level, expert), 0);
	}

	private string StarsKey(int level, bool expert) {
		return (expert ? "PW_EXP_LEVEL_" : "PW_LEVEL_") + level + "_STARS";
	}

	private string LivesKey(int level, bool expert) {
		return (expert ? "PW_EXP_LEVEL_" : "PW_LEVEL_") + level + "_LIVES";
	}
}
