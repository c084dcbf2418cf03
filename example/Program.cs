using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the game's scripts: builds the scene, runs frames and passes on what
/// a player does, read as commands from standard input. No game logic lives here.
/// </summary>
public static class Program
{
	const float FrameTime = 1f / 30f;
	const string Usage = "commands: tap, key space, wait SECONDS, call Handler.Method [int], type Refs.field [TEXT], pause, resume, screen, quit";

	public static int Main(string[] args)
	{
		int scene = 0;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--seed" && i + 1 < args.Length)
				UnityEngine.Random.InitState(int.Parse(args[++i], CultureInfo.InvariantCulture));
			else if (args[i] == "tosser")
				scene = 1;
			else
			{
				Console.Error.WriteLine("usage: Example [--seed N] [tosser]");
				return 2;
			}
		}
		Application.productName = GameConstants.ProductName;
		EngineHost.SceneBuilder = SceneBuilder.Build;
		EngineHost.LoadScene(scene);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			if (line == "quit")
				break;
			try
			{
				Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			}
			catch (FormatException)
			{
				Console.WriteLine(Usage);
			}
		}
		// As a phone does when the player leaves: the app is paused, then quit.
		EngineHost.SendApplicationPause(true);
		EngineHost.SendApplicationQuit();
		return 0;
	}

	static void Run(string[] cmd)
	{
		switch (cmd[0])
		{
			case "tap":
				EngineHost.PressMouseButton(0);
				EngineHost.RunFrame(FrameTime);
				break;
			case "key" when cmd.Length == 2 && cmd[1] == "space":
				EngineHost.PressKey(KeyCode.Space);
				EngineHost.RunFrame(FrameTime);
				break;
			case "wait" when cmd.Length == 2:
				Wait(float.Parse(cmd[1], CultureInfo.InvariantCulture));
				break;
			case "call" when cmd.Length == 2 || cmd.Length == 3:
				Call(cmd[1], cmd.Length == 3 ? int.Parse(cmd[2], CultureInfo.InvariantCulture) : (int?)null);
				EngineHost.RunFrame(FrameTime);
				break;
			case "type" when cmd.Length >= 2:
				TypeInto(cmd[1], string.Join(" ", cmd.Skip(2)));
				EngineHost.RunFrame(FrameTime);
				break;
			case "pause":
				EngineHost.SendApplicationPause(true);
				break;
			case "resume":
				EngineHost.SendApplicationPause(false);
				break;
			case "screen":
				PrintScreen();
				break;
			default:
				Console.WriteLine(Usage);
				break;
		}
	}

	/// <summary>
	/// Frames of 1/30 s until that much game time has passed.
	/// </summary>
	static void Wait(float seconds)
	{
		for (float passed = 0f; passed < seconds - 0.0001f; passed += FrameTime)
			EngineHost.RunFrame(FrameTime);
	}

	/// <summary>
	/// The scene's active component of the type that a "Type.member" target names, or null.
	/// </summary>
	static Component ActiveComponent(string target)
	{
		int dot = target.IndexOf('.');
		Type type = dot > 0 ? typeof(GameRefs).Assembly.GetType(target.Substring(0, dot)) : null;
		return type == null ? null : UnityEngine.Object.FindObjectsOfType(type).OfType<Component>()
			.FirstOrDefault(c => c.gameObject.activeInHierarchy);
	}

	/// <summary>
	/// A button press: the public method of the scene's active component of that type.
	/// </summary>
	static void Call(string target, int? argument)
	{
		Component component = ActiveComponent(target);
		MethodInfo method = component == null ? null : component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault(m => m.Name == target.Substring(target.IndexOf('.') + 1) && m.GetParameters().Length == (argument.HasValue ? 1 : 0));
		if (method == null)
		{
			Console.WriteLine("no active " + target);
			return;
		}
		try
		{
			method.Invoke(component, argument.HasValue ? new object[] { argument.Value } : null);
		}
		catch (TargetInvocationException e)
		{
			// As the engine does with an exception thrown by a button's handler: printed, play goes on.
			Console.WriteLine(e.InnerException);
		}
	}

	/// <summary>
	/// A player typing into a field: sets the text of that InputField on the scene's active component
	/// of that type.
	/// </summary>
	static void TypeInto(string target, string text)
	{
		Component component = ActiveComponent(target);
		FieldInfo field = component == null ? null : component.GetType().GetField(target.Substring(target.IndexOf('.') + 1), BindingFlags.Public | BindingFlags.Instance);
		InputField input = field == null ? null : field.GetValue(component) as InputField;
		if (input == null)
		{
			Console.WriteLine("no active input field " + target);
			return;
		}
		input.text = text;
	}

	/// <summary>
	/// The text shown: every Text on an active object that holds any, with its object's name.
	/// </summary>
	static void PrintScreen()
	{
		foreach (Text text in UnityEngine.Object.FindObjectsOfType(typeof(Text)).OfType<Text>())
		{
			if (text.gameObject.activeInHierarchy && !string.IsNullOrEmpty(text.text))
				Console.WriteLine(text.gameObject.name + ": " + text.text);
		}
		foreach (InputField input in UnityEngine.Object.FindObjectsOfType(typeof(InputField)).OfType<InputField>())
		{
			if (input.gameObject.activeInHierarchy && !string.IsNullOrEmpty(input.text))
				Console.WriteLine(input.gameObject.name + ": " + input.text);
		}
	}
}
