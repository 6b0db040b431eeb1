// A stand-in for the Unity engine, not the engine: animations are clips with a length and events;
// while a clip plays its time moves by deltaTime x speed and each event it passes is sent to the
// animation's GameObject. Nothing moves.
using System.Collections.Generic;

namespace UnityEngine {
	public class AnimationEvent {
		public float time;
		public string functionName;
		public int intParameter;
	}

	public class AnimationClip : Object {
		public float length;
		public readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent e) {
			events.Add(e);
		}
	}

	public class AnimationState {
		public float speed = 1;
		public float time;
		internal AnimationClip clip;
		internal bool playing;

		public float length {
			get { return clip.length; }
		}
	}

	public class Animation : Behaviour {
		public AnimationClip clip;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public void AddClip(AnimationClip clip, string newName) {
			clip.name = newName;
			states[newName] = new AnimationState { clip = clip };
			if (this.clip == null)
				this.clip = clip;
		}

		public AnimationState this[string name] {
			get {
				AnimationState s;
				return states.TryGetValue(name, out s) ? s : null;
			}
		}

		// The default clip, from its start in the direction of its speed.
		public bool Play() {
			return clip != null && Play(clip.name);
		}

		public bool Play(string name) {
			AnimationState s = this[name];
			if (s == null)
				return false;
			s.time = s.speed < 0 ? s.length : 0;
			s.playing = true;
			return true;
		}

		/// <summary>
		/// Stop only clears the playing flag and leaves each state's time where it was, unlike
		/// Unity, where stopping an animation also rewinds it to its start.
		/// </summary>
		public void Stop() {
			foreach (AnimationState s in states.Values)
				s.playing = false;
		}

		public void Stop(string name) {
			AnimationState s = this[name];
			if (s != null)
				s.playing = false;
		}

		internal void Advance(float deltaTime) {
			foreach (AnimationState s in new List<AnimationState>(states.Values)) {
				if (!s.playing)
					continue;
				float from = s.time;
				float to = from + deltaTime * s.speed;
				bool ended = s.speed >= 0 ? to >= s.length : to <= 0;
				s.time = Mathf.Clamp(to, 0, s.length);
				foreach (AnimationEvent e in s.clip.events.ToArray()) {
					bool passed = s.speed >= 0
						? e.time >= from && (e.time < to || ended && e.time <= s.length)
						: e.time <= from && (e.time > to || ended && e.time >= 0);
					if (passed && deltaTime * s.speed != 0 && !destroyed)
						gameObject.SendMessage(e.functionName, e.intParameter);
				}
				if (ended)
					s.playing = false;
			}
		}

		internal override void Cloned() {
			Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> pair in states)
				copy[pair.Key] = new AnimationState { speed = pair.Value.speed, time = pair.Value.time, clip = pair.Value.clip };
			states = copy;
			if (clip != null && states.ContainsKey(clip.name))
				clip = states[clip.name].clip;
		}
	}
}
