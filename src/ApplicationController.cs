using UnityEngine;

/// <summary>
/// The scene's entry point: starts loading, and once the game is loaded passes the application's
/// pause and resume on to GameController.
/// </summary>
public class ApplicationController : Singleton<ApplicationController> {

	public bool IsGameLoaded;

	#region _UNITY_METHODS_...
	void Start () {
		new LoadingController();
	}

	/// <summary>
	/// Before loading completes the controllers are not ready, so pauses are ignored until then.
	/// </summary>
	void OnApplicationPause (bool pause) {
		if (!IsGameLoaded)
			return;
		if (pause) {
			Singleton<GameController>.Instance.ApplicationPause();
			Singleton<GameController>.Instance.SaveGameState();
			Singleton<GameController>.Instance.ScheduleNotifications();
		}
		else {
			Singleton<GameController>.Instance.CancelNotifications();
			Singleton<GameController>.Instance.ApplicationResume();
		}
	}
	#endregion
}
