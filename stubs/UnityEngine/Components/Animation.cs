// Stand-in for UnityEngine.Animation, AnimationState, AnimationClip and AnimationEvent (engine not rebuilt; states advance in the frame loop and clip curves on transforms are applied).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Carries only the time, function name and send options. Unity's AnimationEvent also has
	/// string, float, int and object parameters, which this stub lacks, so a receiver can read
	/// nothing but these fields from the event it is sent.
	/// </summary>
	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; } = "";
		public SendMessageOptions messageOptions { get; set; } = SendMessageOptions.RequireReceiver;
		public AnimationState animationState { get; internal set; }
	}

	public sealed class AnimationClip : Object
	{
		internal sealed class Binding
		{
			public string path;
			public Type type;
			public string property;
			public AnimationCurve curve;
		}

		internal readonly List<Binding> m_bindings = new List<Binding>();
		internal readonly List<AnimationEvent> m_events = new List<AnimationEvent>();

		public WrapMode wrapMode { get; set; } = WrapMode.Default;

		// The time of the last key of the longest curve.
		public float length
		{
			get
			{
				float len = 0f;
				foreach (Binding b in m_bindings)
				{
					Keyframe[] keys = b.curve.keys;
					if (keys.Length != 0)
						len = Mathf.Max(len, keys[keys.Length - 1].time);
				}
				return len;
			}
		}

		// A null curve removes the binding, as in the engine.
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			m_bindings.RemoveAll(b => b.path == relativePath && b.type == type && b.property == propertyName);
			if (curve != null)
				m_bindings.Add(new Binding { path = relativePath, type = type, property = propertyName, curve = curve });
		}

		public void AddEvent(AnimationEvent evt)
		{
			m_events.Add(evt);
			m_events.Sort((a, b) => a.time.CompareTo(b.time));
		}
	}

	/// <summary>
	/// Has no normalizedTime or normalizedSpeed, unlike Unity's AnimationState.
	/// </summary>
	public sealed class AnimationState
	{
		internal bool m_fresh;

		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }

		public float length { get { return clip ? clip.length : 0f; } }

		public static implicit operator bool(AnimationState state)
		{
			return state != null;
		}
	}

	/// <summary>
	/// Unity's Animation also offers CrossFade, Blend, PlayQueued and IsPlaying(name); this stub
	/// has none of them.
	/// </summary>
	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; } = WrapMode.Default;

		public AnimationState this[string name]
		{
			get { return m_states.Find(s => s.name == name); }
		}

		public bool isPlaying
		{
			get { return m_states.Exists(s => s.enabled); }
		}

		public int GetClipCount()
		{
			return m_states.Count;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = this[newName];
			if (state == null)
			{
				state = new AnimationState { name = newName };
				m_states.Add(state);
			}
			state.clip = clip;
			state.wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : wrapMode;
		}

		public void RemoveClip(string clipName)
		{
			m_states.RemoveAll(s => s.name == clipName);
		}

		public void RemoveClip(AnimationClip clip)
		{
			m_states.RemoveAll(s => s.clip == clip);
		}

		// Plays the default clip.
		public bool Play()
		{
			if (!clip)
				return false;
			if (this[clip.name] == null)
				AddClip(clip, clip.name);
			return Play(clip.name);
		}

		// Stops the other states of the same layer; a state already playing goes on from its time.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			foreach (AnimationState other in m_states)
			{
				if (other != state && other.layer == state.layer && other.enabled)
					StopState(other);
			}
			if (!state.enabled)
				state.m_fresh = true;
			state.enabled = true;
			state.weight = 1f;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState state in m_states)
				StopState(state);
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state != null)
				StopState(state);
		}

		public void Rewind()
		{
			foreach (AnimationState state in m_states)
				RewindState(state);
		}

		/// <summary>
		/// Weight, layer and blendMode are not blended here: each enabled state is written in list
		/// order, so a later state's curves overwrite an earlier one's, whereas Unity mixes states
		/// by weight.
		/// </summary>
		public void Sample()
		{
			foreach (AnimationState state in m_states)
			{
				if (state.enabled)
					Apply(state);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(m_states).GetEnumerator();
		}

		static void StopState(AnimationState state)
		{
			state.enabled = false;
			state.time = 0f;
			state.weight = 0f;
		}

		static void RewindState(AnimationState state)
		{
			state.time = 0f;
			state.m_fresh = true;
		}

		void OnEnable()
		{
			if (playAutomatically && clip)
				Play();
		}

		// Advances every playing state by its speed; a state that is not looping stops when it
		// passes its end (or its start, when playing backwards).
		void Update()
		{
			float dt = Time.deltaTime;
			foreach (AnimationState state in new List<AnimationState>(m_states))
			{
				if (!state.enabled)
					continue;
				float prev = state.time;
				float now = prev + state.speed * dt;
				state.time = now;
				FireEvents(state, prev, now);
				if (!state.enabled)
					continue;
				bool looping = state.wrapMode == WrapMode.Loop || state.wrapMode == WrapMode.PingPong || state.wrapMode == WrapMode.ClampForever;
				float len = state.length;
				if (!looping && ((state.speed > 0f && now >= len) || (state.speed < 0f && now <= 0f)))
				{
					state.time = state.speed > 0f ? len : 0f;
					Apply(state);
					StopState(state);
					continue;
				}
				state.m_fresh = false;
				Apply(state);
			}
		}

		void FireEvents(AnimationState state, float prev, float now)
		{
			if (!state.clip || state.clip.m_events.Count == 0 || prev == now && !state.m_fresh)
				return;
			float len = state.length;
			bool looping = state.wrapMode == WrapMode.Loop || state.wrapMode == WrapMode.PingPong;
			float lo = Mathf.Min(prev, now), hi = Mathf.Max(prev, now);
			int first = looping && len > 0f ? Mathf.FloorToInt(lo / len) : 0;
			int last = looping && len > 0f ? Mathf.FloorToInt(hi / len) : 0;
			bool fresh = state.m_fresh;
			for (int k = first; k <= last; k++)
			{
				foreach (AnimationEvent evt in state.clip.m_events.ToArray())
				{
					float t = k * len + evt.time;
					bool crossed = now >= prev ? (prev < t || fresh && prev == t) && t <= now : (prev > t || fresh && prev == t) && t >= now;
					if (!crossed)
						continue;
					evt.animationState = state;
					gameObject.SendMessage(evt.functionName, evt, evt.messageOptions);
				}
			}
		}

		// Writes the clip's transform curves at the state's time.
		void Apply(AnimationState state)
		{
			if (!state.clip || state.clip.m_bindings.Count == 0)
				return;
			float len = state.length;
			float t = state.time;
			if (state.wrapMode == WrapMode.Loop)
				t = Mathf.Repeat(t, len);
			else if (state.wrapMode == WrapMode.PingPong)
				t = Mathf.PingPong(t, len);
			else
				t = Mathf.Clamp(t, 0f, len);
			// Rotation components are gathered and normalised once per transform.
			Dictionary<Transform, Quaternion> rotations = new Dictionary<Transform, Quaternion>();
			foreach (AnimationClip.Binding b in state.clip.m_bindings)
			{
				// Only curves bound to Transform are applied. Curves on other component types are
				// kept but ignored, while Unity animates those too.
				if (b.type != typeof(Transform))
					continue;
				Transform target = b.path.Length == 0 ? transform : transform.Find(b.path);
				if (!target)
					continue;
				SetTransformProperty(target, b.property, b.curve.Evaluate(t), rotations);
			}
			foreach (KeyValuePair<Transform, Quaternion> r in rotations)
			{
				Quaternion q = r.Value;
				float n = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
				if (n > 0f)
					r.Key.localRotation = new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
			}
		}

		static void SetTransformProperty(Transform target, string property, float value, Dictionary<Transform, Quaternion> rotations)
		{
			int dot = property.LastIndexOf('.');
			if (dot < 0)
				return;
			string group = property.Substring(0, dot);
			int axis = "xyzw".IndexOf(property[dot + 1]);
			if (group == "m_LocalPosition" && axis < 3)
				target.localPosition = WithAxis(target.localPosition, axis, value);
			else if (group == "m_LocalScale" && axis < 3)
				target.localScale = WithAxis(target.localScale, axis, value);
			else if ((group == "localEulerAngles" || group == "localEulerAnglesRaw" || group == "localEulerAnglesBaked") && axis < 3)
				target.localEulerAngles = WithAxis(target.localEulerAngles, axis, value);
			else if (group == "m_LocalRotation" && axis >= 0)
			{
				Quaternion q;
				if (!rotations.TryGetValue(target, out q))
					q = target.localRotation;
				if (axis == 0) q.x = value;
				else if (axis == 1) q.y = value;
				else if (axis == 2) q.z = value;
				else q.w = value;
				rotations[target] = q;
			}
		}

		static Vector3 WithAxis(Vector3 v, int axis, float value)
		{
			if (axis == 0) v.x = value;
			else if (axis == 1) v.y = value;
			else v.z = value;
			return v;
		}
	}
}
