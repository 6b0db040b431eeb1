// A stand-in for the Unity engine, not the engine: application, time, screen, system info, player
// prefs and the debug log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform { WindowsPlayer }

	public static class Application {
		public static string loadedLevelName { get; internal set; }

		public static RuntimePlatform platform {
			get { return RuntimePlatform.WindowsPlayer; }
		}

		// Loads at the end of the frame.
		public static void LoadLevel(string name) {
			Engine.pendingLevel = name;
		}

		// Ends the host's loop after this frame.
		public static void Quit() {
			Engine.quitRequested = true;
		}
	}

	public static class Time {
		internal static double exactTime;
		static float scale = 1;

		public static float time {
			get { return (float)exactTime; }
		}

		public static float deltaTime { get; private set; }

		public static float timeScale {
			get { return scale; }
			set { scale = value; }
		}

		internal static void Advance() {
			deltaTime = Engine.FrameTime * scale;
			exactTime += (double)Engine.FrameTime * scale;
		}

		internal static void Reset() {
			exactTime = 0;
			scale = 1;
			deltaTime = 0;
		}
	}

	public struct Resolution {
		public int width;
		public int height;
	}

	public static class Screen {
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; }

		public static Resolution[] resolutions {
			get {
				return new[] {
					new Resolution { width = 800, height = 600 },
					new Resolution { width = 1024, height = 768 },
					new Resolution { width = 1280, height = 720 },
					new Resolution { width = 1280, height = 1024 },
					new Resolution { width = 1920, height = 1080 }
				};
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		internal static void Reset() {
			SetResolution(1024, 768, false);
			showCursor = true;
		}
	}

	public static class SystemInfo {
		// The host sets it from --shader-level.
		public static int graphicsShaderLevel { get; set; } = 30;
	}

	// Kept in memory; the host loads them from its prefs file, and Save writes them back there. The
	// player's screen mode is kept with them: a run starts in the mode the last one ended with.
	public static class PlayerPrefs {
		const string ScreenModeKey = "Screen fullScreen";
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string path;

		public static int GetInt(string key, int defaultValue) {
			object v;
			return values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
		}

		public static void SetInt(string key, int value) {
			values[key] = value;
		}

		public static float GetFloat(string key, float defaultValue) {
			object v;
			return values.TryGetValue(key, out v) && v is float f ? f : defaultValue;
		}

		public static void SetFloat(string key, float value) {
			values[key] = value;
		}

		public static void Save() {
			if (path == null)
				return;
			values[ScreenModeKey] = Screen.fullScreen ? 1 : 0;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in values)
				lines.Add(pair.Key + "\t" + (pair.Value is int ? "int" : "float") + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
			File.WriteAllLines(path, lines);
		}

		// Lines of KEY<tab>int|float<tab>VALUE.
		internal static void Load(string file) {
			path = file;
			if (!File.Exists(file))
				return;
			foreach (string line in File.ReadAllLines(file)) {
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
					continue;
				if (parts[1] == "int")
					values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
				else
					values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
			}
			Screen.fullScreen = GetInt(ScreenModeKey, 0) == 1;
		}

		internal static void Reset() {
			values.Clear();
			path = null;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Engine.Log(Convert.ToString(message, CultureInfo.InvariantCulture));
		}
	}
}
