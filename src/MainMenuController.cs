/*
 * Drives the main menu: cash display, the upgrade panel for the selected upgrade type, buying
 * upgrades through GameController, badges marking an affordable upgrade, the one-time upgrade
 * tutorial, in-app purchase results and six tuning values kept in PlayerPrefs. The constructor
 * subscribes handlers that stay attached across openings, while the cash handler is attached in
 * Open and detached in Close so cash changes reach the view only while the menu is shown. The
 * selected upgrade type persists between openings and is re-applied on each Open. All display work
 * goes through MainMenuViewController.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Purchasing;

public class MainMenuController : BaseController {

	private MainMenuViewController mainMenuViewController;
	/// <summary>
	/// Starts at the enum's zero value until a selection or the tutorial sets it;
	/// UpgradeItemClicked and ManageUpgradeButtonState act on it.
	/// </summary>
	private UpgradeType selectedUpgradeType;
	private WaitForSeconds tapToJumpCrWait;
	/// <summary>
	/// Set by Close and read, then reset, by CheckForTapToJumpHandCR.
	/// </summary>
	private bool isMenuClosed = false;
	private bool isUpgradeTutorialActive;
	/// <summary>
	/// Seconds CheckForTapToJumpHandCR waits before updating the tap-to-jump hint.
	/// </summary>
	private float tapToJumpCrDelay = 10f;
	
	public MainMenuController () {
		mainMenuViewController = new MainMenuViewController();
		tapToJumpCrWait = new WaitForSeconds(tapToJumpCrDelay);
		InitializeEvents();
	}
	#region _CORE_METHODS_INHERITED_...
	public void Open(GameObject obj, object viewModel = null) {
		// Attached before the cash event fires below, so UpdateCash runs for this opening and
		// refreshes badges and button state.
		RegisterUpdateCashEvent();
		mainMenuViewController.Open(obj, null);
		SetNoAdsButton();
		EventManager.DoFireUpdateCashEvent();
		EventManager.DoFireTapToJump(true);
		// Re-applies the last selection so the panel's title, cost and level match current upgrade
		// levels.
		UpgradeItemSelected(selectedUpgradeType);
		SetDefaultCV();
	}
	public void Close () {
		// Detached so cash changes while the menu is hidden don't update its badges or button.
		UnRegisterUpdateCashEvent();
		isMenuClosed = true;
		mainMenuViewController.StopAllUpgradeNotificationAnimation();
		EventManager.DoFireTapToJump(false);
		mainMenuViewController.Close();
	}
	#endregion
	#region _INIT_...
	private void InitializeEvents () {
		EventManager.OnRewardAnimation += PlayRewardAnimation;
		EventManager.OnUpgradeSelected += UpgradeItemSelected;
		EventManager.OnUpgradeClicked += UpgradeItemClicked;
		EventManager.OnCheckTutorial += CheckTutorial;
		ThirdPartyEventManager.OnPurchaseSuccessfull += OnPurchaseSuccessfull;
		ThirdPartyEventManager.OnPurchaseFail += OnPurchaseFail;
		EventManager.OnCustomVariablesSaved += SetCustomVariables;
	}
	private void RegisterUpdateCashEvent() {
		EventManager.OnUpdateCash += UpdateCash;
	}
	#endregion
	#region _UN_INIT_...
	private void UnRegisterUpdateCashEvent () {
		EventManager.OnUpdateCash -= UpdateCash;
	}
	/// <summary>
	/// Detaches every handler InitializeEvents attached; the cash handler is handled separately by
	/// UnRegisterUpdateCashEvent.
	/// </summary>
	private void UnInitializeEvents () {
		EventManager.OnRewardAnimation -= PlayRewardAnimation;
		EventManager.OnUpgradeSelected -= UpgradeItemSelected;
		EventManager.OnUpgradeClicked -= UpgradeItemClicked;
		ThirdPartyEventManager.OnPurchaseSuccessfull -= OnPurchaseSuccessfull;
		ThirdPartyEventManager.OnPurchaseFail -= OnPurchaseFail;
		EventManager.OnCheckTutorial -= CheckTutorial;
		EventManager.OnCustomVariablesSaved -= SetCustomVariables;
	}
	#endregion
	#region _EVENT_HANDLERS_...
	private void UpgradeItemClicked () {
		// The first upgrade click also ends the upgrade tutorial.
		CloseTutorial();
		bool status = false;
		// For a type outside the three cases status stays false, so the not-enough-cash warning
		// shows.
		switch (selectedUpgradeType) {
			case UpgradeType.Strength:
				status = Singleton<GameController>.Instance.UpgradStrength();
				break;
			case UpgradeType.FirstThrow:
				status = Singleton<GameController>.Instance.UpgradeFirstThrow();
				break;
			case UpgradeType.OfflineEarning:
				status = Singleton<GameController>.Instance.UpgradeOfflineEarning();
				break;
			default:
				break;
		}
		if (status) {
			Singleton<SoundController>.Instance.PlaySfx(Sfx.Upgrade, 0.4f);
			mainMenuViewController.PlayButtonAnimation();
			// Cost and level are re-read after the upgrade so the panel shows the next level's
			// values; GetUpgradeCost also turns the upgrade button on or off.
			mainMenuViewController.SetUpgradeCostText(GetUpgradeCost(selectedUpgradeType));
			mainMenuViewController.SetUpgradeLevelText(GetUpgradeLevel(selectedUpgradeType));
			EventManager.DoFireUpdateCashEvent();
		}
		else {
			Singleton<SoundController>.Instance.PlaySfx(Sfx.NegativeClick, 0.4f);
			mainMenuViewController.ShowWarning(WarningType.NotEnoughCash);
		}
		// Runs either way, so badges follow the cash spent on a success.
		UpgradeNotification();
	}
	private void UpgradeItemSelected (UpgradeType type) {
		selectedUpgradeType = type;
		// The enum value doubles as the view's index for the chosen item.
		int index = (int)type;
		string title = GetTitle(type);
		string cost = GetUpgradeCost(type);
		string level = GetUpgradeLevel(type);
		mainMenuViewController.PlaySelectionAnim(index, title, cost, level);
		ManageUpgradeButtonState();
	}

	private void OnPurchaseFail(string id, PurchaseFailureReason failureReason) {
		mainMenuViewController.ShowWarning(WarningType.InAppPurchaseFailed);
	}
	private void OnPurchaseSuccessfull(string id) {
		// Index 0 is the id that BuyNoAds in MainMenuEventHandler purchases, and success here
		// hides the no-ads button. Any id other than the first two entries is ignored.
		if (string.Compare(id, ThirdPartyConstants.NonConsumableIApps[0]) == 0) {
			GameData.NoAdsPurchased();
			SetNoAdsButton();
			EventManager.DoFireNoAdsPurchasedEvent();
		}
		else if (string.Compare(id, ThirdPartyConstants.NonConsumableIApps[1]) == 0) {
			EventManager.DoFireGirlCharacterPurchasedEvent();
		}
	}
	private string GetTitle (UpgradeType type) {
		switch (type) {
			case UpgradeType.Strength:
				return TextConstants.StrengthUpgradeTitle;
			case UpgradeType.FirstThrow:
				return TextConstants.FirstThrowUpgradeTitle;
			case UpgradeType.OfflineEarning:
				return TextConstants.OfflineEarningsUpgradeTitle;
			default:
				// Unknown types fall back to the strength title.
				return TextConstants.StrengthUpgradeTitle;
		}
	}
	private string GetUpgradeCost (UpgradeType type) {
		switch (type) {
			case UpgradeType.Strength:
				return GetStrengthUpgradeCost();
			case UpgradeType.FirstThrow:
				return GetFirstThrowUpgradeCost();
			case UpgradeType.OfflineEarning:
				return GetOfflineEarningUpgradeCost();
			default:
				return string.Empty;
		}
	}
	/// <summary>
	/// Besides returning the text, sets the upgrade button state: at max the button is turned off
	/// and an empty string comes back, so the cost text is blank. The first-throw and
	/// offline-earning versions below follow the same pattern.
	/// </summary>
	private string GetStrengthUpgradeCost () {

		string cost = string.Empty;
		if (Singleton<GameController>.Instance.IsStrengthAtMax()) {
			mainMenuViewController.SetUpgradeButtonState(false);
		}
		else {
			mainMenuViewController.SetUpgradeButtonState(true);
			cost = Velvomex.Utils.Utility.ConvertToCurrencyNotation(Singleton<GameController>.Instance.GetStrengthUpgradeCost());
		}
		return cost;
	}
	private string GetFirstThrowUpgradeCost () {

		string cost = string.Empty;
		if (Singleton<GameController>.Instance.IsFirstThrowAtMax()) {
			mainMenuViewController.SetUpgradeButtonState(false);
		}
		else {
			mainMenuViewController.SetUpgradeButtonState(true);
			cost = Velvomex.Utils.Utility.ConvertToCurrencyNotation(Singleton<GameController>.Instance.GetFirstThrowUpgradeCost());
		}
		return cost;
	}
	private string GetOfflineEarningUpgradeCost () {

		string cost = string.Empty;
		if (Singleton<GameController>.Instance.IsOfflineEarningAtMax()) {
			mainMenuViewController.SetUpgradeButtonState(false);
		}
		else {
			mainMenuViewController.SetUpgradeButtonState(true);
			cost = Velvomex.Utils.Utility.ConvertToCurrencyNotation(Singleton<GameController>.Instance.GetOfflineEarningUpgradeCost());
		}
		return cost;
	}
	private string GetUpgradeLevel (UpgradeType type) {
		switch (type) {
			case UpgradeType.Strength:
				// Each type fills its own TextConstants format with one value: the strength
				// percentage, the current first throw distance or the current offline earning;
				// unknown types give an empty string.
				return string.Format(TextConstants.IncreasedToPercent, Singleton<GameController>.Instance.GetStrengthUpgradePercentage());
			case UpgradeType.FirstThrow:
				return string.Format(TextConstants.IncreasedToMeter, Singleton<GameController>.Instance.GetCurrentFirstThrowModel().distance);
			case UpgradeType.OfflineEarning:
				return string.Format(TextConstants.IncreasedToPerMinute, Singleton<GameController>.Instance.GetCurrentOfflineEarningModel().offlineEarning);
			default:
				return string.Empty;
		}
	}
	private void UpdateCash () {
		UpgradeNotification();
		ManageUpgradeButtonState();
	}
	private void SetNoAdsButton() {
		mainMenuViewController.SetNoAdsButton(!GameData.IsNoAdsPurchased);
	}

	private void ManageUpgradeButtonState () {
		double upgradeCost = 0;
		switch (selectedUpgradeType) {
			case UpgradeType.Strength:
				upgradeCost = Singleton<GameController>.Instance.GetStrengthUpgradeCost();
				break;
			case UpgradeType.FirstThrow:
				upgradeCost = Singleton<GameController>.Instance.GetFirstThrowUpgradeCost();
				break;
			case UpgradeType.OfflineEarning:
				upgradeCost = Singleton<GameController>.Instance.GetOfflineEarningUpgradeCost();
				break;
			default:
				break;
		}
		// True means the upgrade is unaffordable and is passed as is to the interactability
		// setter, while the button animation gets the opposite. Example: cost 500 and cash 300
		// give true and no animation; cost 200 and cash 300 give false and the animation plays. An
		// unknown type keeps cost 0.
		bool buttonInteractionState = (upgradeCost > PlayerData.Cash);
		mainMenuViewController.SetUpgradeButtonInteractability(buttonInteractionState);
		mainMenuViewController.SetUpgradeBtnAnimation(!buttonInteractionState);
	}

	private void PlayRewardAnimation (double rewardQuantity, CurrencyType rewardType) {
		mainMenuViewController.PlayRewardAnimation(rewardQuantity, rewardType);
	}

	private void CheckTutorial () {
		// Shown only after the main tutorial is watched and before the upgrade tutorial is done;
		// it forces the strength upgrade and hides the tap-to-jump hint while the tutorial is up.
		if (GameData.IsTutorialWatched && !GameData.IsUpgradeTutorialCompleted) {
			selectedUpgradeType = UpgradeType.Strength;
			UpgradeItemSelected(selectedUpgradeType);
			mainMenuViewController.SetTutorialObj(true);
			isUpgradeTutorialActive = true;
			EventManager.DoFireTapToJump(false);
		}
	}

	public void CloseTutorial () {
		// The persisted flag makes this run once; later calls, such as every upgrade click, do
		// nothing.
		if (!GameData.IsUpgradeTutorialCompleted) {
			mainMenuViewController.SetTutorialObj(false);
			GameData.IsUpgradeTutorialCompleted = true;
			isUpgradeTutorialActive = false;
			EventManager.DoFireTapToJump(true);
		}
	}

	public void UpgradeNotification() {
		// All badges are cleared first, then types 0 to 2 are checked in order and only the first
		// affordable one is lit. Example: costs 0, 200 and 100 with cash 250 light type 1; the
		// loop breaks before type 2, which stays cleared.
		mainMenuViewController.SetAllUpgradeNotificationState(false);
		for (int i = 0; i < 3; i++) {
			UpgradeType upgradeType = (UpgradeType)i;
			double cost = Singleton<GameController>.Instance.GetUpgradeCost(upgradeType);
			// An upgrade at max has a cost of zero and gets no notice.
			if (cost > 0 && cost <= PlayerData.Cash) {
				mainMenuViewController.SetUpgradeNotificationState(true, upgradeType);
				mainMenuViewController.StartUpgradeNotificationAnimation(upgradeType);
				break;
			}
			else {
				mainMenuViewController.SetUpgradeNotificationState(false, upgradeType);
				mainMenuViewController.StopUpgradeNotificationAnimation(upgradeType);
			}
		}
	}
	private void CheckForTapToJumpHand() {
		if (isUpgradeTutorialActive) {
			EventManager.DoFireTapToJump(false);
		}
		else {
			EventManager.DoFireTapToJump(true);
		}
	}

	private IEnumerator CheckForTapToJumpHandCR() {
		yield return tapToJumpCrWait;
		// If the menu closed during the wait, the hint is left alone and the flag is consumed so
		// the next wait starts clean; otherwise the hint shows only if the game has not started.
		if (!isMenuClosed) {
			EventManager.DoFireTapToJump(!Singleton<GameController>.Instance.IsGameStarted);
		}
		else {
			isMenuClosed = false;
		}
	}

	#endregion
	#region CV_METHODS..
	private void SetDefaultCV () {
		// With a prior save, the stored values fill the fields first and SetCustomVariables then
		// pushes them into GamePlayController; the order matters because SetCustomVariables reads
		// the fields. Without one, the fields show GamePlayController's current values.
		if (PlayerPrefs.HasKey("CVSaved")) {
			LoadCustomVariables();
			SetCustomVariables();
		}
		else {
			mainMenuViewController.SetMinTapRange(Singleton<GamePlayController>.Instance.MinTapRangeCV);
			mainMenuViewController.SetMaxTapRange(Singleton<GamePlayController>.Instance.MaxTapRangeCV);
			mainMenuViewController.SetTapRangeLimit(Singleton<GamePlayController>.Instance.TapRangeLimitCV);
			mainMenuViewController.SetMinPerfectRange(Singleton<GamePlayController>.Instance.MinPerfectRangeCV);
			mainMenuViewController.SetMaxPerfectRange(Singleton<GamePlayController>.Instance.MaxPerfectRangeCV);
			mainMenuViewController.SetPerfectRangeLimit(Singleton<GamePlayController>.Instance.PerfectRangeLimitCV);
		}
	}
	/// <summary>
	/// Copies the six fields into GamePlayController and saves them; it runs from SetDefaultCV and
	/// as the OnCustomVariablesSaved handler.
	/// </summary>
	private void SetCustomVariables () {
		Singleton<GamePlayController>.Instance.MinTapRangeCV = mainMenuViewController.GetMinTapRange();
		Singleton<GamePlayController>.Instance.MaxTapRangeCV = mainMenuViewController.GetMaxTapRange();
		Singleton<GamePlayController>.Instance.TapRangeLimitCV = mainMenuViewController.GetTapRangeLimit();
		Singleton<GamePlayController>.Instance.MinPerfectRangeCV = mainMenuViewController.GetMinPerfectRange();
		Singleton<GamePlayController>.Instance.MaxPerfectRangeCV = mainMenuViewController.GetMaxPerfectRange();
		Singleton<GamePlayController>.Instance.PerfectRangeLimitCV = mainMenuViewController.GetPerfectRangeLimit();
		SaveCustomVariables();
	}
	private void SaveCustomVariables () {
		PlayerPrefs.SetFloat("MinTapRangeCV", mainMenuViewController.GetMinTapRange());
		PlayerPrefs.SetFloat("MaxTapRangeCV", mainMenuViewController.GetMaxTapRange());
		PlayerPrefs.SetFloat("TapRangeLimitCV", mainMenuViewController.GetTapRangeLimit());
		PlayerPrefs.SetFloat("MinPerfectRangeCV", mainMenuViewController.GetMinPerfectRange());
		PlayerPrefs.SetFloat("MaxPerfectRangeCV", mainMenuViewController.GetMaxPerfectRange());
		PlayerPrefs.SetFloat("PerfectRangeLimitCV", mainMenuViewController.GetPerfectRangeLimit());
		// Written alongside the six keys, it tells SetDefaultCV that saved values exist.
		PlayerPrefs.SetInt("CVSaved", 1);
	}
	private void LoadCustomVariables () {
		// Keys match SaveCustomVariables; GetFloat without a default returns 0 for a missing key.
		mainMenuViewController.SetMinTapRange(PlayerPrefs.GetFloat("MinTapRangeCV"));
		mainMenuViewController.SetMaxTapRange(PlayerPrefs.GetFloat("MaxTapRangeCV"));
		mainMenuViewController.SetTapRangeLimit(PlayerPrefs.GetFloat("TapRangeLimitCV"));
		mainMenuViewController.SetMinPerfectRange(PlayerPrefs.GetFloat("MinPerfectRangeCV"));
		mainMenuViewController.SetMaxPerfectRange(PlayerPrefs.GetFloat("MaxPerfectRangeCV"));
		mainMenuViewController.SetPerfectRangeLimit(PlayerPrefs.GetFloat("PerfectRangeLimitCV"));
	}
	#endregion 
}
