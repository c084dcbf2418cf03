// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement so the game's scripts run here.
// This file: Animator with StateMachineBehaviours, legacy Animation with clips and events, AnimationCurve.
// Nothing is posed: states and clips only keep time, call their behaviours and send their events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		internal AnimatorStateInfo(string state, float length, float normalizedTime, float speed)
		{
			this.state = state; this.length = length; this.normalizedTime = normalizedTime; this.speed = speed;
		}
		public float length { get; }
		public float normalizedTime { get; }
		public float speed { get; }
		public bool IsName(string name) => name == state;
	}

	// Play(state) enters the state (OnStateEnter of every attached behaviour); once the state's length has
	// passed, in frames while the object is active and the animator enabled (scaled by speed), OnStateExit
	// is called once. Playing another state first exits the current one.
	public class Animator : Behaviour
	{
		public float speed = 1f;
		Dictionary<string, float> lengths = new Dictionary<string, float>();
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		string state;
		float stateTime;
		bool exited = true;

		/// <summary>Stand-in only: attaches a behaviour to every state, as the editor does on the states.</summary>
		public void AddBehaviour(StateMachineBehaviour behaviour) => behaviours.Add(behaviour);
		/// <summary>Stand-in only: the length of a state in seconds (1 s unless set).</summary>
		public void SetStateLength(string state, float seconds) => lengths[state] = seconds;

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (!go.activeInHierarchy) return;
			bool fromStart = float.IsNegativeInfinity(normalizedTime);
			if (stateName == state && !exited && fromStart) return;
			if (!exited) Exit();
			state = stateName;
			exited = false;
			stateTime = fromStart ? 0f : normalizedTime * Length;
			foreach (var b in behaviours.ToArray())
				try { b.OnStateEnter(this, Info, 0); } catch (Exception e) { Debug.LogException(e); }
		}

		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;

		float Length => state != null && lengths.TryGetValue(state, out var l) ? l : 1f;
		AnimatorStateInfo Info => new AnimatorStateInfo(state, Length, Length > 0 ? stateTime / Length : 1f, speed);

		void Exit()
		{
			exited = true;
			foreach (var b in behaviours.ToArray())
				try { b.OnStateExit(this, Info, 0); } catch (Exception e) { Debug.LogException(e); }
		}

		internal override void Tick(float dt)
		{
			if (!enabled || exited) return;
			stateTime += dt * speed;
			if (stateTime >= Length) Exit();
		}

		internal override void AfterClone()
		{
			lengths = new Dictionary<string, float>(lengths);
			parameters = new Dictionary<string, object>(parameters);
			behaviours = new List<StateMachineBehaviour>(behaviours);
		}
	}

	public class AnimationEvent
	{
		public string functionName;
		public float time;
		public string stringParameter;
		public int intParameter;
		public float floatParameter;
		public Object objectReferenceParameter;
	}

	public class AnimationClip : Object
	{
		readonly List<AnimationEvent> list = new List<AnimationEvent>();
		/// <summary>The setter is stand-in only (the engine takes the length from the curves).</summary>
		public float length { get; set; }
		public bool legacy;
		public WrapMode wrapMode;
		public float frameRate = 60f;

		public AnimationEvent[] events
		{
			get => list.ToArray();
			set { list.Clear(); foreach (var e in value) AddEvent(e); }
		}

		public void AddEvent(AnimationEvent evt)
		{
			int i = list.FindIndex(e => e.time > evt.time);
			list.Insert(i < 0 ? list.Count : i, evt);
		}
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f, time, weight = 1f;
		public bool enabled;
		public WrapMode wrapMode;
		internal bool fresh;
		public float length => clip != null ? clip.length : 0f;
		public float normalizedTime { get => length > 0 ? time / length : 0f; set => time = value * length; }
		internal AnimationState Copy() => (AnimationState)MemberwiseClone();
	}

	// Legacy Animation: when a playing clip passes an event's time its function is sent to the GameObject by
	// name; at the end the clip stops (Once), restarts (Loop, PingPong) or holds (ClampForever).
	public class Animation : Behaviour, IEnumerable
	{
		AnimationClip defaultClip;
		List<AnimationState> states = new List<AnimationState>();
		public WrapMode wrapMode;

		/// <summary>The default clip; setting it also adds it as a state under its name.</summary>
		public AnimationClip clip
		{
			get => defaultClip;
			set { defaultClip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); }
		}

		public AnimationState this[string name] => states.Find(s => s.name == name);
		public bool isPlaying => states.Exists(s => s.enabled);
		public bool IsPlaying(string name) => this[name]?.enabled == true;
		public int GetClipCount() => states.Count;
		public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip });
		}

		public bool Play() => defaultClip != null && Play(defaultClip.name);

		// As in the engine: other clips stop; a clip already playing is not rewound.
		public bool Play(string animation)
		{
			if (!go.activeInHierarchy) return false;
			var s = this[animation];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (var o in states) if (o != s) { o.enabled = false; o.time = 0f; }
			if (!s.enabled) { s.enabled = true; s.time = 0f; s.fresh = true; }
			return true;
		}

		public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }

		internal override void Tick(float dt)
		{
			if (!enabled) return;
			foreach (var s in states.ToArray()) if (s.enabled) Advance(s, dt);
		}

		void Advance(AnimationState s, float dt)
		{
			float from = s.fresh ? -1f : s.time, len = s.length;
			s.fresh = false;
			s.time += dt * s.speed;
			var mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : s.clip.wrapMode;
			while (true)
			{
				float to = Math.Min(s.time, len);
				foreach (var e in s.clip.events)
					if (e.time > from && e.time <= to)
					{
						EngineHost.Send(go, e.functionName, e, SendMessageOptions.RequireReceiver);
						if (!s.enabled || destroyed) return;
					}
				if (s.time < len) return;
				if ((mode == WrapMode.Loop || mode == WrapMode.PingPong) && len > 0f) { s.time -= len; from = -1f; continue; }
				if (mode == WrapMode.ClampForever) { s.time = len; return; }
				s.enabled = false;
				s.time = 0f;
				return;
			}
		}

		internal override void AfterClone() => states = states.Select(s => s.Copy()).ToList();
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	// Evaluate is linear between keys and clamped at the ends.
	public class AnimationCurve
	{
		List<Keyframe> k = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get => k.ToArray();
			set => k = value.OrderBy(x => x.time).ToList();
		}
		public int length => k.Count;
		public Keyframe this[int index] => k[index];

		public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
		public int AddKey(Keyframe key)
		{
			int i = k.FindIndex(x => x.time > key.time);
			if (i < 0) i = k.Count;
			k.Insert(i, key);
			return i;
		}

		public float Evaluate(float time)
		{
			if (k.Count == 0) return 0f;
			if (time <= k[0].time) return k[0].value;
			for (int i = 1; i < k.Count; i++)
				if (time <= k[i].time)
				{
					Keyframe a = k[i - 1], b = k[i];
					return b.time == a.time ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			return k[k.Count - 1].value;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
			new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
	}
}
