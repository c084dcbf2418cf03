/*
 * Central singleton that builds the upgrade, offline-earning, gameplay, view and third-party
 * controllers and exposes facade methods the UI calls. Startup runs Initialize, then
 * LoadDataBeforeAnimation, then GameLoadingComplete, which opens the main menu and grants any
 * offline reward. Signing in triggers a cloud load that can replace local progress and reload the
 * scene. Save, pause/resume, notification and rate-us prompts are also routed through here.
 */
using UnityEngine;
using System.Collections.Generic;

using Facebook.Unity;
using Velvomex.Utils;

public class GameController : Singleton<GameController> {
	ViewController viewController;
	GamePlayController gamePlayController;
	ThirdPartyController thirdPartyController;
	FirstThrowController firstThrowController;
	StrengthController strengthController;
	OfflineEarningController offlineEarningController;
	RewardModel rewardModel;

	/// <summary>
	/// Set by StartGame and cleared by ShowMainMenu; other code may also write it through the
	/// property.
	/// </summary>
	bool isGameStarted = false;
	bool isAllowedToShowAd = false;

	int currentSession = 1;

	public bool IsGameStarted{
		get{
			return isGameStarted;
		}
		set{ 
			isGameStarted = value;
		}
    }

	public bool IsAllowedToShowAd{
		get{
			return isAllowedToShowAd;
		}
		set{
			isAllowedToShowAd = value;
		}
	}

	#region INITIALIZATION
	/// <summary>
	/// Upgrade controllers are created first so the Add*Data calls made by data loaders have a
	/// target; sign-in is last so its completion handler finds events already registered.
	/// </summary>
	public void Initialize () {
		isAllowedToShowAd = false;
		firstThrowController = new FirstThrowController ();
		strengthController = new StrengthController ();
		offlineEarningController = new OfflineEarningController ();
		AnimationHandler.Initialize ();

		thirdPartyController = ThirdPartyController.Instance;
		thirdPartyController.Initialize ();
		gamePlayController = GamePlayController.Instance;
		gamePlayController.Initialize ();
		viewController = new ViewController ();
		SoundController.Instance.Initialize ();
		InitializeEvents ();
		SignInUser ();
	}

	void InitializeEvents(){
		ThirdPartyEventManager.OnLoadCloudData += OnLoadCloudData;
		ThirdPartyEventManager.OnSignInComplete += OnSignInComplete;
	}

	/// <summary>
	/// Controllers index into their upgrade lists here, so all Add*Data calls must have finished
	/// before this runs.
	/// </summary>
	public void LoadDataBeforeAnimation () {
		LoadGameData ();
		gamePlayController.LoadCharacter ();
	}
	/// <summary>
	/// The session counter is bumped after ApplicationResume, so the offline-reward check sees the
	/// previous session count.
	/// </summary>
	public void GameLoadingComplete(){
		gamePlayController.LoadingCompleted ();
		ShowMainMenu ();
		ApplicationResume ();
		GameData.Sessions++;
	}
	#endregion
	public void StartGame(){
		isGameStarted = true;
		viewController.CloseAllViews ();
		gamePlayController.GameStart ();
	}


	public void ShowMainMenu(){
		gamePlayController.OnOpenMainMenu ();
		viewController.CloseAllViews ();
		viewController.OpenView (Views.MainMenu);
		isGameStarted = false;
	}

	#region FIRST THROW

	public int GetFirstThrowUpgradePercentage(){
		return firstThrowController.GetUpgradePercentage ();
	}
	public double GetFirstThrowCurrentLevel(){
		return firstThrowController.GetLevel();
	}
	public double GetFirstThrowUpgradeCost(){
		return firstThrowController.UpgradeCost;
	}
	public FirstThrowUpgradeModel GetCurrentFirstThrowModel(){
		return firstThrowController.GetCurrentUpgradeModel ();
	}
	public bool UpgradeFirstThrow(){
		return firstThrowController.UpgradeFirstThrow ();
	}
	public bool IsFirstThrowAtMax(){
		return firstThrowController.IsFirstThrowMaxUpgraded ();
	}

	public void AddFirstThrowUpgradeData (FirstThrowUpgradeModel firstThrowUpgradeModelData) {
		firstThrowController.AddFirstThrowUpgradeData (firstThrowUpgradeModelData);
	}

