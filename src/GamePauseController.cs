/*
 * Pause-screen controller that delegates showing and hiding to GamePauseViewController and signals
 * gameplay to resume when closed.
 */
using UnityEngine;

public class GamePauseController : BaseController {
	GamePauseViewController gamePauseViewController;

	int coins;
	int candies;

	public GamePauseController () {
		gamePauseViewController = new GamePauseViewController ();
	}

	/// <summary>
	/// The view model argument is accepted but not forwarded.
	/// </summary>
	public void Open(GameObject obj, object viewModel = null){
		gamePauseViewController.Open (obj);
	}
	public void Close(){
		// The resume event fires before the slide-out animation starts.
		EventManager.DoFireResumeGameEvent ();
		gamePauseViewController.Close ();
	}
}
