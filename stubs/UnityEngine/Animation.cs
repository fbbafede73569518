// Stand-in for the engine's animation: clips with a length and events, the legacy Animation
// component that runs their states and fires the events by SendMessage, and an Animator that
// keeps its parameters and the state asked for (no state machine, nothing moves), and plays a
// clip given for a bool parameter while that parameter is true.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		ClampForever = 8
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 30;
		public WrapMode wrapMode { get; set; }

		// Kept in time order
		readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

		public AnimationEvent[] events => eventList.ToArray();

		public void AddEvent(AnimationEvent evt)
		{
			int i = eventList.Count;
			while (i > 0 && eventList[i - 1].time > evt.time) i--;
			eventList.Insert(i, evt);
		}
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1;
		public WrapMode wrapMode;

		float t;
		bool on;
		// Set when time was put somewhere (not reached by playing): events exactly there fire too
		internal bool fresh = true;
		// Bumped on every outside change, so a running update notices an event receiver's changes
		internal int mark;

		public float time
		{
			get => t;
			set { t = value; fresh = true; mark++; }
		}

		public float length => clip != null ? clip.length : 0;

		public float normalizedTime
		{
			get => length > 0 ? t / length : 0;
			set => time = value * length;
		}

		// Playing
		public bool enabled
		{
			get => on;
			set { if (on != value) { on = value; mark++; } }
		}

		// Moves time as playing does
		internal void Advance(float value)
		{
			t = value;
			fresh = false;
		}

		internal AnimationState Copy() => (AnimationState)MemberwiseClone();
	}

	public class Animation : Behaviour, IEngineUpdate
	{
		List<AnimationState> states = new List<AnimationState>();

		// The default clip
		public AnimationClip clip { get; set; }

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.name == name) return s;
				return null;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.enabled) return true;
				return false;
			}
		}

		public void AddClip(AnimationClip newClip, string newName)
		{
			if (string.IsNullOrEmpty(newClip.name)) newClip.name = newName;
			AnimationState s = this[newName];
			if (s == null) {
				s = new AnimationState { name = newName };
				states.Add(s);
			}
			s.clip = newClip;
			s.wrapMode = newClip.wrapMode;
			if (clip == null) clip = newClip;
		}

		public bool Play()
		{
			if (clip == null) return false;
			foreach (AnimationState s in states)
				if (s.clip == clip) return Play(s.name);
			return false;
		}

		// The state plays and the others stop; a state not already playing starts again from 0
		public bool Play(string name)
		{
			AnimationState state = this[name];
			if (state == null) {
				Debug.LogError("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in states)
				if (s != state && s.enabled) StopState(s);
			if (!state.enabled) {
				state.time = 0;
				state.enabled = true;
			}
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states) StopState(s);
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) StopState(s);
		}

		static void StopState(AnimationState s)
		{
			s.enabled = false;
			s.time = 0;
		}

		public void Rewind()
		{
			foreach (AnimationState s in states) s.time = 0;
		}

		public void Rewind(string name)
		{
			AnimationState s = this[name];
			if (s != null) s.time = 0;
		}

		// Applies the current times: there is nothing to move
		public void Sample()
		{
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		void IEngineUpdate.EngineUpdate(float dt)
		{
			foreach (AnimationState s in states.ToArray())
				if (s.enabled) Step(s, dt);
		}

		// Moves one state on by dt, firing the events it passes and wrapping or stopping at the end
		void Step(AnimationState s, float dt)
		{
			float from = s.time;
			float to = from + dt * s.speed;
			// Held (speed 0); the game never plays a clip backwards.
			if (to <= from) return;
			float len = s.length;
			bool loop = s.wrapMode == WrapMode.Loop && len > 0;
			bool inclusive = s.fresh;
			int mark = s.mark;
			while (true) {
				if (!Fire(s, from, Math.Min(to, len), inclusive, mark)) return;
				if (to < len) { s.Advance(to); return; }
				if (!loop) {
					s.Advance(len);
					if (s.wrapMode != WrapMode.ClampForever) s.enabled = false;
					return;
				}
				to -= len;
				from = 0;
				inclusive = true;
			}
		}

		// Sends each event in (from, end] (or [from, end]); false once a receiver changed the state
		bool Fire(AnimationState s, float from, float end, bool inclusive, int mark)
		{
			foreach (AnimationEvent e in s.clip.events) {
				if (e.time > end) break;
				if (e.time < from || e.time == from && !inclusive) continue;
				gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
				if (s.mark != mark) return false;
			}
			return true;
		}

		// A copy plays its own states
		protected internal override void OnCloned()
		{
			base.OnCloned();
			states = states.ConvertAll(s => s.Copy());
		}
	}

	// Keeps parameters and the state asked for; there is no state machine, but a clip given for a
	// bool parameter loops, firing its events, while the parameter is true (as the state it leads to)
	public class Animator : Behaviour, IEngineUpdate
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		Dictionary<string, AnimationClip> whileTrue = new Dictionary<string, AnimationClip>();
		Dictionary<string, float> clipTimes = new Dictionary<string, float>();

		public void AddClip(AnimationClip clip, string boolName)
		{
			whileTrue[boolName] = clip;
			clipTimes[boolName] = 0;
		}

		void IEngineUpdate.EngineUpdate(float dt)
		{
			foreach (KeyValuePair<string, AnimationClip> c in whileTrue) {
				float from = clipTimes[c.Key], to = GetBool(c.Key) ? from + dt * speed : 0;
				foreach (AnimationEvent e in c.Value.events)
					if (e.time > from && e.time <= to || e.time <= to - c.Value.length)
						gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
				clipTimes[c.Key] = to % c.Value.length;
			}
		}

		public float speed { get; set; } = 1;

		// The state last asked for by Play
		public string currentState { get; private set; }

		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;

		public void SetFloat(string name, float value) => parameters[name] = value;
		public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0;


		// Nothing consumes it, so it stays set

		public void Play(string stateName) => currentState = stateName;

		protected internal override void OnCloned()
		{
			base.OnCloned();
			parameters = new Dictionary<string, object>(parameters);
			clipTimes = new Dictionary<string, float>(clipTimes);
		}
	}
}
