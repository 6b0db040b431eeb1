// A stand-in for the Unity engine, not the engine: the immediate-mode GUI records what is drawn each
// frame (in GUI space: origin top-left) so the host can show it; a button is pressed when the left
// button is released inside it. Gizmos do nothing.
using System.Collections.Generic;

namespace UnityEngine {
	public class GUIStyle {
	}

	public static class GUI {
		public struct Drawn {
			public string kind;
			public Rect rect;
			public string text;
		}

		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static int depth;
		internal static readonly List<Drawn> drawn = new List<Drawn>();
		static readonly Stack<Vector2> groups = new Stack<Vector2>();

		static Rect Place(Rect r) {
			Vector2 offset = groups.Count == 0 ? Vector2.zero : groups.Peek();
			return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
		}

		static void Record(string kind, Rect r, string text) {
			drawn.Add(new Drawn { kind = kind, rect = Place(r), text = text });
		}

		public static void Label(Rect position, string text) {
			Record("label", position, text);
		}

		public static void Box(Rect position, string text) {
			Record("box", position, text);
		}

		public static void Box(Rect position, string text, GUIStyle style) {
			Record("box", position, text);
		}

		public static bool Button(Rect position, string text) {
			Record("button", position, text);
			Vector3 mouse = Input.mousePosition;
			return Input.GetMouseButtonUp(0) && Place(position).Contains(new Vector2(mouse.x, Screen.height - mouse.y));
		}

		public static void DrawTexture(Rect position, Texture image) {
			Record("texture", position, image == null ? "" : image.name);
		}

		public static void BeginGroup(Rect position) {
			Rect r = Place(position);
			groups.Push(new Vector2(r.x, r.y));
		}

		public static void EndGroup() {
			groups.Pop();
		}

		internal static void Reset() {
			drawn.Clear();
			groups.Clear();
		}
	}

	public static class Gizmos {
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to) {
		}

		public static void DrawWireCube(Vector3 center, Vector3 size) {
		}

		public static void DrawCube(Vector3 center, Vector3 size) {
		}

		public static void DrawWireSphere(Vector3 center, float radius) {
		}

		public static void DrawIcon(Vector3 center, string name) {
		}
	}
}
