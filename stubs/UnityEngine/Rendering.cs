// A stand-in for the Unity engine, not the engine: renderers, materials, meshes, texts and particles
// only hold their state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {
	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}

	public class MovieTexture : Texture {
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
		}
	}

	public class Font : Object {
	}

	public class Material : Object {
		public Texture mainTexture;
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Vector2 mainTextureOffset {
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		/// <summary>
		/// SetFloat, SetColor and SetTextureScale keep nothing in this stub, unlike Unity, which
		/// sets the named shader property on the material.
		/// </summary>
		public void SetFloat(string propertyName, float value) {
		}

		public void SetColor(string propertyName, Color color) {
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) {
			offsets[propertyName] = offset;
		}

		public Vector2 GetTextureOffset(string propertyName) {
			Vector2 v;
			return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		public void SetTextureScale(string propertyName, Vector2 scale) {
		}

		internal Material Copy() {
			Material m = (Material)MemberwiseClone();
			m.offsets = new Dictionary<string, Vector2>(offsets);
			return m;
		}
	}

	public class Renderer : Component {
		bool isEnabled = true;
		public Material material = new Material();

		public bool enabled {
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		// Each clone gets its own material, as renderer.material gives in Unity.
		internal override void Cloned() {
			if (material != null)
				material = material.Copy();
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class LineRenderer : Renderer {
		public void SetPosition(int index, Vector3 position) {
		}
	}

	public class Mesh : Object {
		public Vector3[] vertices;
		public int[] triangles;
		public Vector2[] uv;
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class GUIText : Behaviour {
		public string text = "";
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		public Rect pixelInset;
	}

	public class ParticleEmitter : Component {
		public bool emit;
		public float minEnergy = 1;
		public float maxEnergy = 1;

		/// <summary>
		/// Emit and Simulate do nothing in this stub, unlike Unity's legacy emitter, which spawns
		/// and advances particles.
		/// </summary>
		public void Emit() {
		}

		public void Simulate(float deltaTime) {
		}
	}
}
