// Stand-in for the Facebook SDK for Unity (Facebook.Unity): not the SDK, a plain replacement that
// records and prints each call instead of sending it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		/// <summary>
		/// Every call in order: "Init", "ActivateApp", or "LogAppEvent name key=value, ...".
		/// </summary>
		public static readonly List<string> Calls = new List<string>();

		public static bool IsInitialized { get; private set; }

		public static void Init(Action onInit = null)
		{
			IsInitialized = true;
			Record("Init");
			if (onInit != null)
				onInit();
		}

		public static void ActivateApp()
		{
			Record("ActivateApp");
		}

		public static void LogAppEvent(string name, float? value = null, Dictionary<string, object> parameters = null)
		{
			string call = "LogAppEvent " + name;
			if (value != null)
				call += " " + value;
			if (parameters != null)
				foreach (KeyValuePair<string, object> pair in parameters)
					call += " " + pair.Key + "=" + pair.Value;
			Record(call);
		}

		static void Record(string call)
		{
			Calls.Add(call);
			Debug.Log("FB: " + call);
		}
	}
}
