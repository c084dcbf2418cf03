/*
 * Static Action fields form a program-wide event bus: code subscribes with += and raises an event
 * through the matching DoFire method, which calls each listener synchronously before returning to
 * the caller. The fields are grouped by area (views, animations, gameplay, cash and rewards,
 * upgrades, purchases, character selection, settings), and each fire method passes its arguments
 * straight through. These fields are the only state here; because they are static, they outlive
 * any scene object that subscribed, which is why UnAssignAllEvents clears them.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's events as static delegate fields. Each DoFire... method invokes its delegate only
/// when something is listening. UnAssignAllEvents drops every listener before a scene reload.
/// </summary>
public static class EventManager {
	#region VIEWS
	/// <summary>
	/// The object is handed on untouched and may be null. Nothing here checks that it suits the
	/// chosen view, so each listener has to cast it itself.
	/// </summary>
	public static Action<Views, object> OnOpenView;
	public static Action OnCloseView;

	/// <summary>
	/// A multicast delegate calls its listeners in the order they subscribed. If one throws, the
	/// rest are skipped and the exception reaches the code that fired the event; every fire method
	/// below behaves the same way.
	/// </summary>
	public static void DoFireOpenViewEvent(Views view, object viewModel) {
		if (OnOpenView != null)
			OnOpenView(view, viewModel);
	}

	public static void DoFireCloseViewEvent() {
		if (OnCloseView != null)
			OnCloseView();
	}
	#endregion

	#region ANIMATIONS
	/// <summary>
	/// The Animator argument tells listeners which animator's state was entered or left, so one
	/// handler can serve several animators.
	/// </summary>
	public static Action<Animator> OnAnimationEntryEvent;
	public static Action<Animator> OnAnimationExitEvent;
	public static Action<string, float> OnChangeCharacterAnimation;
	public static Action OnFirstThrowAnimationComplete;
	public static Action OnGameOverAnimationComplete;

	public static void DoFireAnimationEntryEvent(Animator animator) {
		if (OnAnimationEntryEvent != null)
			OnAnimationEntryEvent(animator);
	}

	public static void DoFireAnimationExitEvent(Animator animator) {
		if (OnAnimationExitEvent != null)
			OnAnimationExitEvent(animator);
	}

	public static void DoFireChangeCharacterAnimationEvent(string animation, float value) {
		if (OnChangeCharacterAnimation != null)
			OnChangeCharacterAnimation(animation, value);
	}

	public static void DoFireFirstThrowAnimationCompleteEvent() {
		if (OnFirstThrowAnimationComplete != null)
			OnFirstThrowAnimationComplete();
	}

	public static void DoFireGameOverAnimationCompleteEvent() {
		if (OnGameOverAnimationComplete != null)
			OnGameOverAnimationComplete();
	}
	#endregion

	#region GAMEPLAY
	public static Action OnResumeGame;
	public static Action OnGameOver;
	public static Action OnPlayerTap;
	public static Action<bool> OnTapToJump;
	/// <summary>
	/// BadgesController.CheckBadgeArea raises this once per badge per round, in list order. It can
	/// fire several times in one call when the distance jumps past more than one badge.
	/// </summary>
	public static Action<BadgeModel> OnBadgeDistanceReached;
	public static Action<GoalsModel> OnGoalCompleted;

	public static void DoFireResumeGameEvent() {
		if (OnResumeGame != null)
			OnResumeGame();
	}

	public static void DoFirePlayerTapEvent() {
		if (OnPlayerTap != null)
			OnPlayerTap();
	}

	public static void DoFireTapToJump(bool state) {
		if (OnTapToJump != null)
			OnTapToJump(state);
	}

	public static void DoFireBadgeDistanceReachedEvent(BadgeModel badgeModel) {
		if (OnBadgeDistanceReached != null)
			OnBadgeDistanceReached(badgeModel);
	}

	public static void DoFireGoalCompletedEvent(GoalsModel goalsModel) {
		if (OnGoalCompleted != null)
			OnGoalCompleted(goalsModel);
	}
	#endregion

	#region CASH AND REWARDS
	public static Action OnUpdateCash;
	public static Action OnDoubleReward;
	/// <summary>
	/// The quantity is a double. CurrencyType declares only Coin.
	/// </summary>
	public static Action<double, CurrencyType> OnRewardAnimation;
	public static Action OnCheckTutorial;

	public static void DoFireUpdateCashEvent() {
		if (OnUpdateCash != null)
			OnUpdateCash();
	}

	public static void DoFireDoubleRewardEvent() {
		if (OnDoubleReward != null)
			OnDoubleReward();
	}

	public static void DoFireRewardAnimationEvent(double quantity, CurrencyType type) {
		if (OnRewardAnimation != null)
			OnRewardAnimation(quantity, type);
	}

	public static void DoFireCheckTutorialEvent() {
		if (OnCheckTutorial != null)
			OnCheckTutorial();
	}
	#endregion

	#region UPGRADES
	public static Action<UpgradeType> OnUpgradeSelected;
	public static Action OnUpgradeClicked;
	public static Action OnCustomVariablesSaved;

	public static void DoFireUpgradeSelectedEvent(UpgradeType type) {
		if (OnUpgradeSelected != null)
			OnUpgradeSelected(type);
	}

	public static void DoFireUpgradeClickedEvent() {
		if (OnUpgradeClicked != null)
			OnUpgradeClicked();
	}

	public static void DoFireCustimVariablesSaved() {
		if (OnCustomVariablesSaved != null)
			OnCustomVariablesSaved();
	}
	#endregion

	#region PURCHASES
	public static Action OnNoAdsPurchased;
	public static Action OnGirlCharacterPurchased;

	public static void DoFireNoAdsPurchasedEvent() {
		if (OnNoAdsPurchased != null)
			OnNoAdsPurchased();
	}

	public static void DoFireGirlCharacterPurchasedEvent() {
		if (OnGirlCharacterPurchased != null)
			OnGirlCharacterPurchased();
	}
	#endregion

	#region CHARACTER SELECTION
	public static Action OnCharacterSelection;
	public static Action OnCharacterSelectionLeftArrowClicked;
	public static Action OnCharacterSelectionRightArrowClicked;
	public static Action OnCharacterSelectionCloseClicked;
	public static Action OnCharacterSelectedClicked;

	public static void DoFireCharacterSelectionEvent() {
		if (OnCharacterSelection != null)
			OnCharacterSelection();
	}

	public static void DoFireCharacterSelectionCloseClickedEvent() {
		if (OnCharacterSelectionCloseClicked != null)
			OnCharacterSelectionCloseClicked();
	}

	public static void DoFireCharacterSelectedClickedEvent() {
		if (OnCharacterSelectedClicked != null)
			OnCharacterSelectedClicked();
	}
	#endregion

	#region SETTINGS
	/// <summary>
	/// The settings events carry no argument, so a listener learns only that a setting changed, not
	/// its new value.
	/// </summary>
	public static Action OnChangeSound;
	public static Action OnChangeMusic;
	public static Action OnChangeVibration;
	public static Action OnChangeQuality;

	public static void DoFireChangeSoundEvent() {
		if (OnChangeSound != null)
			OnChangeSound();
	}

	public static void DoFireChangeMusicEvent() {
		if (OnChangeMusic != null)
			OnChangeMusic();
	}

	public static void DoFireChangeVibrationEvent() {
		if (OnChangeVibration != null)
			OnChangeVibration();
	}

	public static void DoFireChangeQualityEvent() {
		if (OnChangeQuality != null)
			OnChangeQuality();
	}
	#endregion

	/// <summary>
	/// Assigning null drops every listener at once, including those of objects that still exist.
	/// Anything that must hear events afterwards has to subscribe again, and until then each DoFire
	/// method does nothing. A field left out here would keep its old listeners, and the objects
	/// they hold, reachable.
	/// </summary>
	public static void UnAssignAllEvents() {
		OnOpenView = null;
		OnCloseView = null;
		OnAnimationEntryEvent = null;
		OnAnimationExitEvent = null;
		OnChangeCharacterAnimation = null;
		OnFirstThrowAnimationComplete = null;
		OnGameOverAnimationComplete = null;
		OnResumeGame = null;
		OnGameOver = null;
		OnPlayerTap = null;
		OnTapToJump = null;
		OnBadgeDistanceReached = null;
		OnGoalCompleted = null;
		OnUpdateCash = null;
		OnDoubleReward = null;
		OnRewardAnimation = null;
		OnCheckTutorial = null;
		OnUpgradeSelected = null;
		OnUpgradeClicked = null;
		OnCustomVariablesSaved = null;
		OnNoAdsPurchased = null;
		OnGirlCharacterPurchased = null;
		OnCharacterSelection = null;
		OnCharacterSelectionLeftArrowClicked = null;
		OnCharacterSelectionRightArrowClicked = null;
		OnCharacterSelectionCloseClicked = null;
		OnCharacterSelectedClicked = null;
		OnChangeSound = null;
		OnChangeMusic = null;
		OnChangeVibration = null;
		OnChangeQuality = null;
	}
}
