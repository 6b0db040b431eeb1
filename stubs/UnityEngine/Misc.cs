// A stand-in for the Unity engine, not the engine: text assets, yield instructions and the editor
// attributes the scripts carry (which do nothing here).
using System;

namespace UnityEngine {
	public class TextAsset : Object {
		public TextAsset(string name, string text) {
			this.name = name;
			this.text = text;
		}

		public string text { get; }
	}

	public class YieldInstruction {
	}

	public class Coroutine : YieldInstruction {
	}

	public class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) {
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute {
	}
}
