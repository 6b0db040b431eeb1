// A stand-in for the Unity engine, not the engine: the part of the engine the host drives. It keeps
// the scene's objects, runs a frame (input, physics, callbacks, coroutines, animations, GUI, destroys,
// scene loads) and reports what happens as lines: scene, log, error, sound, quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		/// <summary>
		/// Every frame moves time on by this fixed step times timeScale, and FixedUpdate runs
		/// exactly once per frame while timeScale is above 0; in Unity deltaTime follows the real
		/// frame time and FixedUpdate may run zero or several times in a frame.
		/// </summary>
		public const float FrameTime = 0.02f;

		public static Action<string> Output = Console.WriteLine;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<(Object obj, double time)> destroys = new List<(Object, double)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Action> afterLoad = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool building;
		internal static int frameCount;
		internal static string pendingLevel;
		internal static bool quitRequested;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double time;
		}

		public static void RegisterScene(string name, Action build) {
			scenes[name] = build;
		}

		// Runs once after the scene that is loading now has woken.
		public static void AfterLoad(Action action) {
			afterLoad.Add(action);
		}

		// Keeps a GameObject out of the scene: no callbacks, no hits, only cloned.
		public static GameObject Prefab(GameObject go) {
			go.prefab = true;
			return go;
		}

		public static bool QuitRequested {
			get { return quitRequested; }
		}

		// Back to a fresh start: no objects, time 0, default screen, input and prefs.
		public static void Reset() {
			foreach (GameObject go in objects.ToArray())
				DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			colliders.Clear();
			routines.Clear();
			destroys.Clear();
			afterLoad.Clear();
			scenes.Clear();
			pendingLevel = null;
			quitRequested = false;
			frameCount = 0;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			GUI.Reset();
			PlayerPrefs.Reset();
			Application.loadedLevelName = "";
			Random.InitState(1);
		}

		public static void LoadScene(string name) {
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Error("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.transform.root.gameObject.kept)
					DestroyNow(go);
			building = true;
			try {
				build();
			} finally {
				building = false;
			}
			Application.loadedLevelName = name;
			foreach (MonoBehaviour b in behaviours.ToArray())
				Wake(b);
			Action[] actions = afterLoad.ToArray();
			afterLoad.Clear();
			foreach (Action action in actions)
				action();
			Output("scene " + name);
		}

		public static void Frame() {
			frameCount++;
			Time.Advance();
			Input.BeginFrame();
			RunStarts();
			if (Time.timeScale > 0) {
				Call("FixedUpdate");
				Physics.Step(Time.deltaTime);
				RunStarts();
			}
			Call("Update");
			RunRoutines();
			foreach (Animation a in Live<Animation>())
				if (a.enabled)
					a.Advance(Time.deltaTime);
			Call("LateUpdate");
			GUI.Reset();
			Call("OnGUI");
			RunDestroys();
			Input.EndFrame();
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		// As Application.Quit at the end of a frame: OnApplicationQuit, prefs saved, "quit".
		public static void Quit() {
			Call("OnApplicationQuit", false);
			PlayerPrefs.Save();
			Output("quit");
		}

		// The scene's objects that count: not destroyed, not prefabs, active with their parents.
		public static IEnumerable<GameObject> LiveObjects() {
			return objects.Where(go => go.live).ToArray();
		}

		internal static IEnumerable<T> Live<T>() where T : Component {
			foreach (GameObject go in objects.ToArray())
				if (go.live)
					foreach (Component c in go.components.ToArray())
						if (c is T t && !c.destroyed)
							yield return t;
		}

		internal static void Added(Component c) {
			if (c is Collider collider)
				colliders.Add(collider);
			if (c is MonoBehaviour b) {
				behaviours.Add(b);
				if (!building)
					Wake(b);
			}
		}

		static void Wake(MonoBehaviour b) {
			if (b.awoken || b.destroyed || !b.gameObject.live)
				return;
			b.awoken = true;
			// Only Awake is sent here; Unity follows it with OnEnable for an enabled script, and
			// this stub never calls OnEnable.
			Invoke(b, "Awake", null);
		}

		// Wakes what a newly active object or a new clone holds that never woke.
		internal static void AwakeUnder(Transform root) {
			if (building)
				return;
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.awoken && Under(b.transform, root))
					Wake(b);
		}

		static bool Under(Transform t, Transform root) {
			for (; t != null; t = t.parent)
				if (ReferenceEquals(t, root))
					return true;
			return false;
		}

		static void RunStarts() {
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.awoken && !b.started && b.enabled && !b.destroyed && b.gameObject.live) {
					b.started = true;
					Invoke(b, "Start", null);
				}
		}

		static void Call(string method, bool startedOnly = true) {
			foreach (MonoBehaviour b in behaviours.ToArray())
				if ((b.started || !startedOnly) && b.enabled && !b.destroyed && b.gameObject.live)
					Invoke(b, method, null);
		}

		internal static bool Invoke(Component c, string name, object arg) {
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null)
				return false;
			try {
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1) {
					Type type = ps[0].ParameterType;
					if (arg == null)
						args = new object[] { type.IsValueType ? Activator.CreateInstance(type) : null };
					else if (arg is IConvertible && type.IsPrimitive && !type.IsInstanceOfType(arg))
						args = new object[] { Convert.ChangeType(arg, type) };
					else
						args = new object[] { arg };
				}
				m.Invoke(c, args);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			}
			return true;
		}

		// A method of that name with at most one parameter, public or not, inherited or not.
		static MethodInfo FindMethod(Type type, string name) {
			MethodInfo found;
			if (methods.TryGetValue((type, name), out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			methods[(type, name)] = found;
			return found;
		}

		internal static void Report(Exception e) {
			string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Error(e.GetType().Name + ": " + e.Message + " " + at);
		}

		internal static void Log(string text) {
			Output("log " + text.Replace("\n", "\\n"));
		}

		internal static void Error(string text) {
			Output("error " + text.Replace("\n", "\\n"));
		}

		internal static void Send(GameObject go, string name, object arg, SendMessageOptions options, bool broadcast) {
			int received = 0;
			foreach (GameObject target in broadcast ? Tree(go.transform) : new[] { go })
				if (target.live)
					foreach (Component c in target.components.ToArray())
						if (c is MonoBehaviour && !c.destroyed && Invoke(c, name, arg))
							received++;
			if (received == 0 && options == SendMessageOptions.RequireReceiver)
				Error((broadcast ? "BroadcastMessage " : "SendMessage ") + name + " has no receiver! (" + go.name + ")");
		}

		static IEnumerable<GameObject> Tree(Transform t) {
			yield return t.gameObject;
			foreach (Transform child in t.children.ToArray())
				if (child.gameObject.activeSelf)
					foreach (GameObject go in Tree(child))
						yield return go;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine { owner = owner, body = body };
			if (Step(r))
				routines.Add(r);
			return new Coroutine();
		}

		// Runs the coroutine to its next yield; false when it has ended.
		static bool Step(Routine r) {
			try {
				if (!r.body.MoveNext())
					return false;
			} catch (Exception e) {
				Report(e);
				return false;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.frame = frameCount + 1;
			r.time = wait == null ? 0 : Time.exactTime + wait.seconds;
			return true;
		}

		static void RunRoutines() {
			foreach (Routine r in routines.ToArray()) {
				if (r.owner.destroyed) {
					routines.Remove(r);
					continue;
				}
				// While the owner's object is inactive its coroutines only wait here and go on
				// once it is active again; in Unity deactivating the object stops them for good.
				if (!r.owner.gameObject.live || frameCount < r.frame || Time.exactTime < r.time - 1e-6)
					continue;
				if (!Step(r))
					routines.Remove(r);
			}
		}

		internal static void QueueDestroy(Object obj, float delay) {
			if ((object)obj != null)
				destroys.Add((obj, delay <= 0 ? double.MinValue : Time.exactTime + delay));
		}

		static void RunDestroys() {
			var due = destroys.Where(d => d.time <= Time.exactTime + 1e-6).ToArray();
			destroys.RemoveAll(d => d.time <= Time.exactTime + 1e-6);
			foreach (var d in due) {
				if (d.obj is GameObject go)
					DestroyNow(go);
				else if (d.obj is Component c)
					DestroyComponent(c);
				else
					d.obj.destroyed = true;
			}
		}

		static void DestroyNow(GameObject go) {
			if (go.destroyed)
				return;
			foreach (Transform child in go.transform.children.ToArray())
				DestroyNow(child.gameObject);
			go.destroyed = true;
			foreach (Component c in go.components.ToArray())
				DestroyComponent(c);
			go.transform.SetParent(null);
			objects.Remove(go);
		}

		static void DestroyComponent(Component c) {
			c.destroyed = true;
			if (c is MonoBehaviour b)
				behaviours.Remove(b);
			if (c is Collider collider)
				colliders.Remove(collider);
			if (!(c is Transform))
				c.gameObject.components.Remove(c);
		}

		// Instantiate: the whole hierarchy with every component; fields that point inside it are
		// re-pointed to the clones, other references stay.
		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation) {
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool wasBuilding = building;
			building = true;
			GameObject copy;
			try {
				copy = CopyTree(original.transform, null, map).gameObject;
				foreach (KeyValuePair<object, object> pair in map.ToArray())
					if (pair.Key is Component from && !(from is Transform)) {
						CopyFields(from, (Component)pair.Value, map);
						((Component)pair.Value).Cloned();
					}
			} finally {
				building = wasBuilding;
			}
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			AwakeUnder(copy.transform);
			return copy;
		}

		static Transform CopyTree(Transform t, Transform parent, Dictionary<object, object> map) {
			GameObject go = new GameObject(t.gameObject.name) { layer = t.gameObject.layer, tag = t.gameObject.tag };
			go.activeSelf = t.gameObject.activeSelf;
			go.transform.SetParent(parent);
			go.transform.localPosition = t.localPosition;
			go.transform.localRotation = t.localRotation;
			go.transform.localScale = t.localScale;
			map[t.gameObject] = go;
			map[t] = go.transform;
			foreach (Component c in t.gameObject.components)
				if (!(c is Transform) && !c.destroyed)
					map[c] = go.AddComponent((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in t.children)
				CopyTree(child, go.transform, map);
			return go.transform;
		}

		// The engine's own components copy all their state; a script's, its public fields, as Unity
		// serializes them.
		static void CopyFields(Component from, Component to, Dictionary<object, object> map) {
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Engine).Assembly;
				// A script's fields are copied only when public; Unity also copies private fields
				// marked SerializeField, so here a clone keeps such a field at the value a new
				// instance starts with.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (engine || f.IsPublic))
						f.SetValue(to, Map(f.GetValue(from), map));
			}
		}

		static object Map(object value, Dictionary<object, object> map) {
			object mapped;
			if (value != null && !(value is ValueType) && !(value is string) && map.TryGetValue(value, out mapped))
				return mapped;
			// An array of a value type such as int[], and a List of any kind, come back as the
			// same object, so original and clone share it; Unity gives the clone its own copy of
			// such serialized fields.
			if (value is Array array && !array.GetType().GetElementType().IsValueType) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Map(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}
}