    #endregion
	#region OFFLINE EARNNIGS MULTI
	public int GetOfflineEarningsUpgradePercentage(){
		return offlineEarningController.GetUpgradePercentage ();
	}
	public double GetOfflineEarningCurrentLevel(){
		return offlineEarningController.GetLevel ();
	}
	public double GetOfflineEarningUpgradeCost(){
		return offlineEarningController.UpgradeCost;
	}
	public bool UpgradeOfflineEarning(){
		return offlineEarningController.UpgradeOfflineEarning ();
	}
	public bool IsOfflineEarningAtMax(){
		return offlineEarningController.isOfflineEarningMaxUpgraded ();
	}

	public void AddOfflineEarningData (OfflineEarningUpgradeModel offlineEarningUpgradeModelData) {
		offlineEarningController.AddOfflineEarningUpgradeData (offlineEarningUpgradeModelData);
	}
	public OfflineEarningUpgradeModel GetCurrentOfflineEarningModel(){
		return offlineEarningController.GetCurrentUpgradeModel ();
	}
    #endregion
	#region OFFLINE REWARD
	/// <summary>
	/// The reward model is built once and reused; only its amount is refreshed per call. Zero or
	/// negative earnings open no view.
	/// </summary>
	public void GiveOfflineReward () {
		double offlineEarning = offlineEarningController.TotalOfflineEarning;
		if (offlineEarning <= 0)
			return;
		if (rewardModel == null) {
			rewardModel = new RewardModel ();
			rewardModel.type = RewardType.OfflineEarnings;
			rewardModel.rewardHeading = TextConstants.OfflineEarningsHeading;
			rewardModel.rewardDesc = TextConstants.OfflineEarningsDesc;
			rewardModel.buttonColor = GameConstants.GreenColor;
			rewardModel.multiplyRewardText = TextConstants.DoubleReward;
			rewardModel.doubleRewardMultiplierValue = GameConstants.offlineEarningRewardMulitplier;
			rewardModel.isSpecialReward = false;
		}
		rewardModel.rewardAmount = offlineEarning;
		EventManager.DoFireOpenViewEvent (Views.Reward, rewardModel);
	}
    #endregion
    
	#region STRENGTH

	public int GetStrengthUpgradePercentage(){
		return strengthController.GetUpgradePercentage ();
	}

	public double GetStrengthCurrentLevel(){
		return strengthController.GetLevel ();
	}

	public double GetStrengthUpgradeCost(){
		return strengthController.UpgradeCost;
	}

    /// <summary>
    /// Unrecognized types return a cost of 0.
    /// </summary>
    public double GetUpgradeCost(UpgradeType type){
        switch (type) {
        case UpgradeType.Strength:
            return GetStrengthUpgradeCost();
        case UpgradeType.FirstThrow:
            return GetFirstThrowUpgradeCost();
        case UpgradeType.OfflineEarning:
            return GetOfflineEarningUpgradeCost();
        default:            
            return 0;
        }
    }

	public bool UpgradStrength(){
		return strengthController.UpgradeStrength ();
	}
	public bool IsStrengthAtMax(){
		return strengthController.isStrengthMaxUpgraded ();
	}

	public void AddStrengthUpgradeCollectionData (StrengthUpgradeModel strengthUpgradeModelData) {
		strengthController.AddStrengthUpgradeData (strengthUpgradeModelData);
	}
	public StrengthUpgradeModel GetCurrentStrengthModel(){
		return strengthController.GetCurrentUpgradeModel ();
	}

	#endregion

	#region SIGN IN
	void SignInUser(){
		thirdPartyController.playServicesController.SignInUser ();
	}
	#endregion

	#region LOAD GAME SAVED DATA
	void LoadGameData(){
		strengthController.LoadData ();
		firstThrowController.LoadData ();
		offlineEarningController.LoadData ();
		GameData.LoadState ();
		PlayerData.LoadState ();
		SoundController.Instance.LoadState ();
		gamePlayController.LoadData ();
	}
	#endregion

	#region SAVE GAME STATE
	public void SaveGameState(){
		PlayerData.SaveState ();
		strengthController.SaveState ();
		offlineEarningController.SaveState ();
		firstThrowController.SaveState ();
		SoundController.Instance.SaveState();
		thirdPartyController.playServicesController.SaveDataOnCloud (GetCloudState (), "UserState");
	}
	/// <summary>
	/// Sign-in completion requests the saved "UserState" blob, which arrives later via
	/// OnLoadCloudData.
	/// </summary>
	void OnSignInComplete(){
		thirdPartyController.playServicesController.LoadCloudData ("UserState");
	}

