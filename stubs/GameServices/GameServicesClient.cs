// Stand-in for a games-services SDK (player sign-in and cloud save): not the service, a plain
// replacement. Sign-in always succeeds for the local player; the "cloud" is one text file per key in
// persistentDataPath/cloud/<key>.txt. As from a networked service, answers come on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GameServices
{
	public static class GameServicesClient
	{
		public const string LocalPlayer = "local";

		public static void SignIn(Action<bool, string> onDone)
		{
			Debug.Log("GameServices: signing in");
			GameServicesDriver.Later(() => onDone(true, LocalPlayer));
		}

		/// <summary>
		/// Written at once, so a save made just before the app quits is kept.
		/// </summary>
		public static void Save(string key, string text)
		{
			string path = PathFor(key);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
			Debug.Log("GameServices: saved " + key);
		}

		/// <summary>
		/// A key never saved reads as the empty string.
		/// </summary>
		public static void Load(string key, Action<string> onLoaded)
		{
			string path = PathFor(key);
			string text = File.Exists(path) ? File.ReadAllText(path) : string.Empty;
			GameServicesDriver.Later(() => onLoaded(text));
		}

		static string PathFor(string key)
		{
			return Path.Combine(Application.persistentDataPath, "cloud", key + ".txt");
		}
	}

	/// <summary>
	/// Hidden behaviour that delivers answers: one queued in a frame runs in a later frame's Update.
	/// Answers still pending die with it when the scene's objects are destroyed.
	/// </summary>
	internal class GameServicesDriver : MonoBehaviour
	{
		static GameServicesDriver driver;

		List<Action> queued = new List<Action>();
		List<Action> due = new List<Action>();

		internal static void Later(Action answer)
		{
			if (driver == null)
			{
				GameObject obj = new GameObject("(GameServices)");
				obj.hideFlags = HideFlags.HideInHierarchy;
				driver = obj.AddComponent<GameServicesDriver>();
			}
			driver.queued.Add(answer);
		}

		void Update()
		{
			List<Action> now = due;
			due = queued;
			queued = new List<Action>();
			foreach (Action answer in now)
				answer();
		}
	}
}
