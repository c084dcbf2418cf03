/// <summary>
/// The game's enums. Upgrade types, planets and characters are cast from ints elsewhere, so their
/// order and first values matter.
/// </summary>

public enum Views {
	MainMenu,
	Settings,
	Pause,
	Reward,
	RateUs,
	ConfirmationDialog
}

/// <summary>
/// Buttons pass 0..2 in this order.
/// </summary>
public enum UpgradeType {
	Strength,
	FirstThrow,
	OfflineEarning
}

public enum RewardType {
	OfflineEarnings,
	InGameReward
}

public enum CurrencyType {
	Coin
}

public enum Sfx {
	ButtonClick,
	NegativeClick,
	MenuOpen,
	MenuClose,
	Upgrade,
	GoalComplete,
	HookDrop,
	GemPickup,
	Coin,
	HurdleHit,
	RewardCollection,
	Trampoline,
	Badge,
	death,
	GirlDeath,
	PerfectHit,
	Awesome,
	Applause_Low,
	Applause_Med,
	Applause_High,
	Scream_Low,
	Scream_Med,
	Scream_High,
	Girl_Scream_Low,
	Girl_Scream_Med,
	Girl_Scream_High,
	RocketLaunch,
	SatelliteLaunch,
	PlaneLaunch,
	Confetti
}

public enum Music {
	Up,
	Down
}

public enum Fade {
	In,
	Out
}

public enum WarningType {
	NoVideoAvailable,
	InAppPurchaseFailed,
	NotEnoughCash
}

/// <summary>
/// One value per planet row of the meta data, from 1; PlanetsRefs.planets[i] is planet i + 1.
/// </summary>
public enum Planets {
	Mercury = 1,
	Venus,
	Mars,
	Jupiter,
	Saturn
}

public enum Direction {
	Up,
	Down
}

/// <summary>
/// None is the default, so a new controller is not in Start.
/// </summary>
public enum GameState {
	None,
	Start,
	End
}

public enum HitType {
	Early,
	Good,
	Perfect
}

/// <summary>
/// Cast from the 1-based character selection index.
/// </summary>
public enum Character {
	Boy = 1,
	Girl,
	Kid
}

/// <summary>
/// Available is the same value as unlocked.
/// </summary>
public enum CharacterSelectionState {
	unlocked,
	locked,
	ComingSoon,
	Available = unlocked
}

public enum CharacterAnimations {
	Idle,
	StartJump,
	FlyingUp,
	Fall,
	Tap,
	FallingOnFloor
}
