// A stand-in for the Unity engine, not the engine: GameObjects, their components, activity and messages.
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool prefab;
		internal bool kept;
		public int layer;
		/// <summary>
		/// Any string is accepted here, whether or not it is a defined tag; Unity throws when a tag
		/// that is not defined is assigned.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			AddComponent(new Transform());
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		// Sets this object only; it counts (gets callbacks, messages and hits) when it and all
		// its parents are active.
		public bool active {
			get { return activeSelf; }
			set { SetActive(value, false); }
		}

		public void SetActiveRecursively(bool state) {
			SetActive(state, true);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// In the scene (not destroyed, not a prefab) and active.
		internal bool live {
			get { return !destroyed && !transform.root.gameObject.prefab && activeInHierarchy; }
		}

		void SetActive(bool state, bool recursive) {
			SetFlags(transform, state, recursive);
			if (state)
				Engine.AwakeUnder(transform);
		}

		static void SetFlags(Transform t, bool state, bool recursive) {
			t.gameObject.activeSelf = state;
			if (recursive)
				foreach (Transform child in t.children.ToArray())
					SetFlags(child, state, true);
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components)
				if (c is T found && !c.destroyed)
					return found;
			return null;
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)AddComponent(new T());
		}

		internal Component AddComponent(Component c) {
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public void SendMessage(string methodName) {
			Engine.Send(this, methodName, null, SendMessageOptions.RequireReceiver, false);
		}

		public void SendMessage(string methodName, object value) {
			Engine.Send(this, methodName, value, SendMessageOptions.RequireReceiver, false);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			Engine.Send(this, methodName, value, options, false);
		}

		// This object and its active descendants.
		public void BroadcastMessage(string methodName) {
			Engine.Send(this, methodName, null, SendMessageOptions.RequireReceiver, true);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) {
			Engine.Send(this, methodName, null, options, true);
		}
	}
}
