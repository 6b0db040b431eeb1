// A stand-in for the Unity engine, not the engine: the base of every engine object.
// A destroyed object compares equal to null, as in Unity.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine {
	public class Object {
		static int nextId;
		readonly int id = ++nextId;
		string objectName = "";
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID() {
			return id;
		}

		public override string ToString() {
			return name;
		}

		// By reference, so that collections hold each object once; == gives the null rule.
		public override bool Equals(object other) {
			return ReferenceEquals(this, other) || other == null && destroyed;
		}

		public override int GetHashCode() {
			return id;
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return o != null;
		}

		// Takes effect at the end of the frame; with a delay, after that many scaled seconds.
		public static void Destroy(Object obj) {
			Engine.QueueDestroy(obj, 0);
		}

		public static void Destroy(Object obj, float t) {
			Engine.QueueDestroy(obj, t);
		}

		// Keeps the object's root GameObject across scene loads.
		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.transform.root.gameObject.kept = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.Clone((GameObject)original, position, rotation);
		}
	}
}
