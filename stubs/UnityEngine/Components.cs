// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement so the game's scripts run here.
// This file: Camera, SpriteRenderer, Sprite, ParticleSystem, AudioClip, AudioSource, Rigidbody. Nothing is drawn
// or heard; each keeps the state the scripts set and read.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
		public bool orthographic;
		public float orthographicSize = 5f;

		/// <summary>The first enabled camera on an active object.</summary>
		public static Camera main => EngineHost.Find(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled);

		// Plain mapping: the camera looks along +z without rotation; (0.5, 0.5) is the view's centre.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var d = position - transform.position;
			float half = orthographic ? orthographicSize : Math.Max(d.z, 1e-3f) * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3(0.5f + d.x / (2f * half * aspect), 0.5f + d.y / (2f * half), d.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	/// <summary>A blank sprite; `new Sprite { name = "coin" }` is the stand-in's way to make one.</summary>
	public class Sprite : Object { }

	public class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying => playing;
		/// <summary>Particles emitted since the last Clear (they do not expire here).</summary>
		public int particleCount { get; private set; }

		public void Play(bool withChildren = true)
		{
			foreach (var p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) p.playing = true;
		}
		public void Stop(bool withChildren = true)
		{
			foreach (var p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) p.playing = false;
		}
		public void Clear() => particleCount = 0;
		public void Emit(int count) => particleCount += count;
	}

	public class AudioClip : Object
	{
		/// <summary>Seconds; the setter is stand-in only.</summary>
		public float length { get; set; }
	}

	// Plays nothing; records what would be heard. isPlaying lasts the clip's length unless looping.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time;
		public bool loop, mute, playOnAwake = true;
		bool playing, paused;

		/// <summary>Stand-in only: the clip last started by Play or PlayOneShot, for tests.</summary>
		public AudioClip LastPlayedClip;
		/// <summary>Stand-in only: how many times Play or PlayOneShot started a sound.</summary>
		public int PlayCount;

		public bool isPlaying => playing && !paused;

		public void Play()
		{
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			playing = true; paused = false; time = 0f;
			LastPlayedClip = clip;
			PlayCount++;
		}
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			LastPlayedClip = clip;
			PlayCount++;
		}
		public void Pause() => paused = true;
		public void UnPause() => paused = false;
		public void Stop() { playing = paused = false; time = 0f; }

		internal override void Tick(float dt)
		{
			if (!enabled || !isPlaying || clip == null) return;
			time += dt * Math.Abs(pitch);
			if (time >= clip.length && !loop) Stop();
			else if (clip.length > 0f) time %= clip.length;
		}
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	// A plain body: velocity changed by forces, gravity and velocity applied each frame unless kinematic.
	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public float mass = 1f;
		public Vector3 velocity;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			velocity += mode == ForceMode.VelocityChange ? force
				: mode == ForceMode.Impulse ? force / mass
				: mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime
				: force / mass * Time.fixedDeltaTime;
		}

		internal override void Tick(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += new Vector3(0f, -9.81f, 0f) * dt;
			transform.position += velocity * dt;
		}
	}
}