	/// <summary>
	/// Cloud progress is applied only when its high score beats the local one; then cash is
	/// overwritten, state is saved locally and to the cloud, and the scene reloads. double.Parse
	/// and int.Parse throw on malformed values.
	/// </summary>
	void OnLoadCloudData(string userState){
		Dictionary<string,string> cloudData = Utility.StringToDictionary (userState);
		if (cloudData.ContainsKey ("HighScore")) {
			string highScore = cloudData ["HighScore"];
			double highScoreDouble = double.Parse (highScore);
			if (PlayerData.HighScore < highScoreDouble) {
				PlayerData.CurrentScore = highScoreDouble;
				PlayerData.ManageHighScore ();
				if (cloudData.ContainsKey ("playerCash")) {
					PlayerData.Cash = int.Parse (cloudData ["playerCash"]);
				}
				if (cloudData.ContainsKey ("playerGemCount")) {
					int gemCollectionNumber = int.Parse (cloudData ["playerGemCount"]);
				}
				SaveGameState ();
				ReloadGame ();
			}
		}
	}

	/// <summary>
	/// Produces the string that OnLoadCloudData later parses back with Utility.StringToDictionary.
	/// </summary>
	string GetCloudState(){
		Dictionary<string,string> cloudData = new Dictionary<string,string> ();
		cloudData.AddDictionaryElementInDictionary (PlayerData.GetCloudState());
		cloudData.AddDictionaryElementInDictionary (PlayerData.GetCloudState());

		return Utility.DictionaryToString (cloudData);
	}

	/// <summary>
	/// Event subscriptions are cleared before scene 0 reloads so handlers from the discarded
	/// objects are not invoked again.
	/// </summary>
	void ReloadGame(){
		EventManager.UnAssignAllEvents ();
		ThirdPartyEventManager.UnAssignAllEvents ();
		Application.LoadLevel (0);
	}
	#endregion

	#region ADD NOTIFICATIONS
	public void CancelNotifications(){
		thirdPartyController.localNotificationController.CancelNotifications ();
	}

	public void ScheduleNotifications(){
		ScheduleDefaultNotification ();
	}

	/// <summary>
	/// The fixed id 1 identifies this notification; the repeat interval 86400 is one day in
	/// seconds. Random.Range with int arguments excludes the upper bound, so the text index stays
	/// in range.
	/// </summary>
	void ScheduleDefaultNotification(){
		int notificationID = 1;
		string title = Application.productName;
		string text = TextConstants.localNotificationText [Random.Range (0, TextConstants.localNotificationText.Length)];
		double repeatTime = 86400;
		thirdPartyController.localNotificationController.CreateLocalNotification (notificationID,title,text,repeatTime,false);
	}
	#endregion
	#region APPLICATION PAUSE AND RESUME

	/// <summary>
	/// Paired with ApplicationResume so offline earnings can be accrued over the time away.
	/// </summary>
	public void ApplicationPause(){		
		offlineEarningController.ApplicationPause ();
	}

	/// <summary>
	/// Offline earnings are resumed before GiveOfflineReward so the total it reads is up to date.
	/// </summary>
	public void ApplicationResume(){		
		offlineEarningController.ApplicationResume ();
		GiveOfflineReward ();	
		thirdPartyController.analyticsController.ActivateFacebook ();
	}

	#endregion


	#region SCREENS
	public void ManageCurrentSession(){
		HandleRateUsAppearance ();
	}

	void HandleRateUsAppearance(){
		// Shows at most once per session number, only after the configured initial session and
		// only while rate-us has not been clicked.
		if (!GameData.IsRateUsClicked && GameData.Sessions >= GameConstants.RateUsInitialSession && GameData.RateUsSession != GameData.Sessions) {
			GameData.RateUsSession = GameData.Sessions;
			EventManager.DoFireOpenViewEvent (Views.RateUs, null);
		}
	}

	/// <summary>
	/// The ad permission is consumed on every call, whether or not the counter advanced.
	/// </summary>
	void HandleInterstitialAppearance(){
		if (!GameData.IsNoAdsPurchased && isAllowedToShowAd) {
			currentSession++;
		}
		isAllowedToShowAd = false;
	}
	#endregion
	#region ADD PLANETS

	public void AddPlanetsData(PlanetsModel model) {
		gamePlayController.AddPlanetsData (model);
	}
	#endregion

	#region ADD BADGES
	public void AddBadgessData(BadgeModel model){
		gamePlayController.AddBadgessData(model);
	}
	#endregion

	#region ADD GOAL
	public void AddGoalsData(GoalsModel model){
		gamePlayController.AddGoalsData (model);
	}
	#endregion

}
