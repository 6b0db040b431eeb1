// Builds the scenes' objects in code, as the engine would from a scene file. Art is blank: empty
// materials, textures and clips with just a name; texts are plain.
using System;
using System.IO;
using UnityEngine;

static class Make {
	// GUI objects sit on layer 10 in front of GUI cameras placed at z = GuiZ, away from any level.
	public const int GuiLayer = 10;
	public const float GuiZ = -1000;

	public static GameObject Object(string name, Transform parent, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.layer = parent.gameObject.layer;
			go.transform.parent = parent;
		}
		go.transform.localPosition = localPosition;
		return go;
	}

	// An orthographic camera that renders only the GUI layer: one unit a pixel at 1024 x 768.
	public static Camera GuiCamera(string name) {
		GameObject go = new GameObject(name) { layer = GuiLayer };
		go.transform.position = new Vector3(0, 0, GuiZ);
		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 384;
		camera.cullingMask = 1 << GuiLayer;
		return camera;
	}

	// A TextMesh with its renderer; a clickable one also gets ClickableText and a box around the text.
	public static GameObject Text(string name, Transform parent, Vector3 localPosition, string text, bool clickable = false) {
		GameObject go = Object(name, parent, localPosition);
		go.AddComponent<TextMesh>().text = text;
		go.AddComponent<MeshRenderer>().material = Material(name);
		if (clickable) {
			go.AddComponent<ClickableText>();
			int longest = 0;
			foreach (string line in text.Split('\n'))
				longest = Math.Max(longest, line.Length);
			go.AddComponent<BoxCollider>().size = new Vector3(Math.Max(40, 22 * longest), 40 * text.Split('\n').Length, 1);
		}
		return go;
	}

	// A flat picture (sprite, card, button face) with its own blank material; with a collider it
	// can be clicked.
	public static GameObject Sprite(string name, Transform parent, Vector3 localPosition, Vector2 size, bool clickable = false) {
		GameObject go = Object(name, parent, localPosition);
		go.AddComponent<MeshRenderer>().material = Material(name);
		if (clickable)
			go.AddComponent<BoxCollider>().size = new Vector3(size.x, size.y, 1);
		return go;
	}

	// A background quad: ScreenQuadCentered builds its mesh on Awake; the scripts scale it.
	public static GameObject Background(string name, Transform parent, Vector3 localPosition) {
		GameObject go = Object(name, parent, localPosition);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>().material = Material(name);
		go.AddComponent<ScreenQuadCentered>();
		return go;
	}

	public static Material Material(string name) {
		return new Material { name = name };
	}

	// NAME1 .. NAMEcount.
	public static Material[] Materials(string name, int count) {
		Material[] materials = new Material[count];
		for (int i = 0; i < count; i++)
			materials[i] = Material(name + (i + 1));
		return materials;
	}

	public static Texture2D Texture(string name) {
		return new Texture2D { name = name };
	}

	public static AudioClip Sound(string name) {
		return new AudioClip { name = name };
	}

	public static TextAsset Data(string file) {
		return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file)));
	}

	public static AnimationClip Clip(float length, params AnimationEvent[] events) {
		AnimationClip clip = new AnimationClip { length = length };
		foreach (AnimationEvent e in events)
			clip.AddEvent(e);
		return clip;
	}

	public static AnimationEvent Event(float time, string functionName, int intParameter = 0) {
		return new AnimationEvent { time = time, functionName = functionName, intParameter = intParameter };
	}

	// The sound manager object: SoundManager with its own AudioSource for effects, and the music
	// sources levelAudio and menuAudio. A second one destroys itself, by SoundManager's own rule.
	public static SoundManager SoundManager() {
		GameObject go = new GameObject("soundManager");
		go.AddComponent<AudioSource>();
		SoundManager manager = go.AddComponent<SoundManager>();
		manager.mouseUpSound = Sound("mouseUp");
		manager.buildEffect = Sound("buildEffect");
		manager.waveAlarm = Sound("waveAlarm");
		manager.enemyEscaped = Sound("enemyEscaped");
		manager.airDown = Sound("airDown");
		manager.dirigibleDown = Sound("dirigibleDown");
		manager.victory = Sound("victory");
		manager.defeat = Sound("defeat");
		manager.levelAudio = Object("levelAudio", go.transform, Vector3.zero).AddComponent<AudioSource>();
		manager.levelAudio.clip = Sound("levelMusic");
		manager.menuAudio = Object("menuAudio", go.transform, Vector3.zero).AddComponent<AudioSource>();
		manager.menuAudio.clip = Sound("menuMusic");
		return manager;
	}

	// The custom cursor and the frame-rate text that the menu and level scenes carry.
	public static void CursorAndFrameRate() {
		new GameObject("customCursor").AddComponent<CustomCursor>().cursorTexture = Texture("cursor");
		GameObject fps = new GameObject("framesPerSecond");
		fps.transform.position = new Vector3(0.02f, 0.98f, 0);
		fps.AddComponent<GUIText>();
		fps.AddComponent<FramesPerSecond>();
	}
}
