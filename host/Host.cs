// The host plays the engine's part: it registers the scenes (built in code, see Scenes.cs), runs the
// frames, turns typed commands into mouse and key input and prints what is on screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class Host {
	readonly TextWriter output;

	public bool Ended { get; private set; }

	// prefsFile null keeps the player prefs in memory only.
	public Host(TextWriter output, string prefsFile, int shaderLevel) {
		this.output = output;
		// Numbers on screen and in the output have a dot, whatever the machine's culture.
		CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		Engine.Output = output.WriteLine;
		if (prefsFile != null)
			PlayerPrefs.Load(prefsFile);
		SystemInfo.graphicsShaderLevel = shaderLevel;
		Scenes.Register();
	}

	// Loads the first scene and runs its first frame, as the engine does before anything shows.
	public void Start(string scene) {
		Engine.LoadScene(scene);
		Frames(1);
	}

	public void Run(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || Ended)
			return;
		try {
			switch (words[0]) {
			case "click":
				Click(string.Join(" ", words.Skip(1)));
				break;
			case "drag":
				Drag(0, Number(words[1]), Number(words[2]));
				break;
			case "rdrag":
				Drag(1, Number(words[1]), 0);
				break;
			case "wheel":
				Input.wheel = Number(words[1]);
				Frames(1);
				break;
			case "key":
				Input.keys.Add(Key(words[1]));
				Frames(1);
				Input.keys.Clear();
				Frames(1);
				break;
			case "hold":
				Input.keys.Add(Key(words[1]));
				Wait(Number(words[2]));
				Input.keys.Clear();
				break;
			case "wait":
				Wait(Number(words[1]));
				break;
			case "look":
				Look();
				break;
			case "objects":
				foreach (GameObject go in Engine.LiveObjects())
					if (go.transform.parent == null)
						output.WriteLine("object " + go.name + " " + Format(go.transform.position));
				output.WriteLine("end");
				break;
			case "quit":
				Quit();
				break;
			default:
				output.WriteLine("error unknown command: " + line);
				break;
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
			output.WriteLine("error cannot do: " + line);
		}
	}

	void Quit() {
		if (Ended)
			return;
		Engine.Quit();
		Ended = true;
	}

	void Frames(int count) {
		for (int i = 0; i < count && !Ended; i++) {
			Engine.Frame();
			if (Engine.QuitRequested)
				Quit();
		}
	}

	void Wait(float seconds) {
		Frames((int)Math.Round(seconds / Engine.FrameTime));
	}

	// Pointer to the object (or to the GUI button with that text), then left button down and up.
	void Click(string name) {
		Vector3? at = Engine.LiveObjects().Where(go => go.name == name).Select(OnScreen).FirstOrDefault(p => p != null);
		if (at == null) {
			foreach (GUI.Drawn d in GUI.drawn)
				if (d.kind == "button" && d.text == name)
					at = new Vector3(d.rect.center.x, Screen.height - d.rect.center.y, 0);
		}
		if (at == null) {
			output.WriteLine("error no " + name + " on screen to click");
			return;
		}
		Input.pointer = at.Value;
		Frames(1);
		Input.buttons[0] = true;
		Frames(1);
		Input.buttons[0] = false;
		Frames(1);
	}

	void Drag(int button, float dx, float dy) {
		Input.buttons[button] = true;
		Frames(1);
		for (int i = 0; i < 10; i++) {
			Input.pointer += new Vector3(dx / 10, dy / 10, 0);
			Frames(1);
		}
		Input.buttons[button] = false;
		Frames(1);
	}

	// Where the object shows, through the first camera that renders its layer and has it on screen.
	static Vector3? OnScreen(GameObject go) {
		Vector3 world = go.transform.position;
		if (go.collider is BoxCollider box)
			world = go.transform.TransformPoint(box.center);
		else if (go.collider is SphereCollider sphere)
			world = go.transform.TransformPoint(sphere.center);
		foreach (Camera camera in Engine.Live<Camera>()) {
			if (!camera.enabled || (camera.cullingMask & (1 << go.layer)) == 0)
				continue;
			Vector3 p = camera.WorldToScreenPoint(world);
			if (p.z >= camera.nearClipPlane && p.z <= camera.farClipPlane && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height)
				return new Vector3(p.x, p.y, 0);
		}
		return null;
	}

	void Look() {
		output.WriteLine("look " + Application.loadedLevelName);
		foreach (GameObject go in Engine.LiveObjects()) {
			if (go.renderer != null && !go.renderer.enabled)
				continue;
			if (go.guiText != null && go.guiText.enabled)
				output.WriteLine("text " + go.name + " = " + Escape(go.guiText.text));
			// A GUITexture fades by its animation's clip (the splash's fade from clear to shown).
			GUITexture fading = go.GetComponent<GUITexture>();
			AnimationState fade = fading != null && fading.enabled && go.animation != null ? go.animation[go.animation.clip.name] : null;
			if (fade != null && fade.time > 0)
				output.WriteLine(string.Format(CultureInfo.InvariantCulture, "picture {0} {1:F2}", go.name, fade.time / fade.length));
			Vector3? at = OnScreen(go);
			if (at == null)
				continue;
			TextMesh text = go.GetComponent<TextMesh>();
			if (text != null)
				output.WriteLine("text " + go.name + " = " + Escape(text.text));
			else if (go.renderer != null && go.layer == Make.GuiLayer) {
				string picture = string.Format(CultureInfo.InvariantCulture, "picture {0} {1:F0} {2:F0}", go.name, at.Value.x, at.Value.y);
				// The scripts swap in another material for a card or a map.
				string material = go.renderer.material.name;
				if (material != go.name.Replace("(Clone)", ""))
					picture += " showing " + material;
				// The scripts show a lit star or a won box by the texture's offset.
				Vector2 offset = go.renderer.material.mainTextureOffset;
				if (offset != Vector2.zero)
					picture += string.Format(CultureInfo.InvariantCulture, " offset {0} {1}", offset.x, offset.y);
				if (go.renderer.material.mainTexture is MovieTexture movie && movie.isPlaying)
					picture += " playing";
				output.WriteLine(picture);
			}
			if (go.collider != null && go.collider.enabled && (go.layer == 9 || go.layer == 10))
				output.WriteLine("button " + go.name);
		}
		foreach (GUI.Drawn d in GUI.drawn)
			if (d.kind != "texture" && !string.IsNullOrEmpty(d.text))
				output.WriteLine("gui " + Escape(d.text));
		// Boxes with no text: the units' health bars, a frame and a fill as wide as the health.
		foreach (GUI.Drawn d in GUI.drawn)
			if (d.kind == "box" && string.IsNullOrEmpty(d.text))
				output.WriteLine(string.Format(CultureInfo.InvariantCulture, "gui box {0:F0} {1:F0} {2:F0}", d.rect.x, d.rect.y, d.rect.width));
		output.WriteLine("end");
	}

	static string Escape(string text) {
		return text.Replace("\n", "\\n");
	}

	static string Format(Vector3 v) {
		return string.Format(CultureInfo.InvariantCulture, "{0:F2} {1:F2} {2:F2}", v.x, v.y, v.z);
	}

	static float Number(string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static KeyCode Key(string word) {
		return Enum.Parse<KeyCode>(word, true);
	}
}
