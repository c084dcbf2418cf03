/*
 * UI button handlers for the pause screen: resume closes the current view, home returns to the
 * main menu.
 */
using UnityEngine;

public class GamePauseEventHandler : MonoBehaviour {
	public void ResumeGame () {
		EventManager.DoFireCloseViewEvent ();
	}

	public void BackToHome () {
		GameController.Instance.ShowMainMenu ();
	}
}
