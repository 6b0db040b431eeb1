// A stand-in for the Unity engine, not the engine: cameras project between the world and the
// screen (pixels from the bottom-left), in perspective or orthographic; nothing is drawn.
namespace UnityEngine {
	public class Camera : Behaviour {
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public int cullingMask = -1;

		public float fov {
			get { return fieldOfView; }
			set { fieldOfView = value; }
		}

		// The first active camera tagged MainCamera.
		public static Camera main {
			get {
				foreach (Camera c in Engine.Live<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera")
						return c;
				return null;
			}
		}

		float Aspect() {
			return (float)Screen.width / Screen.height;
		}

		public Ray ScreenPointToRay(Vector3 position) {
			float x = position.x / Screen.width * 2 - 1;
			float y = position.y / Screen.height * 2 - 1;
			Quaternion r = transform.rotation;
			if (orthographic) {
				Vector3 local = new Vector3(x * orthographicSize * Aspect(), y * orthographicSize, nearClipPlane);
				return new Ray(transform.position + r * local, r * Vector3.forward);
			}
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 direction = new Vector3(x * tan * Aspect(), y * tan, 1);
			return new Ray(transform.position + r * (direction * nearClipPlane), r * direction);
		}

		// z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float x, y;
			if (orthographic) {
				x = local.x / (orthographicSize * Aspect());
				y = local.y / orthographicSize;
			} else {
				float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				float z = Mathf.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
				x = local.x / (z * tan * Aspect());
				y = local.y / (z * tan);
			}
			return new Vector3((x + 1) * 0.5f * Screen.width, (y + 1) * 0.5f * Screen.height, local.z);
		}
	}
}
