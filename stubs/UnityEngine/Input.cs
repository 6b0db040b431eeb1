// A stand-in for the Unity engine, not the engine: input as the host types it. The host sets the
// state for the next frame; down and up are true on the frame of the change only.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode { A, D, S, W, UpArrow, DownArrow, LeftArrow, RightArrow, Escape, Minus, Underscore, Equals, Plus }

	public static class Input {
		internal static Vector3 pointer;
		internal static readonly bool[] buttons = new bool[3];
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static float wheel;
		static Vector3 lastPointer, delta;
		static readonly bool[] lastButtons = new bool[3];
		static readonly bool[] frameButtons = new bool[3];
		static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();
		static float frameWheel;

		// Pixels from the bottom-left corner.
		public static Vector3 mousePosition {
			get { return pointer; }
		}

		public static bool GetMouseButton(int button) {
			return frameButtons[button];
		}

		public static bool GetMouseButtonUp(int button) {
			return !frameButtons[button] && lastButtons[button];
		}

		public static bool GetKey(KeyCode key) {
			return frameKeys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key) {
			return frameKeys.Contains(key) && !lastKeys.Contains(key);
		}

		// The pointer's movement this frame (pixels x 0.1), or the wheel.
		public static float GetAxis(string axisName) {
			if (axisName == "Mouse X")
				return delta.x * 0.1f;
			if (axisName == "Mouse Y")
				return delta.y * 0.1f;
			if (axisName == "Mouse ScrollWheel")
				return frameWheel;
			return 0;
		}

		internal static void BeginFrame() {
			delta = pointer - lastPointer;
			buttons.CopyTo(frameButtons, 0);
			frameKeys.Clear();
			frameKeys.UnionWith(keys);
			frameWheel = wheel;
		}

		internal static void EndFrame() {
			lastPointer = pointer;
			frameButtons.CopyTo(lastButtons, 0);
			lastKeys.Clear();
			lastKeys.UnionWith(frameKeys);
			wheel = 0;
		}

		internal static void Reset() {
			pointer = lastPointer = delta = Vector3.zero;
			for (int i = 0; i < 3; i++)
				buttons[i] = lastButtons[i] = frameButtons[i] = false;
			keys.Clear();
			lastKeys.Clear();
			frameKeys.Clear();
			wheel = frameWheel = 0;
		}
	}
}
