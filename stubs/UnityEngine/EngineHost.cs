// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement so the game's scripts run here.
// This file: the frame loop the console host drives (EngineHost), messages found by name, coroutines, Time, Input,
// Screen and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Stand-in only: the engine's part, driven by the host (the example program or a test).</summary>
	public static class EngineHost
	{
		/// <summary>Builds scene n; Application.LoadLevel(n) and LoadScene(n) call it after destroying the scene.</summary>
		public static Action<int> SceneBuilder;
		/// <summary>Every error printed (Debug.LogError, exceptions from messages and coroutines) since the last Reset.</summary>
		public static readonly List<string> Errors = new List<string>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int pendingLevel = -1;
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Destroys every object now, then builds scene index.</summary>
		public static void LoadScene(int index)
		{
			pendingLevel = -1;
			DestroyAll(true);
			SceneBuilder?.Invoke(index);
		}

		/// <summary>One frame: Start (first time), FixedUpdate, Update, coroutines, animations/sound/bodies, LateUpdate.</summary>
		public static void RunFrame(float deltaTime)
		{
			Time.Advance(deltaTime);
			Input.BeginFrame();
			var list = new List<MonoBehaviour>();
			foreach (var g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (var c in g.comps)
						if (c is MonoBehaviour b && b.enabled) list.Add(b);
			foreach (var b in list) Call(b, null);
			foreach (var b in list) Call(b, "FixedUpdate");
			foreach (var b in list) Call(b, "Update");
			foreach (var c in routines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				if (c.frame >= Time.frameCount || (c.waitFor != null && !c.waitFor.done) || Time.timeAsDouble + 1e-6 < c.until) continue;
				Step(c);
			}
			routines.RemoveAll(c => c.done);
			foreach (var g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (var c in g.comps.ToArray())
						if (!c.destroyed)
							try { c.Tick(Time.deltaTime); } catch (Exception e) { Debug.LogException(e); }
			foreach (var b in list) Call(b, "LateUpdate");
			Input.EndFrame();
			if (pendingLevel >= 0) LoadScene(pendingLevel);
		}

		/// <summary>OnApplicationPause(paused) to every behaviour on an active object; PlayerPrefs saved on pause.</summary>
		public static void SendApplicationPause(bool paused)
		{
			Broadcast("OnApplicationPause", paused);
			if (paused) PlayerPrefs.Save();
		}

		/// <summary>OnApplicationQuit to every behaviour on an active object; PlayerPrefs saved.</summary>
		public static void SendApplicationQuit()
		{
			Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		/// <summary>Input.GetMouseButtonDown(button) (and GetKeyDown(Mouse0 + button)) is true during the next frame only.</summary>
		public static void PressMouseButton(int button)
		{
			Input.pendingMouse.Add(button);
			Input.pendingKeys.Add(KeyCode.Mouse0 + button);
		}

		/// <summary>Input.GetKeyDown(key) is true during the next frame only.</summary>
		public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);

		/// <summary>For tests: destroys every object without messages, time to 0, input cleared, PlayerPrefs cache
		/// dropped (re-read from the file), Errors, Analytics record and Application.LastOpenedURL cleared,
		/// Screen back to 1080 x 1920.</summary>
		public static void Reset()
		{
			DestroyAll(false);
			routines.Clear();
			pendingLevel = -1;
			Time.Reset();
			Input.Clear();
			PlayerPrefs.Drop();
			Errors.Clear();
			UnityEngine.Analytics.Analytics.Recorded.Clear();
			Application.LastOpenedURL = null;
			Screen.width = 1080;
			Screen.height = 1920;
		}

		static void Broadcast(string message, object arg)
		{
			foreach (var g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (var c in g.comps.ToArray())
						if (c is MonoBehaviour b && !b.destroyed) Message(b, message, arg);
		}

		// Start before the first other message; then the named one (null: Start only).
		static void Call(MonoBehaviour b, string message)
		{
			if (b.destroyed || !b.enabled || !b.go.activeInHierarchy) return;
			if (!b.started)
			{
				b.started = true;
				if (Message(b, "Start", null) is IEnumerator e) b.StartCoroutine(e);
			}
			if (message != null) Message(b, message, null);
		}

		// The engine finds messages by name, at any access level, on the class and its bases.
		internal static MethodInfo FindMethod(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out var m)) return m;
			for (var k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
				m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(t, name)] = m;
		}

		static object Message(MonoBehaviour b, string name, object arg)
		{
			var m = FindMethod(b.GetType(), name);
			return m == null ? null : Invoke(b, m, arg);
		}

		// Exceptions are printed and the caller goes on, as in the engine.
		static object Invoke(object target, MethodInfo m, object arg)
		{
			var ps = m.GetParameters();
			if (ps.Length == 1 && arg is AnimationEvent ev && ps[0].ParameterType != typeof(AnimationEvent))
			{
				var t = ps[0].ParameterType;
				arg = t == typeof(string) ? ev.stringParameter : t == typeof(int) ? ev.intParameter : t == typeof(float) ? ev.floatParameter : (object)ev.objectReferenceParameter;
			}
			try { return m.Invoke(target, ps.Length == 0 ? null : new[] { arg }); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); return null; }
		}

		internal static void Send(GameObject g, string name, object arg, SendMessageOptions options)
		{
			bool any = false;
			if (g.activeInHierarchy)
				foreach (var c in g.comps.ToArray())
					if (c is MonoBehaviour b && !b.destroyed && FindMethod(b.GetType(), name) is MethodInfo m)
					{
						any = true;
						Invoke(b, m, arg);
					}
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// Awake, once, for each behaviour of an active object and its active children.
		internal static void Wake(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (var c in g.comps.ToArray())
				if (c is MonoBehaviour b && !b.awoken && !b.destroyed)
				{
					b.awoken = true;
					Message(b, "Awake", null);
				}
			foreach (var k in g.transform.kids.ToArray()) Wake(k.go);
		}

		internal static IEnumerable<Component> Find(Type type) =>
			objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).Where(type.IsInstanceOfType).ToList();

		internal static void Destroy(Object o, bool messages)
		{
			if (o == null) return;
			if (o is GameObject g) Kill(g, messages);
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (o is Component c)
			{
				c.go.comps.Remove(c);
				if (messages && c is MonoBehaviour b && b.awoken) Message(b, "OnDestroy", null);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		static void Kill(GameObject g, bool messages)
		{
			foreach (var k in g.transform.kids.ToArray()) Kill(k.go, messages);
			if (messages)
				foreach (var c in g.comps.ToArray())
					if (c is MonoBehaviour b && b.awoken) Message(b, "OnDestroy", null);
			g.transform.parentT?.kids.Remove(g.transform);
			g.transform.parentT = null;
			g.destroyed = true;
			foreach (var c in g.comps) c.destroyed = true;
			objects.Remove(g);
		}

		static void DestroyAll(bool messages)
		{
			foreach (var g in objects.ToArray())
				if (!g.destroyed && g.transform.parentT == null) Kill(g, messages);
			foreach (var c in routines) if (c.owner.destroyed) c.done = true;
			routines.RemoveAll(c => c.done);
		}

		// Runs the coroutine at once up to its first yield, as the engine does.
		internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator routine)
		{
			if (!b.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = b, root = routine, frame = Time.frameCount };
			c.stack.Push(routine);
			routines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopRoutines(MonoBehaviour b, IEnumerator routine)
		{
			foreach (var c in routines)
				if (c.owner == b && (routine == null || c.root == routine)) c.done = true;
		}

		// yield null: next frame; WaitForSeconds: game time; IEnumerator: run it nested; Coroutine: wait for it.
		static void Step(Coroutine c)
		{
			c.waitFor = null;
			c.until = 0;
			c.frame = Time.frameCount;
			while (!c.done)
			{
				var top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; return; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count > 0) continue;
					c.done = true;
					// A coroutine waiting for this one resumes in the same frame.
					foreach (var w in routines.ToArray())
						if (w.waitFor == c && !w.done && !w.owner.destroyed && w.owner.go.activeInHierarchy) Step(w);
					return;
				}
				switch (top.Current)
				{
					case IEnumerator nested: c.stack.Push(nested); continue;
					case Coroutine other: c.waitFor = other; return;
					case WaitForSeconds w: c.until = Time.timeAsDouble + w.seconds; return;
					default: return;
				}
			}
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal int frame;
		internal double until;
		internal Coroutine waitFor;
		internal bool done;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		static double now, unscaledNow;
		public static float time => (float)now;
		internal static double timeAsDouble => now;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledNow += dt;
			deltaTime = dt * timeScale;
			now += deltaTime;
		}

		internal static void Reset()
		{
			now = unscaledNow = 0;
			deltaTime = unscaledDeltaTime = 0;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Mouse0 = 323, Mouse1, Mouse2
	}

	// Presses come from the host (EngineHost.PressMouseButton / PressKey) and last one frame.
	public static class Input
	{
		internal static readonly HashSet<int> pendingMouse = new HashSet<int>(), mouse = new HashSet<int>();
		internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();

		public static bool GetMouseButtonDown(int button) => mouse.Contains(button);
		public static bool GetMouseButton(int button) => mouse.Contains(button);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetKey(KeyCode key) => keys.Contains(key);

		internal static void BeginFrame()
		{
			mouse.UnionWith(pendingMouse);
			keys.UnionWith(pendingKeys);
			pendingMouse.Clear();
			pendingKeys.Clear();
		}

		internal static void EndFrame()
		{
			mouse.Clear();
			keys.Clear();
		}

		internal static void Clear()
		{
			EndFrame();
			pendingMouse.Clear();
			pendingKeys.Clear();
		}
	}

	/// <summary>Portrait phone by default; the setters are stand-in only, for the host and tests.</summary>
	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message)
		{
			EngineHost.Errors.Add(message + "");
			Console.Error.WriteLine("Error: " + message);
		}
		public static void LogException(Exception exception)
		{
			EngineHost.Errors.Add(exception.GetType().Name + ": " + exception.Message);
			Console.Error.WriteLine(exception);
		}
	}
}
