using System.Collections.Generic;

/// <summary>
/// The player's cash, scores and upgrade values. LoadState reads them once, after the upgrade
/// controllers have loaded (an upgrade value never saved defaults to the current tier's); each
/// setter writes through DatabaseManager, and SaveState writes them all and saves to disk.
/// </summary>
public static class PlayerData {
	#region COMMON...
	private static double cash = GameConstants.initialPlayerCash;
	private static double highScore;
	private static float strength;
	private static float firstThrow;
	/// <summary>
	/// Cash earned per minute away.
	/// </summary>
	private static int offlineEarning;
	#endregion

	#region GETTERS AND SETTERS...
	public static double Cash {
		get { return cash; }
		set {
			cash = value;
			DatabaseManager.SetDouble(GameConstants.playerCash, value);
		}
	}

	/// <summary>
	/// The apex of the current round; not stored.
	/// </summary>
	public static double CurrentScore { get; set; }

	public static double HighScore {
		get { return highScore; }
		set {
			highScore = value;
			DatabaseManager.SetDouble(GameConstants.HighScore, value);
		}
	}

	public static float Strength {
		get { return strength; }
	}

	public static float FirstThrow {
		get { return firstThrow; }
	}
	#endregion

	#region CORE_METHODS...
	public static void AddCash(double amount) {
		Cash = cash + amount;
	}

	public static void DeductCash(double amount) {
		Cash = cash - amount;
	}

	/// <summary>
	/// A current score above the high score becomes the high score.
	/// </summary>
	public static void ManageHighScore() {
		if (CurrentScore > highScore) {
			HighScore = CurrentScore;
		}
	}

	public static void UpdateStrength(float value) {
		strength = value;
		DatabaseManager.SetFloat(GameConstants.playerStrength, value);
	}

	public static void UpdateFirstThrow(float value) {
		firstThrow = value;
		DatabaseManager.SetFloat(GameConstants.playerDistance, value);
	}

	public static void UpdateOfflineEarning(int value) {
		offlineEarning = value;
		DatabaseManager.SetInt(GameConstants.playerOfflineEarning, value);
	}

	/// <summary>
	/// The values kept in the cloud copy, as text.
	/// </summary>
	public static Dictionary<string, string> GetCloudState() {
		Dictionary<string, string> state = new Dictionary<string, string>();
		state.Add(GameConstants.HighScore, highScore.ToString());
		return state;
	}

	public static void LoadState() {
		GameController gameController = Singleton<GameController>.Instance;
		cash = DatabaseManager.GetDouble(GameConstants.playerCash, GameConstants.initialPlayerCash);
		highScore = DatabaseManager.GetDouble(GameConstants.HighScore, 0);
		strength = DatabaseManager.GetFloat(GameConstants.playerStrength, gameController.GetCurrentStrengthModel().strength);
		firstThrow = DatabaseManager.GetFloat(GameConstants.playerDistance, gameController.GetCurrentFirstThrowModel().distance);
		offlineEarning = DatabaseManager.GetInt(GameConstants.playerOfflineEarning, gameController.GetCurrentOfflineEarningModel().offlineEarning);
	}

	public static void SaveState() {
		Cash = cash;
		HighScore = highScore;
		UpdateStrength(strength);
		UpdateFirstThrow(firstThrow);
		UpdateOfflineEarning(offlineEarning);
		DatabaseManager.Save();
	}
	#endregion
}
