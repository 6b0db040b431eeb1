// A stand-in for the Unity engine, not the engine: audio sources record what they play and report
// it to the host; no sound is heard.
namespace UnityEngine {
	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public float panLevel = 1;

		public void Play() {
			Report(clip);
		}

		public void Stop() {
		}

		public void PlayOneShot(AudioClip clip) {
			Report(clip);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) {
			Report(clip);
		}

		void Report(AudioClip played) {
			if (played != null && gameObject.live)
				Engine.Output("sound " + played.name);
		}
	}
}
