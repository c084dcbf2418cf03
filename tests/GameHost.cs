using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example host does: the example's scene, ApplicationController, frames of
/// 1/30 s, a fixed seed, and its own data folder, which it deletes at the end.
/// </summary>
public sealed class GameHost : IDisposable
{
	public const float Frame = 1f / 30f;
	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	public GameHost(int scene = 0, int seed = 1, bool start = true)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
		ResetWorld();
		UnityEngine.Random.InitState(seed);
		Application.productName = GameConstants.ProductName;
		EngineHost.SceneBuilder = SceneBuilder.Build;
		if (start)
			EngineHost.LoadScene(scene);
	}

	/// <summary>
	/// As the program does when it quits and starts again: pause, quit, then a new process's state.
	/// </summary>
	public void Restart()
	{
		EngineHost.SendApplicationPause(true);
		EngineHost.SendApplicationQuit();
		ResetWorld();
		EngineHost.LoadScene(0);
	}

	static void ResetWorld()
	{
		EngineHost.Reset();
		EventManager.UnAssignAllEvents();
		ThirdPartyEventManager.UnAssignAllEvents();
		Facebook.Unity.FB.Calls.Clear();
		Vibration.Count = 0;
		LocalNotifications.NotificationCenter.Scheduled.Clear();
		UnityEngine.Purchasing.Store.ApproveForTests = false;
	}

	public void Wait(float seconds)
	{
		for (float passed = 0f; passed < seconds - 0.0001f; passed += Frame)
			EngineHost.RunFrame(Frame);
	}

	/// <summary>Runs frames until the condition holds, failing after the given game time.</summary>
	public void WaitUntil(Func<bool> condition, float seconds = 60f)
	{
		for (float passed = 0f; !condition(); passed += Frame)
		{
			Assert.True(passed < seconds, "timed out");
			EngineHost.RunFrame(Frame);
		}
	}

	public void Tap()
	{
		EngineHost.PressMouseButton(0);
		EngineHost.RunFrame(Frame);
	}

	/// <summary>A button press: the handler's method, then one frame.</summary>
	public void Press<T>(Action<T> press) where T : Component
	{
		press(Find<T>());
		EngineHost.RunFrame(Frame);
	}

	public static T Find<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().First(c => c.gameObject.activeInHierarchy);
	}

	/// <summary>Loading done and the main menu open.</summary>
	public GameHost ToMenu()
	{
		WaitUntil(() => Menu.gameObject.activeInHierarchy && Singleton<ApplicationController>.Instance.IsGameLoaded);
		Wait(0.5f);
		return this;
	}

	public static GameRefs Refs => Singleton<GameRefs>.Instance;
	public static GamePlayRefs Play => Refs.gamePlayRefs;
	public static MainMenuRefs Menu => Refs.viewRefs.mainMenu.GetComponent<MainMenuRefs>();
	public static RewardRefs Reward => Refs.viewRefs.reward.GetComponent<RewardRefs>();
	public static GamePlayController GamePlay => Singleton<GamePlayController>.Instance;

	/// <summary>The texts a player sees: every non-empty Text on an active object.</summary>
	public static List<string> Texts()
	{
		return UnityEngine.Object.FindObjectsOfType<Text>()
			.Where(t => t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text))
			.Select(t => t.text).ToList();
	}

	public static bool Shows(string text) => Texts().Contains(text);

	/// <summary>
	/// Plays a round from the Play button: taps each fall when the buddy is in the tap window,
	/// up to the given number of taps, then lets him fall to game over and the main menu.
	/// </summary>
	public void PlayRound(int taps)
	{
		Press<MainMenuEventHandler>(h => h.Play());
		for (int i = 0; i < taps; i++)
		{
			WaitUntil(() => GamePlay.IsAllowToTap);
			Tap();
			WaitUntil(() => GamePlay.direction == Direction.Up);
		}
		WaitUntil(() => Menu.gameObject.activeInHierarchy && !Singleton<GameController>.Instance.IsGameStarted, 120f);
		Wait(0.5f);
	}

	public void Dispose()
	{
		ResetWorld();
		if (Directory.Exists(DataPath))
			Directory.Delete(DataPath, true);
	}
}
