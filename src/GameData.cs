/*
 * Each setting and progress flag lives in a static field tied to one DatabaseManager key, so reads
 * never touch storage. Until LoadState runs, the fields hold their initializers: character and
 * goal 1, vibration and quality on, the other flags false, counts zero, and start time the clock
 * reading when the type is initialized. LoadState passes 1, 1, true, true and DateTime.Now as its
 * defaults for those same keys. The no-ads and rate-us flags have no setter, and NoAdsPurchased
 * and RatUsClicked can only turn them on.
 */
using System;

/// <summary>
/// The player's game settings and progress flags. LoadState reads them all once; each setter
/// writes through DatabaseManager, and the values reach disk with the next save (PlayerData's
/// SaveState, or the engine's on pause and quit).
/// </summary>
public static class GameData {
	#region COMMON...
	/// <summary>
	/// These defaults match the ones LoadState passes for these keys, so reads before and after
	/// loading agree on them.
	/// </summary>
	private static int currentCharacter = 1;
	private static int currentGoal = 1;
	private static bool isCharacterUnlocked;
	private static bool newCharacterUnlocked;
	private static bool isTutorialWatched;
	private static bool isUpgradeTutorialCompleted;
	/// <summary>
	/// Both start on, as do the true defaults LoadState gives their keys.
	/// </summary>
	private static bool isVibrationOn = true;
	private static bool isQualityOn = true;
	/// <summary>
	/// Only NoAdsPurchased and RatUsClicked change these two in memory, apart from LoadState.
	/// </summary>
	private static bool isNoAdsPurchased;
	private static bool isRateUsClicked;
	private static int sessions;
	private static int rateUsSession;
	/// <summary>
	/// Taken from the clock at type initialization; LoadState replaces it.
	/// </summary>
	private static DateTime startTime = DateTime.Now;
	#endregion

	#region GETTERS AND SETTERS...
	public static int CurrentCharacter {
		get { return currentCharacter; }
		// The field is assigned before the store call, so the getter returns the new value at
		// once.
		set {
			currentCharacter = value;
			DatabaseManager.SetInt(GameConstants.CurrentCharacter, value);
		}
	}

	public static int CurrentGoal {
		get { return currentGoal; }
		set {
			currentGoal = value;
			DatabaseManager.SetInt(GameConstants.CurrentGoal, value);
		}
	}

	public static bool IsCharacterUnlocked {
		get { return isCharacterUnlocked; }
		set {
			isCharacterUnlocked = value;
			DatabaseManager.SetBool(GameConstants.IsCharacterUnlocked, value);
		}
	}

	public static bool NewCharacterUnlocked {
		get { return newCharacterUnlocked; }
		set {
			newCharacterUnlocked = value;
			DatabaseManager.SetBool(GameConstants.NewCharacterUnlocked, value);
		}
	}

	public static bool IsTutorialWatched {
		get { return isTutorialWatched; }
		set {
			isTutorialWatched = value;
			DatabaseManager.SetBool(GameConstants.isTutorialWatched, value);
		}
	}

	public static bool IsUpgradeTutorialCompleted {
		get { return isUpgradeTutorialCompleted; }
		set {
			isUpgradeTutorialCompleted = value;
			DatabaseManager.SetBool(GameConstants.IsUpgradeTutorialCompleted, value);
		}
	}

	public static bool IsVibrationOn {
		get { return isVibrationOn; }
		set {
			isVibrationOn = value;
			DatabaseManager.SetBool(GameConstants.isVibrationOn, value);
		}
	}

	public static bool IsQualityOn {
		get { return isQualityOn; }
		set {
			isQualityOn = value;
			DatabaseManager.SetBool(GameConstants.isQualityOn, value);
		}
	}

	public static bool IsNoAdsPurchased {
		get { return isNoAdsPurchased; }
	}

	public static bool IsRateUsClicked {
		get { return isRateUsClicked; }
	}

	public static int Sessions {
		get { return sessions; }
		set {
			sessions = value;
			DatabaseManager.SetInt(GameConstants.Sessions, value);
		}
	}

	/// <summary>
	/// The session in which the rate-us view last opened.
	/// </summary>
	public static int RateUsSession {
		get { return rateUsSession; }
		set {
			rateUsSession = value;
			DatabaseManager.SetInt(GameConstants.RateUsSession, value);
		}
	}

	/// <summary>
	/// When the wait for the locked character began.
	/// </summary>
	public static DateTime StartTime {
		get { return startTime; }
		set {
			startTime = value;
			DatabaseManager.SetTime(GameConstants.CharacterStartTime, value);
		}
	}
	#endregion

	#region CORE_METHODS...
	/// <summary>
	/// Turns the flag on in memory and in storage; calling it again only writes true again.
	/// </summary>
	public static void NoAdsPurchased() {
		isNoAdsPurchased = true;
		DatabaseManager.SetBool(GameConstants.noAdsPurchased, true);
	}

	public static void RatUsClicked() {
		isRateUsClicked = true;
		DatabaseManager.SetBool(GameConstants.IsRateUsClicked, true);
	}

	/// <summary>
	/// Assigns the fields directly and not through the setters, so loading writes nothing back to
	/// DatabaseManager.
	/// </summary>
	public static void LoadState() {
		currentCharacter = DatabaseManager.GetInt(GameConstants.CurrentCharacter, 1);
		currentGoal = DatabaseManager.GetInt(GameConstants.CurrentGoal, 1);
		isCharacterUnlocked = DatabaseManager.GetBool(GameConstants.IsCharacterUnlocked);
		newCharacterUnlocked = DatabaseManager.GetBool(GameConstants.NewCharacterUnlocked);
		isTutorialWatched = DatabaseManager.GetBool(GameConstants.isTutorialWatched);
		isUpgradeTutorialCompleted = DatabaseManager.GetBool(GameConstants.IsUpgradeTutorialCompleted);
		isVibrationOn = DatabaseManager.GetBool(GameConstants.isVibrationOn, true);
		isQualityOn = DatabaseManager.GetBool(GameConstants.isQualityOn, true);
		isNoAdsPurchased = DatabaseManager.GetBool(GameConstants.noAdsPurchased);
		isRateUsClicked = DatabaseManager.GetBool(GameConstants.IsRateUsClicked);
		sessions = DatabaseManager.GetInt(GameConstants.Sessions);
		rateUsSession = DatabaseManager.GetInt(GameConstants.RateUsSession);
		// DateTime.Now is the fallback here, so the character wait is then measured from this
		// load.
		startTime = DatabaseManager.GetTime(GameConstants.CharacterStartTime, DateTime.Now);
	}
	#endregion
}
