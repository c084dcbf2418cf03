using UnityEngine;

/// <summary>
/// A view's controller: opened on its GameObject with an optional model, and closed.
/// </summary>
public interface BaseController {
	void Open(GameObject obj, object viewModel = null);
	void Close();
}

/// <summary>
/// A gameplay part that follows the round's state.
/// </summary>
public interface GamePlayStateBaseController {
	void StartGame();
	void PauseGame();
	void ResumeGame();
	void GameOver();
}
