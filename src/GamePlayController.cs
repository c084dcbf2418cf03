/*
 * Runs one round of a trampoline-toss game as a per-frame state machine. Update advances a clock,
 * lerpTime, and maps lerpTime / timeToReachMaxDistance through animation curves to a height,
 * currentDistance, between the ground and the arc's peak, newMaxDistance. While the player rises
 * or falls, the same frame also drives the score lines, world and player scaling, badges, goals
 * and planets. A tap during the descent inside the tap window is stored as tapRegisterDistance. At
 * the tosser's arms, ThrowPlayer grades that height as Perfect, Good or Early, grows the peak, and
 * recomputes timing and the next window; with no tap the fall ends in GameOver. Initialize must
 * run before LoadData, LoadCharacter and GameStart, and GameStart's intro tween sets the state to
 * Start through FirstThrowStart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Velvomex.Utils;
using UnityEngine.Events;

/// <summary>
/// Uses StartCoroutine, Instantiate and Destroy, and relies on Update running every frame, so the
/// Singleton base is what gives this class its component lifecycle.
/// </summary>
public class GamePlayController : Singleton<GamePlayController> 
{
    #region variable declarations

    private GamePlayViewController gamePlayViewController;
    /// <summary>
    /// FIFO of reached badges: ShowBadge displays entry 0 and removes it, so badges reached in
    /// quick succession are shown one at a time in the order they were reached.
    /// </summary>
    private List<BadgeModel> badgesToShowList;

    #region Sereilize variables

    private TosserRefs tosserRefs;

    #endregion

    #region Controllers
    private PlanetController planetsController;
    private BadgesController badgesController;
    private GoalsController goalsController;
    #endregion

    #region Models
    private GoalsModel goalModel;
    private RewardModel rewardModel;
    #endregion

    #region Game state managers
    /// <summary>
    /// Peak of the previous arc. CalculateLerpTime and CurrentDistanceLine divide by it, and
    /// SetCurrentScoreLine only moves the bar once the current height passes it.
    /// </summary>
    private double lastMaxDistance = 1f;
    /// <summary>
    /// Seconds for the rise, from CalculateTimeToCoverDistance. On reaching the top it is
    /// multiplied by DownwardsTimePercentage, so the descent runs on a different clock than the
    /// rise.
    /// </summary>
    private double timeToReachMaxDistance = 1f;
    /// <summary>
    /// Growth factor used by CalculateNewMaxDistance. It is set by CalculateAccuracy from the hit
    /// grade: the streak multiplier for Perfect, or a fixed medium or low multiplier.
    /// </summary>
    private float accuracy =1f;
    /// <summary>
    /// Upper height of the tap window, in the same units as currentDistance; the lower bound is
    /// minTapRange, which stays 0 here.
    /// </summary>
    private double maxTapRange = 1;
    private float playerStrength = 1f;
    private HitType lastHitType = HitType.Early;   
    public Direction direction;
    private GameState gameState;
    private bool isAllowToTap;
    /// <summary>
    /// Height this frame. It is written only by the two Lerp methods and read by nearly every
    /// per-frame step.
    /// </summary>
    private double currentDistance ;
    /// <summary>
    /// Peak of the arc in progress. FirstThrowStart seeds it from PlayerData.FirstThrow, and each
    /// throw multiplies it up.
    /// </summary>
    private double newMaxDistance ;
    /// <summary>
    /// Best height reached, seeded from the saved high score in LoadData, so CheckBestDistance only
    /// fires once that score is passed.
    /// </summary>
    private double bestDistance ;
    /// <summary>
    /// Height at which the tap registered. A lower value means a tap closer to the tosser, which
    /// gives a better grade in CalculateAccuracy.
    /// </summary>
    private double tapRegisterDistance;    
    /// <summary>
    /// Progress clock for the arc: it is increased while rising and decreased while falling, and it
    /// is divided by timeToReachMaxDistance to give the curve input.
    /// </summary>
    private float lerpTime ;
    private bool isPlayerTapRegistered;
    private double minTapRange;
    /// <summary>
    /// Chosen so the scale formula worldSlowFactor / (d - scalingOffset) equals exactly 1 at d =
    /// scalingPosition. For example, with scalingPosition 100 and worldSlowFactor 10, the offset is
    /// 90, and at d = 100 the factor is 10 / 10 = 1.
    /// </summary>
    private double scalingOffset;
    private float scaleFactor;
    private float spaceFadeTime;
    private float galaxyFadeTime;
    private float galaxyScaleTime;
    private bool giveReward;
    /// <summary>
    /// True from GameStart until the first peak. PositionPlayer and CurrentDistanceLine use it to
    /// start from the launch position instead of the previous peak.
    /// </summary>
    private bool isFirstThrow = false;
    /// <summary>
    /// False only when no high score is saved and no peak has been reached yet. It selects which
    /// mapping BestDistanceLine uses.
    /// </summary>
    private bool isHighScoreChanged;
    /// <summary>
    /// Gate for the badge queue: false while a badge is on screen. ShowBadge restores it when it
    /// finds the queue empty.
    /// </summary>
    private bool canShowBadge;
    private double updatedLastDistance;
    private bool isTutorialActive;
    private int jumpCount = 0;
    private bool isAirEffectOn = false;
    private bool isEarlyTap;
    #endregion

    #region Ragdoll Character related
    private GameObject ragdollCharacter;
    private RagDollController ragdollController;
    #endregion

    /// <summary>
    /// Consecutive Perfect hits, capped at GameConstants.maxNumberOfStreaks; any non-Perfect graded
    /// tap resets it to 0.
    /// </summary>
    private int perfectHitStreak;
    private bool isPerfect;
    private float streakMultiplier;
    /// <summary>
    /// These four fields hold the last sprite index picked from each image set, so
    /// GetUniqueRandomNumber can avoid showing the same image twice in a row.
    /// </summary>
    private int mediumHitLastRan = 0;
    private int lowHitLastRan = 0;
    private int tooEarlyHitLastRan = 0;
    private int tooLateHitLastRan = 0;

    #region customize

    /// <summary>
    /// These fields are filled from GameConstants by SetDefaultCV and read or written through the
    /// public CV properties.
    /// </summary>
    private float minTapRangeCV;
    private float maxTapRangeCV;
    private float tapRangeLimitCV;
    private float minPerfectRangeCV;
    private float maxPerfectRangeCV;
    private float perfectRangeLimitCV;
    /// <summary>
    /// True while a character-scroll tween is running. Both arrow handlers return early while it is
    /// set, so clicks cannot start overlapping scrolls.
    /// </summary>
    private bool scrollBlock;
    /// <summary>
    /// One-based character number, like GameData.CurrentCharacter, so arrays are indexed with this
    /// value minus 1.
    /// </summary>
    private int currentCharacterSelectionIndex = 1;
    /// <summary>
    /// Selection state per slot, read with a one-based index minus 1. UnlockedCharacter flips slot
    /// 1 to unlocked.
    /// </summary>
    private CharacterSelectionState[] characterSelectionState = { CharacterSelectionState.unlocked, CharacterSelectionState.locked, CharacterSelectionState.ComingSoon };
    private Character character = Character.Boy;
    private bool isCharacterUnlocked;
    private DateTime startTime;
    private bool isCharacterSelectionOpened;
    #endregion

    #region Buddy view

    /// <summary>
    /// Both start from GameConstants and are lowered by the iPhone X margin in iPhoneXSettings.
    /// PositionPlayer, BestDistanceLine and CurrentDistanceLine use them as lerp ends.
    /// </summary>
    private float minLinePosition;
    private float buddyMaxPositionLimit;

    #region Animations

    /// <summary>
    /// Sotres the buddy character initial locations
    /// </summary>
    private Vector3[] charactersInitialPositions;
    /// <summary>
    /// Local rotation per character recorded at Initialize. Entry 1 is overwritten when the unlock
    /// state changes, so PlayStartAnimation restores the correct locked or unlocked pose.
    /// </summary>
    private Quaternion[] charactersInitialRotations;

    #endregion

    #endregion
    #region HighScore logic
    private bool isHighScoreBeaten;
    #endregion

    #region Game tutorial logic

    private int tutorialCount;

    #endregion

    #region Tutorials

    private bool isTutorialWatchedInGame;

    #endregion

    #region GamePlay Event variables

    /// <summary>
    /// Speed factor for lerpTime. RegisterPlayerTap sets it to 3, and MoveUpwards drops it back to
    /// 1 once the player rises past tapRegisterDistance.
    /// </summary>
    private float multiplier = 1f;
    private Vector3 cameraMoveToBuddyPos = new Vector3(0f, 196.24f, -58.5f);
    private Vector3 cameraMoveToBuddyRot = new Vector3(20f, 0f, 0f);
    private float cameraAnimationSpeed;

    #endregion
    /// <summary>
    /// Fly-up animation index picked in PlayFlyUpAnimation; it is also passed to the air effect so
    /// the effect matches the animation.
    /// </summary>
    private int animationIndex;
    /// <summary>
    /// Spacing between characters on the selection scroll: character n sits at x = -15 * (n - 1),
    /// so character 2 is at -15.
    /// </summary>
    private float scrollCharacterDistance = 15f;
    /// <summary>
    /// Edge flag so SetHighScoreBar(bool) is called only when the bar enters or leaves the
    /// above-high-score state, not every frame.
    /// </summary>
    private bool isHighScoreBarReached;
    #region Properties

    /// <summary>
    /// Write-only flag that Update consumes once, clearing it before firing the double-reward
    /// event.
    /// </summary>
    public bool GiveReward { set => giveReward = value; }
    public bool IsPlayerTapRegistered { get => isPlayerTapRegistered; set => isPlayerTapRegistered = value; }
    public bool IsAllowToTap { get => isAllowToTap; set => isAllowToTap = value; }
    public float SpaceFadeTime { get => spaceFadeTime; set => spaceFadeTime = value; }
    public float GalaxyFadeTime { get => galaxyFadeTime; set => galaxyFadeTime = value; }
    public float GalaxyScaleTime { get => galaxyScaleTime; set => galaxyScaleTime = value; }
    public float MinTapRangeCV { get => minTapRangeCV; set => minTapRangeCV = value; }
    public float MaxTapRangeCV { get => maxTapRangeCV; set => maxTapRangeCV = value; }
    public float TapRangeLimitCV { get => tapRangeLimitCV; set => tapRangeLimitCV = value; }
    public float MinPerfectRangeCV { get => minPerfectRangeCV; set => minPerfectRangeCV = value; }
    public float MaxPerfectRangeCV { get => maxPerfectRangeCV; set => maxPerfectRangeCV = value; }
    public float PerfectRangeLimitCV { get => perfectRangeLimitCV; set => perfectRangeLimitCV = value; }

    #endregion

    #endregion

    #region Initial Methods - GamePlayController ///////////////////////////////
    /// <summary>
    /// Order matters here. gamePlayViewController must exist before iPhoneXSettings, and tosserRefs
    /// must be cached before the character poses are recorded. Each call subscribes the event
    /// handlers again.
    /// </summary>
    public void Initialize()
    {
        canShowBadge = true;
        badgesToShowList = new List<BadgeModel>();
        InitializeEvents();
        // Everything below reads scene references through this cached TosserRefs.
        tosserRefs = GameRefs.Instance.tosserRefs;
        //As these controllers are non monobheviour controllers, instantiating with new keyword is better instead of adding as a component.
        planetsController = new PlanetController();
        badgesController = new BadgesController();
        goalsController = new GoalsController();
        // The offset is computed once here; CalculateScaleFactor and ScalePlayer both depend on
        // it.
        scalingOffset = GameConstants.scalingPosition - GameConstants.worldSlowFactor;
        gamePlayViewController = new GamePlayViewController();
        // On iPhone X the current-distance label's top position is lowered by the same margin that
        // iPhoneXSettings applies to the lines.
        gamePlayViewController.SetCurrentDistancePos(Utility.IsiPhoneX() ? GameConstants.currentDistanceMaxPos - GameConstants.iphoneXMinLinePositionMargin : GameConstants.currentDistanceMaxPos);
        minLinePosition = GameConstants.minLinePosition;
        buddyMaxPositionLimit = GameConstants.buddyMaxPositionLimit;
        if (Utility.IsiPhoneX())
        {
            iPhoneXSettings();
        }
        CalculateSpeedBasedOnAspectRation();
        SetCharactersInitialPositions();
        SetCharactersInitialRotations();
        SetDefaultCV();
    }

    /// <summary>
    /// Lowers the line and buddy limits by the iPhone X margin, and needs gamePlayViewController to
    /// be already created.
    /// </summary>
    private void iPhoneXSettings()
    {
        minLinePosition -= GameConstants.iphoneXMinLinePositionMargin;
        buddyMaxPositionLimit -= GameConstants.iphoneXMinLinePositionMargin;
        gamePlayViewController.iPhoneXSettings();
    }

    /// <summary>
    /// Records each character's starting local position so PlayStartAnimation can put the chosen
    /// character back after a round.
    /// </summary>
    private void SetCharactersInitialPositions()
    {
        charactersInitialPositions = new Vector3[tosserRefs.characters.Length];
        for (int i = 0; i < tosserRefs.characters.Length; i++)
        {
            charactersInitialPositions[i] = tosserRefs.characters[i].transform.localPosition;
        }
    }

    /// <summary>
    /// Records each character's starting local rotation for the same restore. LoadCharacter and
    /// CharacterUnlocked later adjust entry 1.
    /// </summary>
    private void SetCharactersInitialRotations()
    {
        charactersInitialRotations = new Quaternion[tosserRefs.characters.Length];
        for (int i = 0; i < tosserRefs.characters.Length; i++)
        {
            charactersInitialRotations[i] = tosserRefs.characters[i].transform.localRotation;
        }
    }

    /// <summary>
    /// Resets the six CV fields to their GameConstants defaults.
    /// </summary>
    private void SetDefaultCV()
    {
        minTapRangeCV = GameConstants.minTapRangePercentage;
        maxTapRangeCV = GameConstants.maxTapRangePercentage;
        tapRangeLimitCV = GameConstants.tapRangeLimit;
        minPerfectRangeCV = GameConstants.minPerfectTapRange;
        maxPerfectRangeCV = GameConstants.maxPerfectTapRange;
        perfectRangeLimitCV = GameConstants.perfectTapLimit;
    }

    /// <summary>
    /// Refreshes the home-screen state from saved data. It needs Initialize to have created
    /// goalsController and the view controller.
    /// </summary>
    public void LoadData()
    {
        CheckHighScoreChanged();

        #region set previous highscore
        // Seeding bestDistance with the saved score means the best-line and high-score text only
        // react to heights above it.
        bestDistance = (float)PlayerData.HighScore;
        #endregion
        #region Goal Data
        goalModel = goalsController.GetCurrentGoal();
        // The goal bar always starts at 0 toward the current goal's distance.
        gamePlayViewController.SetGoalValues(0, (float)goalModel.distance, goalModel.goalId);
        #endregion
        #region Cash view
        OnUpdateCash();
        #endregion
        #region score bar
        gamePlayViewController.SetCurrentScoreBar(0);
        gamePlayViewController.SetHighScoreBar((float)PlayerData.HighScore);
        #endregion

        // Shows the new-character marker if an unlock happened while character selection was
        // closed.
        if (GameData.NewCharacterUnlocked)
            gamePlayViewController.SetNewCharacterUnlockedState(true);
    }

    void OnUpdateCash()
    {
        gamePlayViewController.UpdateCash();
    }

    /// <summary>
    /// A saved high score of zero or less means there is no previous best, so BestDistanceLine uses
    /// the fixed scalingPosition mapping until the first peak.
    /// </summary>
    void CheckHighScoreChanged()
    {
        if (PlayerData.HighScore <= 0)
        {
            isHighScoreChanged = false;
            return;
        }
        isHighScoreChanged = true;
    }

    /// <summary>
    /// Wires EventManager events to this controller's handlers. Each call adds the handlers again,
    /// so a second call would run every handler twice per event.
    /// </summary>
    private void InitializeEvents()
    {
        EventManager.OnResumeGame += ResumeGame;
        EventManager.OnGameOver += GameOver;
        EventManager.OnPlayerTap += PlayerTap;
        EventManager.OnBadgeDistanceReached += BadgeDistanceReached;
        #region FirstThrow events
        EventManager.OnFirstThrowAnimationComplete += FirstThrowStart;
        #endregion
        #region ragdoll events
        EventManager.OnGameOverAnimationComplete += GameOverAnimationRagdoll;
        #endregion
        #region Cash view events
        EventManager.OnUpdateCash += OnUpdateCash;
        #endregion
        #region goal events
        EventManager.OnGoalCompleted += GoalCompleted;
        #endregion
        
        EventManager.OnNoAdsPurchased += OnNoAdsPurchased;
        #region CharacterSelection
        EventManager.OnCharacterSelection += EnableCharacterSelection;
        EventManager.OnCharacterSelectionLeftArrowClicked += LeftArrowClicked;
        EventManager.OnCharacterSelectionRightArrowClicked += RightArrowClicked;
        EventManager.OnCharacterSelectionCloseClicked += CharacterSelectionCloseClicked;
        EventManager.OnCharacterSelectedClicked += CharacterSelected;
        EventManager.OnGirlCharacterPurchased += GirlCharacterPurchased;
        #endregion 
        EventManager.OnTapToJump += TapToJump;
    }

    #endregion

    #region GamePlayController Methods
    /// <summary>
    /// Shows the lines, texts, planets and stars, places the planets, and poses the current
    /// character before any round starts.
    /// </summary>
    public void LoadingCompleted()
    {
        ActiveGameObjects();
        SetPlanetPositions();
        PlayStartAnimation();
    }

    /// <summary>
    /// Creates the ragdoll only when none exists, using the one-based CurrentCharacter minus 1 to
    /// pick the prefab. It is parented under buddyTransform at the spawn point, and GameOver paths
    /// destroy it and null ragdollController so the next GameStart makes a fresh one.
    /// </summary>
    private void SpawnRagDollCharacter()
    {
        if (ragdollController == null)
        {
            ragdollCharacter =  Instantiate(tosserRefs.ragdollCharacter[GameData.CurrentCharacter - 1], tosserRefs.ragdollCharacterSpawnPosition.position, tosserRefs.ragdollCharacterSpawnPosition.rotation, tosserRefs.buddyTransform);
            ragdollController = ragdollCharacter.GetComponent<RagDollController>();
        }
    }

    /// <summary>
    /// Starts a round. gameState is not set to Start here; Update keeps skipping motion until the
    /// intro tween in PlayStartJumpAnimation completes and calls FirstThrowStart.
    /// </summary>
    public void GameStart()
    {
        TapToJump(false);
        ShowCurrentGoal();
        gamePlayViewController.SetCurrentScoreBar(0);
        SpawnRagDollCharacter();
        HandleAnimationOnStart();
        #region badges
        badgesController.StartGame();
        #endregion
        // ResetVariables clears the distances, streak and tap state, and must run before
        // FirstThrowStart reads them.
        ResetVariables();
        // ResetVariables does not touch isFirstThrow, so it is set separately here.
        isFirstThrow = true;
        gamePlayViewController.Open();
        gamePlayViewController.SetCurrentDistanceText(true);
        planetsController.StartGame();
    }

    private void PauseGame()
    {
        EventManager.DoFireOpenViewEvent(Views.Pause, null);
    }

    private void ResumeGame()
    {
    }

    /// <summary>
    /// When gameover , the OnGameOver delegate is invoked
    /// </summary>
    void GameOver()
    {
        // Kills the endless shake tween started in HandleAnimationOnThrow before the death
        // animation runs.
        tosserRefs.characterContainer.DOKill();
        // Uses ragdollController, so it depends on SpawnRagDollCharacter having run in GameStart.
        HandleAnimationOnGameOver();
        // Setting End stops all per-frame motion in Update.
        gameState = GameState.End;
        gamePlayViewController.AirEffectDown(false);
        planetsController.GameOver();
        IsAllowToTap = false;
        ResetScales();
        #region Camera shake animation
        gamePlayViewController.CameraShake(GameConstants.camDeathShakeDuration);
        #endregion
        gamePlayViewController.SetCurrentDistanceText(false);
        Vibrate(GameConstants.deathVibration);
        // If the tutorial was not finished, the tutorial progress resets so it starts over next
        // round.
        if(!GameData.IsTutorialWatched)
        {
            isTutorialActive = false;
            isTutorialWatchedInGame = false;
            tutorialCount = 0;
        }
        TapToJump(false);
        // Reports why the round ended, using isEarlyTap from the last tap handling.
        CheckTapTime();
    }

    /// <summary>
    /// isEarlyTap is true when the last tap came before the window opened or after a tap was
    /// already registered. Otherwise the round ended with no valid tap, which is shown as too late.
    /// Each branch picks a sprite index different from the last one in its set.
    /// </summary>
    private void CheckTapTime()
    {
        if (isEarlyTap)
        {
            tooEarlyHitLastRan = GetUniqueRandomNumber(tooEarlyHitLastRan, UIIconsData.Instance.tooEarlyImgs.Length);
            gamePlayViewController.PlayTapTimeImgAnimation(UIIconsData.Instance.tooEarlyImgs[tooEarlyHitLastRan]);
        }
        else if (!isEarlyTap)
        {
            tooLateHitLastRan = GetUniqueRandomNumber(tooLateHitLastRan, UIIconsData.Instance.tooLateImgs.Length);
            gamePlayViewController.PlayTapTimeImgAnimation(UIIconsData.Instance.tooLateImgs[tooLateHitLastRan]);
        }
    }

    /// <summary>
    /// Handler for OnGameOverAnimationComplete. It removes the ragdoll if one still exists, then
    /// finishes the round. RagdollAnimationCompleteCoroutine does the same cleanup after its own
    /// wait.
    /// </summary>
    private void GameOverAnimationRagdoll()
    {
        if(ragdollCharacter != null)
        {
            ragdollController.DisableRagdoll();
            Destroy(ragdollCharacter);
            ragdollController = null;
        }
        GameOverAnimationComplete();
    }

    /// <summary>
    /// Resets the visuals and buddy position, opens the reward view, then lets PlayerData update
    /// the high score.
    /// </summary>
    private void GameOverAnimationComplete()
    {
        ResetPlayerAnimations();
        ResetBuddyPositions();
        ShowRewardScreen();
        PlayerData.ManageHighScore();
    }

    IEnumerator EndGame()
    {
        yield return null;
        gameState = GameState.End;
    }

    public void BackToHome()
    {
        gamePlayViewController.Close();
    }

    public void OnOpenMainMenu()
    {
        gamePlayViewController.OnMainMenuOpen();
    }

    float GetPlayerStrength()
    {
        return playerStrength;
    }

    //reset all game play variables
    void ResetVariables()
    {
        isHighScoreBeaten = false;
        lastHitType = HitType.Early;
        streakMultiplier = 0;
        perfectHitStreak = 0;
        isPerfect = false;
        isAirEffectOn = false;
        jumpCount = 0;
        isAllowToTap = false;
        currentDistance = 0;
        newMaxDistance = 0;
        lastMaxDistance = 0;
        timeToReachMaxDistance = 1.0f;
        accuracy = 1f;
        lerpTime = 0f;
        isPlayerTapRegistered = false;
        minTapRange = 0;
        maxTapRange = 1;
        playerStrength = 1f;
        tapRegisterDistance = 0;
        isEarlyTap = false;
    }

    /// <summary>
    /// Restores full size for both the buddy container and the environment after the scaling
    /// applied during flight.
    /// </summary>
    private void ResetScales()
    {
        tosserRefs.scalingContainer.localScale = Vector3.one * GameConstants.buddyMaxScaleLimit;
        tosserRefs.tosserTransform.localScale = Vector3.one * GameConstants.environmentMaxScaleLimit;
    }

    /// <summary>
    /// Only the Y coordinate is set; X and Z become 0 because the start height is multiplied by
    /// Vector3.up.
    /// </summary>
    private void ResetBuddyPositions()
    {
        tosserRefs.buddyTransform.position = GameConstants.buddyStartPosition * Vector3.up;
    }

    void CalculateSpeedBasedOnAspectRation()
    {
	}

    /// <summary>
    /// Per-frame driver. While rising, MoveUpwards updates the height first, and
    /// IsPlayerReachedOnTop may then switch direction. While falling, the height is updated, the
    /// tap window is checked, and the bottom check may throw the player or end the round. The
    /// shared steps after the branch redraw the lines, meters and scales from the new height.
    /// </summary>
    private void Update()
	{
		if (gameState == GameState.Start)
		{
			if (direction == Direction.Up)
			{
				MoveUpwards();
				IsPlayerReachedOnTop();
				CheckBestDistance();
				badgesController.CheckBadgeArea(currentDistance);
				goalsController.CheckGoal((float)currentDistance);
				planetsController.LaunchRocket((float)currentDistance, (float)newMaxDistance);
				planetsController.LaunchSatellite((float)currentDistance, (float)newMaxDistance);
				planetsController.LaunchPlane((float)currentDistance, (float)newMaxDistance);
				SetCurrentScoreLine();
				SetHighScoreLine();
				ShowCurrentGoal();
			}
			else if (direction == Direction.Down)
			{
				MoveDownwards();
				EnableTapIfPlayerIsInRange();
				IsPlayerReachedBottom();
			}
			BestDistanceLine();
			CurrentDistanceLine();
            ShowMeters();
            PositionPlayer();
            CalculateScaleFactor();
			ScaleEnvironment();
            ScalePlayer();
            UpdateUniverse();
            CalculateBgMusicFade();
        }
		else if (!isCharacterUnlocked)
		{
			UpdateTimer();
		}
		// One-shot: the flag is cleared before the ad flag is set and the double-reward event is
		// fired, so each set triggers exactly one event.
		if (giveReward)
		{
			giveReward = false;
			GameController.Instance.IsAllowedToShowAd = false;
			EventManager.DoFireDoubleRewardEvent();
		}
	}

    /// <summary>
    /// Formats the remaining TimeSpan as two-digit hours, minutes and seconds; for example, 1 h 5
    /// min 3 s gives "01:05:03". Only the Hours component is used, so whole days are not shown.
    /// </summary>
    private void UpdateTimer()
    {
       TimeSpan remainingTime = CheckTimer();
       gamePlayViewController.UpdateTime(string.Format("{0:D2}:{1:D2}:{2:D2}", remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds));
    }

    /// <summary>
    /// Taps are only handled while falling. A tap counts only while the window is open and no tap
    /// is registered yet; any other tap during the descent is recorded as early. Taps while rising
    /// are ignored.
    /// </summary>
    void PlayerTap()
    {
        if (direction == Direction.Down)
        {
            if (isAllowToTap && !isPlayerTapRegistered)
            {
                RegisterPlayerTap();
                isEarlyTap = false;
            }
            else
            {
                EarlyTap();
            }
        }
    }

    private void EarlyTap()
    {
        isEarlyTap = true;
        PlayTapAnimation();
    }

    /// <summary>
    /// Stores the tap height for grading and speeds the rest of the descent by 3x. The tutorial is
    /// marked watched on the fifth registered tap: taps one to four raise tutorialCount from 0 to
    /// 4, and the next sees 4 &gt; 3.
    /// </summary>
    void RegisterPlayerTap()
    {
        tapRegisterDistance = currentDistance;
        multiplier = 3f;
        IsPlayerTapRegistered = true;
        if (tutorialCount > 3)
            GameData.IsTutorialWatched = true;
        else
        {
            tutorialCount++;
            TapToJump(false);
            isTutorialWatchedInGame = true;
        }
    }

    /// <summary>
    /// Step order matters. CalculateAccuracy grades the tap against the old maxTapRange before
    /// CalculateNextTapRange replaces it. HandleAnimationOnThrow uses the new lastHitType but still
    /// the previous arc's peak and time. CalculateNewMaxDistance must precede the time, range, lerp
    /// and fade steps, since they all read the new peak and lastMaxDistance.
    /// </summary>
    void ThrowPlayer()
    {
        jumpCount++;
        CalculateAccuracy();        
        HandleAnimationOnThrow();
        CalculateNewMaxDistance();
        CalculateTimeToCoverDistance();
        CalculateNextTapRange();
        CalculateLerpTime();
        CalculateSpaceFadeTime();
        CalculateGalaxyFadeTime();
        CalculateGalaxyScaleTime();
        SetAirEffect();
        PlayOnFireTrail();       
        // The score is recorded as the predicted peak of the new arc, not the height reached so
        // far.
        PlayerData.CurrentScore = newMaxDistance;
        Singleton<SoundController>.Instance.PlaySfx(Sfx.Trampoline , GameConstants.trampolineSoundVolume);
        Vibrate(GameConstants.jumpVibration);        
        direction = Direction.Up;
        IsPlayerTapRegistered = false;
        planetsController.CheckShootingStars(newMaxDistance);
        // Outside the finished tutorial, the prompt flag resets so MoveDownwards can show it again
        // on the next descent.
        if (!GameData.IsTutorialWatched)
        {
            isTutorialWatchedInGame = false;
            isTutorialActive = false;
        }
    }

    /// <summary>
    /// The air effect only starts when the new peak exceeds startAirEffectDistance. Otherwise
    /// isAirEffectOn keeps its previous value for the round.
    /// </summary>
    private void SetAirEffect()
    {
        if (newMaxDistance > GameConstants.startAirEffectDistance)
        {
            isAirEffectOn = true;
            gamePlayViewController.AirEffectUp(true, animationIndex);
            gamePlayViewController.AirEffectDown(false);
        }
    }

    /// <summary>
    /// Called when the intro tween completes. It starts the first arc from PlayerData.FirstThrow
    /// with lerpTime still 0, so the curve starts at the ground and only the time and tap window
    /// need computing.
    /// </summary>
    void FirstThrowStart()
    {
        jumpCount++;
        HandleAnimationOnFirstThrow();
        gameState = GameState.Start;
        newMaxDistance = PlayerData.FirstThrow;
        CalculateTimeToCoverDistance();
        CalculateNextTapRange();
        Singleton<SoundController>.Instance.PlaySfx(Sfx.Trampoline,GameConstants.trampolineSoundVolume);
        if (character == Character.Boy)
        {
            Singleton<SoundController>.Instance.PlayVoiceOver(Sfx.Scream_Low,0.4f);
        }
        else
        {
            Singleton<SoundController>.Instance.PlayVoiceOver(Sfx.Girl_Scream_Low, 0.4f);
        }
        Vibrate(GameConstants.jumpVibration);
        PlayerData.CurrentScore = newMaxDistance;
        direction = Direction.Up;
        SetAirEffect();
    }

    public GameState GetGameState()
    {
        return gameState;
    }

    public double GetNextDistance()
    {
        return newMaxDistance;
    }
    public int GetJumpCount()
    {
        return jumpCount;
    }

    /// <summary>
    /// After a good tap, multiplier 3 makes the clock run three times as fast until the height
    /// passes tapRegisterDistance. Then the multiplier drops to 1 for the rest of the rise.
    /// </summary>
    void MoveUpwards()
    {
        LerpCurrentDistance();
        if (currentDistance <= tapRegisterDistance)
        {
            // Making tosser to move faster after a successful tap 
            lerpTime += Time.deltaTime * multiplier;
        }
        else
        {
            multiplier = 1f;
            lerpTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Before the tutorial is watched, once the height is under maxTapRange the descent slows down.
    /// With tutorialCount 0 it runs at 0.05 speed, which is 20 times slower. The tap-to-jump prompt
    /// is shown once per descent through isTutorialActive.
    /// </summary>
    void MoveDownwards()
    {
        LerpCurrentDistanceDownward();
        if (!GameData.IsTutorialWatched && currentDistance < maxTapRange)
        {
            if (tutorialCount < 1)
            {
                lerpTime -= Time.deltaTime * 0.05f;
            }
            else
            {
                lerpTime -= Time.deltaTime * multiplier;
            }

            if (!isTutorialActive)
            {
                isTutorialActive = true;
                TapToJump(true);
            }
        }
        else
        {
            lerpTime -= Time.deltaTime * multiplier;
        }
    }

    void TapToJump(bool state)
    {
        gamePlayViewController.SetTapToJumpObj(state);
        gamePlayViewController.SetTapToJumpTextObj(state);
    }

    /// <summary>
    /// The descent uses curve03. As lerpTime shrinks the curve input falls, and MathfLerp clamps
    /// the input so the height stays between ground and peak.
    /// </summary>
    void LerpCurrentDistanceDownward()
    {
        double _percentage = lerpTime / timeToReachMaxDistance; 
        currentDistance = MathfLerp(GameConstants.groundDistance, newMaxDistance, tosserRefs.currentDistanceCurve03.Evaluate((float)_percentage));
    }
    /// <summary>
    /// Arcs whose peak is at least curveDistance01 use curve02, and lower arcs use curve01. The
    /// clamp in MathfLerp caps the height at newMaxDistance.
    /// </summary>
    void LerpCurrentDistance()
    {
        double _percentage = (lerpTime) / timeToReachMaxDistance; 
        if(newMaxDistance >= GameConstants.curveDistance01)
        {
            currentDistance = MathfLerp(GameConstants.groundDistance, newMaxDistance, tosserRefs.currentDistanceCurve02.Evaluate((float)_percentage));				
        }
        else
        {			
            currentDistance = MathfLerp(GameConstants.groundDistance, newMaxDistance, tosserRefs.currentDistanceCurve01.Evaluate((float)_percentage));
        }
    }

    /// <summary>
    /// Both values are scaled by the same factor, so their ratio, which is the curve input, is
    /// unchanged and the height does not jump. For example, lerpTime 2 and time 4 give 0.5; a
    /// factor of 0.5 gives 1 and 2, still 0.5, but the descent clock is shorter.
    /// </summary>
    void IsPlayerReachedOnTop()
    {
        if (currentDistance >= newMaxDistance)
        {
            timeToReachMaxDistance = timeToReachMaxDistance * GameConstants.DownwardsTimePercentage;
            lerpTime = lerpTime * GameConstants.DownwardsTimePercentage;
            direction = Direction.Down;
            lastMaxDistance = newMaxDistance;
            PlayFallingAnimation();
            SetFireTrailState(false);
            ScaleFireTrail(0, 0);
            if (isAirEffectOn)
            {
                gamePlayViewController.AirEffectUp(false, animationIndex);
                gamePlayViewController.AirEffectDown(true);
            }
            if (isFirstThrow)
			{
                isFirstThrow = false;
            }
            if(!isHighScoreChanged)
			{
                isHighScoreChanged = true;
            }
        }
    }

	/// <summary>
	/// Tracks the best height every rising frame. The high-score text and confetti fire once per
	/// round, the first time the height reaches GameConstants.highscoreDistance while also at a new
	/// best.
	/// </summary>
	void CheckBestDistance()
	{
		if (currentDistance >= bestDistance)
		{
			bestDistance = currentDistance;
            if (!isHighScoreBeaten && currentDistance >= GameConstants.highscoreDistance)
            {
                isHighScoreBeaten = true;
                gamePlayViewController.ShowHighscoreText();
                Singleton<SoundController>.Instance.PlaySfx(Sfx.Confetti, 0.4f);
            }
        }
	}

	/// <summary>
	/// At or below the tosser's arms, autoplay taps on the player's behalf before deciding between
	/// a throw and a continued fall.
	/// </summary>
	void IsPlayerReachedBottom()
    {
        if (currentDistance <= GameConstants.tossorArmsPosition)
        {
			if(gamePlayViewController.IsAutoPlay())
			{
				PlayerTap();
			}
            ThrowPlayerIfTapRegistered();
        }
    }

    /// <summary>
    /// The registered flag is cleared before ThrowPlayer runs. Without a tap the player keeps
    /// falling below the arms until groundDistance, and only then does the round end.
    /// </summary>
    void ThrowPlayerIfTapRegistered()
    {
        if (IsPlayerTapRegistered)
        {
            IsPlayerTapRegistered = false;
            ThrowPlayer();
        }
        else
        {
            if(currentDistance <= GameConstants.groundDistance)
                GameOver();
        }
    }

    /// <summary>
    /// Opens the window while the height is inside [minTapRange, maxTapRange]. Leaving that range
    /// does not close it here; only a registered tap, ResetVariables or GameOver clears it.
    /// </summary>
    void EnableTapIfPlayerIsInRange()
    {
        if ( !IsPlayerTapRegistered )
        {
            if ( currentDistance <= maxTapRange && currentDistance >= minTapRange)
            {
                IsAllowToTap = true;
            }
        }
        else
        {
            IsAllowToTap = false;
        }
    }

    /// <summary>
    /// F0 rounds to whole numbers for the three labels. updatedLastDistance only changes once the
    /// player passes the previous peak.
    /// </summary>
    void ShowMeters()
    {
        gamePlayViewController.UpdateCurrentDistanceText(currentDistance.ToString("F0"));
        gamePlayViewController.UpdateCurrentScoreLineText(updatedLastDistance.ToString("F0"));
        gamePlayViewController.UpdateBestScoreLineText(bestDistance.ToString("F0"));
    }

    void ShowCurrentGoal()
    {
        gamePlayViewController.UpdateCurrentScoreBar((float)currentDistance);
    }

    /// <summary>
    /// Grades the tap by height. pct goes from maxPerfectTapRange at peak 0 to minPerfectTapRange
    /// at perfectTapLimit, and Perfect is below maxTapRange * pct. For example, with maxTapRange 40
    /// and pct 0.25, Perfect is below 10. With mediumTapPercentage 0.5, the Good limit is (0.25 +
    /// 0.75 * 0.5) * 40 = 25, so a tap at 20 is Good and 30 is Early. A tap exactly at 10 matches
    /// neither branch and keeps the previous grade and accuracy.
    /// </summary>
    void CalculateAccuracy()
    {
        float _perfectAreaPercentage = Mathf.Lerp(GameConstants.maxPerfectTapRange,GameConstants.minPerfectTapRange, (float)(newMaxDistance/GameConstants.perfectTapLimit));
        double _maxPerfectDistance = maxTapRange * _perfectAreaPercentage;
        if (tapRegisterDistance < _maxPerfectDistance)
		{
            lastHitType = HitType.Perfect;
            Singleton<SoundController>.Instance.PlaySfx(Sfx.PerfectHit,0.2f);
            if (character == Character.Boy)
            {
                Singleton<SoundController>.Instance.PlayVoiceOver(Sfx.Scream_High,0.4f);
            }
            else
            {
                Singleton<SoundController>.Instance.PlayVoiceOver(Sfx.Girl_Scream_High, 0.4f);
            }
            AddPerfectHitStreak();
            // The multiplier rises linearly with the streak. For example, a streak of 2 out of a
            // maximum of 4 gives the midpoint of the min and max perfect multipliers.
            streakMultiplier = Mathf.Lerp(GameConstants.minPerfectMultiplier, GameConstants.maxPerfectMultiplier, (float)perfectHitStreak / GameConstants.maxNumberOfStreaks);
            accuracy = streakMultiplier;            
            // From the third consecutive Perfect the on-fire display is used instead of the plain
            // perfect sprite.
            if (perfectHitStreak >= 3)
            {
                StartCoroutine(OnFireTapCoroutine());
            }
            else
            {
                StartCoroutine(TapHitCoroutine(true, UIIconsData.Instance.perfectHitImg));
            }            
        }
        else if (tapRegisterDistance > _maxPerfectDistance)
        {
            double _goodAreaPercentage = ((1 - _perfectAreaPercentage) * GameConstants.mediumTapPercentage);
            _goodAreaPercentage += _perfectAreaPercentage;
            _goodAreaPercentage *= maxTapRange;
            if (tapRegisterDistance < _goodAreaPercentage)
            {
                lastHitType = HitType.Good;
                accuracy = GameConstants.mediumAccuracyMultiplier;
                if (character == Character.Boy)
                {
                    Singleton<SoundController>.Instance.PlayVoiceOver(Sfx.Scream_Med,0.4f);
                }
                else
                {
                    Singleton<SoundController>.Instance.PlayVoiceOver(Sfx.Girl_Scream_Med, 0.4f);
                }
                mediumHitLastRan = GetUniqueRandomNumber(mediumHitLastRan, UIIconsData.Instance.mediumHitImgs.Length);
                StartCoroutine(TapHitCoroutine(false, UIIconsData.Instance.mediumHitImgs[mediumHitLastRan]));                
            }
            else
            {
                lastHitType = HitType.Early;
                accuracy = GameConstants.lowAccuracyMultiplier;
                if (character == Character.Boy)
                {
                    Singleton<SoundController>.Instance.PlayVoiceOver(Sfx.Scream_Low, 0.4f);
                }
                else
                {
                    Singleton<SoundController>.Instance.PlayVoiceOver(Sfx.Girl_Scream_Low, 0.4f);
                }
                lowHitLastRan = GetUniqueRandomNumber(lowHitLastRan, UIIconsData.Instance.lowHitImgs.Length);
                StartCoroutine(TapHitCoroutine(false, UIIconsData.Instance.lowHitImgs[lowHitLastRan]));

            }
            // Any non-Perfect hit breaks the streak and resets the multiplier to its minimum.
            perfectHitStreak = 0;
            streakMultiplier = GameConstants.minPerfectMultiplier;
        }
    }

    /// <summary>
    /// Draws indices in [0, size) until one differs from lastRan, so consecutive calls never return
    /// the same sprite index twice in a row.
    /// </summary>
    private int GetUniqueRandomNumber(int lastRan, int size)
    {
        bool hasChanged = false;
        int currentRan = 0;
        while (!hasChanged)
        {
            currentRan = UnityEngine.Random.Range(0, size);
            if (currentRan != lastRan)
            {
                hasChanged = true;
                lastRan = currentRan;
            }
        }
        return currentRan;
    }

    /// <summary>
    /// Caps the streak so the streak-multiplier lerp in CalculateAccuracy never goes past its
    /// maximum.
    /// </summary>
    private void AddPerfectHitStreak()
    {
        if (perfectHitStreak < GameConstants.maxNumberOfStreaks)
        {
            perfectHitStreak += 1;
        }
    }

    /// <summary>
    /// Runs its two view calls at once and then yields one frame; unlike TapHitCoroutine there is
    /// no timed hide.
    /// </summary>
    public IEnumerator OnFireTapCoroutine()
    {
        gamePlayViewController.OnFireObjState();
        gamePlayViewController.PerfectHitStreakImageState(perfectHitStreak, false);
        yield return null;
    }

    /// <summary>
    /// Hides the distance lines and label for one second while the hit sprite shows, then restores
    /// them. The streak image is shown only for a Perfect with a streak above 1.
    /// </summary>
    public IEnumerator TapHitCoroutine(bool isPerfectTap, Sprite sprite)
    {
        gamePlayViewController.SetCurrentLineState(false);
        gamePlayViewController.SetBestLineState(false);
        gamePlayViewController.SetCurrentDistanceText(false);
        gamePlayViewController.PerfectHitObjState(true, sprite, 1.2f);
        if (isPerfectTap)
        {
            if (perfectHitStreak > 1)
            {
                gamePlayViewController.PerfectHitStreakImageState(perfectHitStreak, true);
            }
            else
            {
                gamePlayViewController.PerfectHitStreakImageState(perfectHitStreak, false);
            }
        }
        yield return new WaitForSeconds(1f);
        gamePlayViewController.SetCurrentLineState(true);
        gamePlayViewController.SetBestLineState(true);
        gamePlayViewController.SetCurrentDistanceText(true);
        gamePlayViewController.PerfectHitObjState(false, sprite, 1.2f);
        gamePlayViewController.PerfectHitStreakImageState(perfectHitStreak, false);
    }

    /// <summary>
    /// Multiplies the peak by 1 + accuracy * Strength. For example, peak 100, accuracy 0.5 and
    /// strength 1 give 150, so arcs grow geometrically with good taps.
    /// </summary>
    void CalculateNewMaxDistance()
    {
        lastMaxDistance = newMaxDistance;
        newMaxDistance = newMaxDistance + (newMaxDistance * accuracy * PlayerData.Strength);
    }

    /// <summary>
    /// The rise time grows with the logarithm of the climb. For example, with base 10, a climb of
    /// 1000 takes 3 seconds and a climb of 10000 takes 4.
    /// </summary>
    void CalculateTimeToCoverDistance()
    {
        double _distance = newMaxDistance - GameConstants.groundDistance;
        timeToReachMaxDistance = Math.Log(_distance, GameConstants.timeLogBase);
    }

    /// <summary>
    /// Rescales the clock from the old arc to the new one by the ratio of the peaks. For example,
    /// lerpTime 0.3 with peaks 100 to 150 becomes 0.2.
    /// </summary>
    void CalculateLerpTime()
    {
        lerpTime *= ((float)(lastMaxDistance / newMaxDistance));
    }

    /// <summary>
    /// The window shrinks as the peak grows: the percentage goes from maxTapRangePercentage to
    /// minTapRangePercentage as the peak approaches tapRangeLimit, with the lerp factor clamped.
    /// For example, a percentage of 0.3 at peak 200 opens the window below 60.
    /// </summary>
    void CalculateNextTapRange()
    {
        float _tapPercentage = Mathf.Lerp(GameConstants.maxTapRangePercentage, GameConstants.minTapRangePercentage, (float)(newMaxDistance / GameConstants.tapRangeLimit));
        maxTapRange = newMaxDistance * _tapPercentage;
    }

    /// <summary>
    /// Updated only above scalingOffset; below that the previous factor stays in the field. For
    /// example, with worldSlowFactor 10 and offset 90, a height of 190 gives 0.1.
    /// </summary>
    private void CalculateScaleFactor()
    {
        if (currentDistance > scalingOffset)
        {
            scaleFactor = GameConstants.worldSlowFactor / (float)(currentDistance - scalingOffset);
        }

    }

    /// <summary>
    /// The fade times shorten from their max to their min as the peak approaches each completion
    /// distance, clamped at that distance. These three results are exposed through the public time
    /// properties.
    /// </summary>
    private void CalculateSpaceFadeTime()
    {
        SpaceFadeTime = MathfLerp(GameConstants.spaceFadeInMaxTime, GameConstants.spaceFadeInMinTime, newMaxDistance / GameConstants.spaceCompleteDistance);
    }

    private void CalculateGalaxyFadeTime()
    {
        GalaxyFadeTime = MathfLerp(GameConstants.galaxyFadeMaxTime, GameConstants.galaxyFadeMinTime, newMaxDistance / GameConstants.galaxyFadeCompleteDistance);
    }

    private void CalculateGalaxyScaleTime()
    {
        GalaxyScaleTime = MathfLerp(GameConstants.galaxyScaleMaxTime, GameConstants.galaxyScaleMinTime, newMaxDistance / GameConstants.galaxyScaleCompleteDistance);
    }

    /// <summary>
    /// Music volume falls linearly from 0.4 at the ground to 0 at BGFadeDistance, and Mathf.Lerp
    /// clamps it there.
    /// </summary>
    private void CalculateBgMusicFade()
    {
        var fadeFactor = (float)currentDistance / GameConstants.BGFadeDistance;
        var volume = Mathf.Lerp(0.4f, 0f, fadeFactor);
        Singleton<SoundController>.Instance.BGMusicFade(volume);
    }

    /// <summary>
    /// There are three bands. Between scalingPosition and spaceCompleteDistance the environment
    /// shrinks with scaleFactor, clamped to its limits; above spaceCompleteDistance it is hidden;
    /// and otherwise it has full size. A height exactly equal to spaceCompleteDistance falls into
    /// the last band.
    /// </summary>
    private void ScaleEnvironment()
    {
        if (currentDistance > GameConstants.scalingPosition && currentDistance < GameConstants.spaceCompleteDistance)
        {
            tosserRefs.tosserTransform.gameObject.SetActive(true);
            tosserRefs.tosserTransform.localScale = Vector3.one * GameConstants.environmentMaxScaleLimit * scaleFactor;            
            tosserRefs.tosserTransform.localScale = ClampVector(tosserRefs.tosserTransform.localScale, GameConstants.environmentMinScaleLimit , GameConstants.environmentMaxScaleLimit);
        }
        else if (currentDistance > GameConstants.spaceCompleteDistance)
        {
            tosserRefs.tosserTransform.gameObject.SetActive(false);
        }
        else
        {
            tosserRefs.tosserTransform.localScale = (Vector3.one * GameConstants.environmentMaxScaleLimit);
            tosserRefs.tosserTransform.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Recomputes the same formula locally rather than reading the scaleFactor field. Below
    /// scalingOffset the factor is over 1 or undefined, so that case uses the fixed max scale.
    /// </summary>
    private void ScalePlayer()
    {
        if (currentDistance > scalingOffset)
        {
            var scaleFactor = GameConstants.worldSlowFactor / (float)(currentDistance - scalingOffset);
            tosserRefs.scalingContainer.localScale = Vector3.one * GameConstants.buddyMaxScaleLimit * scaleFactor;
            tosserRefs.scalingContainer.localScale = ClampVector(tosserRefs.scalingContainer.localScale, GameConstants.buddyMinScaleLimit, GameConstants.buddyMaxScaleLimit);
        }
        else if (currentDistance <= GameConstants.scalingPosition)
        {
            tosserRefs.scalingContainer.localScale = Vector3.one * GameConstants.buddyMaxScaleLimit;
        }
    }

    /// <summary>
    /// Moves the buddy vertically in proportion to height up to scalingPosition. On the first throw
    /// it starts from buddyStartPosition instead of buddyMinPositionLimit.
    /// </summary>
    private void PositionPlayer()
    {
        float lerpPosition;
        if(isFirstThrow)
		{
            lerpPosition =  MathfLerp(GameConstants.buddyStartPosition, buddyMaxPositionLimit, currentDistance / GameConstants.scalingPosition);
        }
		else
		{
            lerpPosition = MathfLerp(GameConstants.buddyMinPositionLimit, buddyMaxPositionLimit, currentDistance / GameConstants.scalingPosition);
        }
        tosserRefs.buddyTransform.position = Vector3.up * lerpPosition;
    }

    private void UpdateUniverse()
	{
        planetsController.UpdateUniverse(currentDistance);
    }

    /// <summary>
    /// Clamps each component separately to the same [min, max] range.
    /// </summary>
    private Vector3 ClampVector(Vector3 value , float min , float max)
    {
        var x = Mathf.Clamp(value.x , min , max);
        var y = Mathf.Clamp(value.y, min, max);
        var z = Mathf.Clamp(value.z, min, max);
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// With a previous best, the line slides from maxLinePosition toward minLinePosition as height
    /// / best goes from 0 to 1. Without one, it follows the player with the same mapping
    /// PositionPlayer uses after the first throw.
    /// </summary>
    private void BestDistanceLine()
    {
        float lerpPosition;
        if (isHighScoreChanged)
        {
            lerpPosition = MathfLerp(GameConstants.maxLinePosition, minLinePosition, currentDistance / bestDistance);
        }
        else
        {
            lerpPosition = MathfLerp(GameConstants.buddyMinPositionLimit, minLinePosition, currentDistance / GameConstants.scalingPosition);
        }
        gamePlayViewController.SetBestLine(lerpPosition);
    }

    /// <summary>
    /// After the first throw the line tracks the fraction of the previous peak reached.
    /// updatedLastDistance follows the height only once that peak is passed.
    /// </summary>
    private void CurrentDistanceLine()
    {
        float lerpPosition;
        if (isFirstThrow)
        {
            lerpPosition = MathfLerp(GameConstants.buddyMinPositionLimit, minLinePosition, currentDistance / GameConstants.scalingPosition);
        }
        else
        {
            lerpPosition = MathfLerp(GameConstants.maxLinePosition, minLinePosition, currentDistance / lastMaxDistance);
        }
        if (currentDistance >= lastMaxDistance)
        {
            updatedLastDistance = currentDistance;
        }
        gamePlayViewController.SetCurrentLine(lerpPosition);
    }
    /// <summary>
    /// Random.Range with floats includes both ends, so the chance is about (P - 1) / 99. For
    /// example, P = 10 gives about 9.1 %.
    /// </summary>
    bool IsSpecialReward()
    {
        return UnityEngine.Random.Range(1f, 100f) <= GameConstants.SpecialRewardProbability;
    }
    /// <summary>
    /// Opens the main menu, then offers a reward proportional to the last peak. When there is no
    /// positive amount no reward view opens. The model is created once and its per-round fields are
    /// overwritten each time.
    /// </summary>
    private void ShowRewardScreen()
    {
        #region open main menu screen
        GameController.Instance.ShowMainMenu();
        #endregion
        var rewardAmount = newMaxDistance * GameConstants.ScoringOffset;
        if (rewardAmount <= 0)
        {
            return;
        }
        if (rewardModel == null)
         {
             rewardModel = new RewardModel();
             rewardModel.type = RewardType.InGameReward;
             rewardModel.rewardHeading = TextConstants.RewardHeading;
             rewardModel.rewardDesc = TextConstants.RewardDesc;
         }
        var hasSpecialReward = IsSpecialReward();
        rewardModel.isSpecialReward = hasSpecialReward;
        rewardModel.doubleRewardMultiplierValue = hasSpecialReward ? GameConstants.inGameEarningSpecialRewardMulitplier : GameConstants.inGameEarningRewardMulitplier;
        rewardModel.buttonColor = hasSpecialReward ? GameConstants.PurpleColor : GameConstants.RedColor;
        rewardModel.multiplyRewardText = hasSpecialReward ? TextConstants.SixTimesReward : TextConstants.FourTimesReward;
        rewardModel.rewardAmount = rewardAmount;
		EventManager.DoFireOpenViewEvent(Views.Reward, rewardModel);
        
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Clamped lerp on doubles: t outside [0, 1] is pinned. For example, a = 0, b = 100, t = 1.5
    /// gives 100.
    /// </summary>
    public static double MathfLerp(double a, double b, double t)
    {        
        return a + (b - a) * MathfClamp01(t);
    }
    /// <summary>
    /// Overload for float endpoints with a double t, which lets double distances drive float
    /// positions and times.
    /// </summary>
    public static float MathfLerp(float a, float b, double t)
    {
        return a + (b - a) * (float)MathfClamp01(t);
    }
    public static double MathfClamp01(double value)
    {
        if (value < 0)
            return 0;
        else if (value > 1)
            return 1;
        else
            return value;

    }
    #endregion

    #region Object references controller
    public void ActiveGameObjects()
    {
        gamePlayViewController.SetCurrentLineState(true);
        gamePlayViewController.SetBestLineState(true);
		gamePlayViewController.ActiveTexts();
        planetsController.ActivePlanets();
		planetsController.ActiveStars();
	}
    public void SetPlanetPositions()
    {
        planetsController.AssignInitialPositionsToPlanets();
    }

    public void AddPlanetsData(PlanetsModel model)
    {
        planetsController.AddPlanetData(model);
    }
    #endregion

    #region badges
    /// <summary>
    /// Only the first badge to arrive while the gate is open is shown at once. Later ones wait
    /// until ShowBadge is called again.
    /// </summary>
    private void BadgeDistanceReached(BadgeModel badgeModel)
    {
        badgesToShowList.Add(badgeModel);
        if (canShowBadge)
        {
            canShowBadge = false;
            ShowBadge();
        }
    }

    /// <summary>
    /// Each call shows and removes one queued badge. An empty queue reopens the gate so the next
    /// reached badge shows immediately.
    /// </summary>
    public void ShowBadge()
    {
        if (badgesToShowList.Count != 0)
        {
            // badgeId is one-based, so 1 is subtracted for the view's index.
            gamePlayViewController.ShowBadge(badgesToShowList[0].distance.ToString(), badgesToShowList[0].badgeId - 1);
            Singleton<SoundController>.Instance.PlaySfx(Sfx.Badge,0.4f);
            gamePlayViewController.Flash();
            badgesToShowList.RemoveAt(0);
        }
        else
        {
            canShowBadge = true;
        }
    }

    public void AddBadgessData(BadgeModel model)
    {
        badgesController.AddBadgesData(model);
    }
    #endregion

    #region goals
    public void AddGoalsData(GoalsModel model)
    {
        goalsController.AddGoalsData(model);
    }

    /// <summary>
    /// The parameter hides the goalModel field. Both bars jump to the best distance reached when
    /// the next goal starts.
    /// </summary>
    public void GoalCompleted(GoalsModel goalModel)
    {
        gamePlayViewController.SetGoalValues(0, (float)goalModel.distance, goalModel.goalId);
        gamePlayViewController.SetHighScoreBar((float)bestDistance);
        gamePlayViewController.SetCurrentScoreBar((float)bestDistance);
    }
    #endregion

    #region Animations

    private void HandleAnimationOnFirstThrow()
    {
        PlayTrampolineAnimation();
        PlayTrampolineParticles();
        PlayFlyUpAnimation();
    }

    /// <summary>
    /// Kills the previous throw's endless shake before starting a new one, so shake loops never
    /// stack on characterContainer.
    /// </summary>
    private void HandleAnimationOnThrow()
    {
        PlayTrampolineAnimation();
        PlayTrampolineParticles();
        tosserRefs.tosserAnimator.Play("Catching-Throwing");
        tosserRefs.characterContainer.DOKill();
        tosserRefs.characterContainer.DOShakePosition(0.5f, 0.3f).SetLoops(-1).SetEase(Ease.OutCubic);
        PlayFlyUpAnimation();
    }

    /// <summary>
    /// Rolls 0 to 99 against two percentages. For example, with 30 and 20, rolls 0 to 29 give the
    /// ragdoll toss with a 4 s wait, and 30 to 49 the torn trampoline with 3 s. Any other roll
    /// gives the floor fall, which starts no coroutine here and is finished by
    /// GameOverAnimationRagdoll when OnGameOverAnimationComplete fires.
    /// </summary>
    private void HandleAnimationOnGameOver()
    {
        int the_Chance = UnityEngine.Random.Range(0, 100);
        if (the_Chance < GameConstants.throwAnimationPercentage)
        {
            lastHitType = HitType.Early;
            PlayTrampolineAnimation();
            ragdollController.transform.position = tosserRefs.ragdollCharacterTrampolinePosition.position;
            ragdollController.ApplyRagdoll(false);
            SetJumpingPlayer(false);
            StartCoroutine(RagdollAnimationCompleteCoroutine(4));
        }
        else if (the_Chance < GameConstants.throwAnimationPercentage + GameConstants.tornAnimationPercentage)
        {
            PlayTrampolineTornAnimation();
            SetTrampolineState(false);
            SetTrampolineTornState(true);
            ragdollController.transform.position = tosserRefs.ragdollCharacterTrampolinePosition.position;
            ragdollController.ApplyRagdoll(true);
            SetJumpingPlayer(false);
            StartCoroutine(RagdollAnimationCompleteCoroutine(3));
        }
        else
        {
            PlayTrampolineAnimation();
            tosserRefs.fallingOnFloorPlayerAnimation[GameData.CurrentCharacter - 1].Play("BoyFallingOnFloorStill");
            SetPlayerFallingOnFloor(true);
            SetJumpingPlayer(false);
        }
        Singleton<SoundController>.Instance.PlaySfx(Sfx.Trampoline, GameConstants.trampolineSoundVolume);
        if (character == Character.Boy)
        {
            Singleton<SoundController>.Instance.PlayVoiceOver(Sfx.death, 0.4f);
        }
        else
        {
            Singleton<SoundController>.Instance.PlayVoiceOver(Sfx.GirlDeath, 0.4f);
        }
        // Runs in all three branches and replays the falling-on-floor animation with its default
        // clip.
        tosserRefs.fallingOnFloorPlayerAnimation[GameData.CurrentCharacter - 1].Play();
    }

    /// <summary>
    /// After the wait, destroys the ragdoll, clears the reference so SpawnRagDollCharacter makes a
    /// new one, and finishes the round.
    /// </summary>
    IEnumerator RagdollAnimationCompleteCoroutine(int waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        ragdollController.DisableRagdoll();
        Destroy(ragdollCharacter);
        ragdollController = null;
        GameOverAnimationComplete();
    }

    private void PlayTrampolineAnimation()
    {
        tosserRefs.trampolineAnimation.Play();
    }

    /// <summary>
    /// An Early grade shows no trampoline effect. Good sends a wave scaled by a quarter of the
    /// peak, and Perfect sends one scaled by half of it, with fire particles from a streak of 3.
    /// Ten stars are emitted per streak step.
    /// </summary>
    private void PlayTrampolineParticles()
    {
        switch(lastHitType)
        {
            case HitType.Good:
                tosserRefs.trampolineGoodParticles.Play();
				gamePlayViewController.WaveImpactEffect(tosserRefs.waveImpactImg, (float)newMaxDistance * 0.25f, (float)timeToReachMaxDistance, GameConstants.goodWaveColor);
				break;
            case HitType.Perfect:
                if (perfectHitStreak >= 3)
                {
                    tosserRefs.trampolineOnFireParticles.Play();
                    tosserRefs.onFireStarParticles.Emit(10 * perfectHitStreak);
                    gamePlayViewController.WaveImpactEffect(tosserRefs.waveImpactImg, (float)newMaxDistance * 0.5f, (float)timeToReachMaxDistance, GameConstants.fireWaveColor);
				}
                else
				{
                    tosserRefs.trampolinePerfectParticles.Play();
                    tosserRefs.perfectStarParticles.Emit(10 * perfectHitStreak);
                    gamePlayViewController.WaveImpactEffect(tosserRefs.waveImpactImg, (float)newMaxDistance * 0.5f, (float)timeToReachMaxDistance, GameConstants.perfectWaveColor);
                }
                break;
        }
    }

    private void CameraZoomInExitEvent()
    {
        Debug.Log("ZoomIn Exit");
    }

    /// <summary>
    /// The camera effect plays only on the throw that first reaches a streak of 3. The trail plays
    /// on every throw at 3 or more, growing faster on higher arcs; for example, a peak of 250 gives
    /// 0.55 s. Fly-up index 2 overrides the random one, but animationIndex is not updated.
    /// </summary>
    private void PlayOnFireTrail()
    {
        if (perfectHitStreak == 3)
        {
            StartCoroutine(gamePlayViewController.CameraOnFireEffect(1.333f,1.333f,1.333f));
        }
        if (perfectHitStreak >= 3)
        {
            SetFireTrailState(true);
            float animationTime = Mathf.Lerp(1f, 0.1f, ((float)newMaxDistance / 500f));
            ScaleFireTrail(10f, animationTime);
            PlayFlyUpAnimation(2);
        }
    }

    private void SetFireTrailState(bool state)
    {
        tosserRefs.onFireTrail.gameObject.SetActive(state);
    }

    private void ScaleFireTrail(float value , float time)
    {
        tosserRefs.onFireTrail.transform.DOScaleZ(value, time);
    }

    private void SetTrampolineState(bool state)
    {
        tosserRefs.trampoline.SetActive(state);
    }

    private void PlayTrampolineTornAnimation()
    {
        tosserRefs.trampolineTornAnimation.Play();
    }

    private void SetTrampolineTornState(bool state)
    {
        tosserRefs.trampolineTorn.SetActive(state);
    }

    private void HandleAnimationOnStart()
    {
        ResetPlayerAnimations();
        PlayStartJumpAnimation();
    }

    private void SetPlayerFallingOnFloor(bool state)
    {
        tosserRefs.fallingOnFloorPlayer[GameData.CurrentCharacter - 1].SetActive(state);
    }

    /// <summary>
    /// Restores the pre-round scene: the floor-fall model is hidden, the jumping model and
    /// trampoline are shown, and the character is posed and moved to its start position.
    /// </summary>
    private void ResetPlayerAnimations()
    {
        SetPlayerFallingOnFloor(false);
        SetJumpingPlayer(true);
        PlayStartAnimation();
        SetTrampolineState(true);
        SetTrampolineTornState(false);
        tosserRefs.characterContainer.localPosition = tosserRefs.characterStartPosition.localPosition;
    }

    private void SetJumpingPlayer(bool state)
    {
        tosserRefs.scalingContainer.gameObject.SetActive(state);
    }

    /// <summary>
    /// Timeline of the intro tween. After 0.7 s, Z moves to the trampoline center over 0.5 s while
    /// Y rises 20 units in 0.25 s. At 0.95 s, Y drops to the trampoline center by 1.2 s. Completing
    /// the tween calls FirstThrowStart.
    /// </summary>
    private void PlayStartJumpAnimation()
    {
        tosserRefs.charactorAnimationController[GameData.CurrentCharacter - 1].SetBool("StartJump", true);
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.7f)
        .Append(tosserRefs.characterContainer.DOLocalMoveZ(tosserRefs.trampolineCenter.localPosition.z, 0.5f).SetEase(Ease.Linear))
        .Join(tosserRefs.characterContainer.DOLocalMoveY(tosserRefs.characterContainer.localPosition.y + 20, 0.25f).SetEase(Ease.Linear))
        .Insert(0.95f, tosserRefs.characterContainer.DOLocalMoveY(tosserRefs.trampolineCenter.localPosition.y, 0.25f).SetEase(Ease.Linear))
        .OnComplete(FirstThrowStart).Play();
    }

    /// <summary>
    /// Resets the current character to the pose recorded at Initialize, adjusted for unlock state
    /// in charactersInitialRotations.
    /// </summary>
    private void PlayStartAnimation()
    {
        int characterNumber = GameData.CurrentCharacter - 1;
        tosserRefs.charactorAnimationController[characterNumber].SetBool("GameStarted", true);
        tosserRefs.characters[characterNumber].transform.localPosition = charactersInitialPositions[characterNumber];
        tosserRefs.characters[characterNumber].transform.localRotation = charactersInitialRotations[characterNumber];
    }

    /// <summary>
    /// The integer Random.Range excludes its max, so high arcs pick 1 to 3 and others pick 1 or 2.
    /// </summary>
    private void PlayFlyUpAnimation()
    {
        tosserRefs.charactorAnimationController[GameData.CurrentCharacter - 1].SetBool("Fall", false);		
		if (newMaxDistance > GameConstants.flipAnimationStartDistance)
		{
            animationIndex = UnityEngine.Random.Range(1, 4);
            PlayFlyUpAnimation(animationIndex);
		}
		else
		{
            animationIndex = UnityEngine.Random.Range(1, 3);
            PlayFlyUpAnimation(animationIndex);
		}
    }

    private void PlayFlyUpAnimation(int index)
    {
        tosserRefs.charactorAnimationController[GameData.CurrentCharacter - 1].SetInteger("FlyingUpIndex", index);
    }

    private void PlayFallingAnimation()
    {
        tosserRefs.charactorAnimationController[GameData.CurrentCharacter - 1].SetBool("Fall", true);
    }

    /// <summary>
    /// Holds the Tap animator flag for half a second, then TapCoroutine clears it.
    /// </summary>
    public void PlayTapAnimation()
    {
        tosserRefs.charactorAnimationController[GameData.CurrentCharacter - 1].SetBool("Tap", true);
        StartCoroutine(TapCoroutine());
    }

    IEnumerator TapCoroutine()
    {
        yield return new WaitForSeconds(0.5f);
        tosserRefs.charactorAnimationController[GameData.CurrentCharacter - 1].SetBool("Tap", false);

    }

    /// <summary>
    /// The score bar only advances once the player is above the previous peak.
    /// </summary>
    private void SetCurrentScoreLine()
    {
        if (currentDistance > lastMaxDistance)
        {
            gamePlayViewController.SetCurrentScoreBar((float)currentDistance);
        }
    }
	/// <summary>
	/// The bar follows the height while it is above both the saved high score and the previous
	/// peak. Entering and leaving that state toggles the bar's highlight once each.
	/// </summary>
	private void SetHighScoreLine()
	{
		if (currentDistance > PlayerData.HighScore && currentDistance > lastMaxDistance)
		{
            if (!isHighScoreBarReached)
            {
                isHighScoreBarReached = true;
                gamePlayViewController.SetHighScoreBar(true);
            }
			gamePlayViewController.SetHighScoreBar((float)currentDistance);
		}
        else
        {
            if (isHighScoreBarReached)
            {
                isHighScoreBarReached = false;
                gamePlayViewController.SetHighScoreBar(false);
            }
        }
    }
    #endregion

    public Transform GetCashTransform()
    {
        return gamePlayViewController.GetCashTransform();
    }
	#region PurchaseManager
	void OnNoAdsPurchased()
    {
        gamePlayViewController.SetNoAdsButton();
    }
    #endregion

    #region Settings

    public void OpenSettings()
    {
        gamePlayViewController.OpenSettings();
    }

    public void CloseSettings()
    {
        gamePlayViewController.CloseSettings();
    }

    public void UpdateVibrationView(bool state)
    {
        gamePlayViewController.UpdateVibrationView(state);
    }

    public void UpdateQualityView(bool state)
    {
        gamePlayViewController.UpdateQualityView(state);
    }

    public void UpdateSoundView(bool state)
    {
        gamePlayViewController.UpdateSoundView(state);
    }

    public void UpdateMusicView(bool state)
    {
        gamePlayViewController.UpdateMusicView(state);
    }
	#endregion

	#region Character Customization
    
    /// <summary>
    /// Applies the saved selection and unlock state. Character slot 1 is turned to its locked or
    /// unlocked rotation, and that rotation is stored for later restores. Slot 2 loops random
    /// legacy clips. When GameData.Sessions is below 1 the countdown starts now, and a locked
    /// character checks the timer immediately.
    /// </summary>
    public void LoadCharacter()
    {
        currentCharacterSelectionIndex = GameData.CurrentCharacter;
        isCharacterUnlocked = GameData.IsCharacterUnlocked;
        character = (Character)currentCharacterSelectionIndex;
        tosserRefs.characters[1].transform.localRotation = GameConstants.CharacterLockedRotation;
		if (isCharacterUnlocked)
		{
			UnlockedCharacter();
            tosserRefs.characters[1].transform.localRotation = GameConstants.CharacterUnlockedRotation;
        }
        charactersInitialRotations[1] = tosserRefs.characters[1].transform.localRotation;
        StartCoroutine(PlayLegacyAnimationsInLoop(tosserRefs.characters[2].GetComponent<Animation>()));
        SetCharactersState(false);
        SetArrowsState();
        SetCharacterPosition();
        if (GameData.Sessions < 1)
            GameData.StartTime = DateTime.Now;
        if (!GameData.IsCharacterUnlocked)
            CheckTimer();
    }

    /// <summary>
    /// Collects the clip names, then every half second plays a random one if nothing is playing.
    /// The loop has no exit, so it runs for as long as Unity keeps the coroutine alive.
    /// </summary>
    private IEnumerator PlayLegacyAnimationsInLoop(Animation anim)
    {
        var animationNames = new List<string>();
        foreach (AnimationState state in anim)
        {
            animationNames.Add(state.name);
        } 
        
        anim.wrapMode = WrapMode.Once;

        while (true)
        {
            if (!anim.isPlaying)
            {
                anim.Play(animationNames[UnityEngine.Random.Range(0, animationNames.Count)]);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// When no time remains, the character is unlocked. The
    /// TimeSpan is returned for the countdown text.
    /// </summary>
    private TimeSpan CheckTimer()
    {
        // Reloads startTime from saved data before the remaining time is computed.
        startTime = GameData.StartTime;
        GameData.StartTime = startTime;
        TimeSpan diff = GetRemainingTime();
        if (diff.TotalSeconds <= 0)
        {
            CharacterUnlocked();
        }
        return diff;
    }

    /// <summary>
    /// Marks slot 1 unlocked and sets its unlocked rotation. The new-character marker is raised
    /// only when selection is closed, since an open selection already shows the change. The view's
    /// state is refreshed for the slot on screen.
    /// </summary>
    private void CharacterUnlocked()
    {
        isCharacterUnlocked = true;
        GameData.IsCharacterUnlocked = isCharacterUnlocked;
        tosserRefs.characters[1].transform.localRotation = GameConstants.CharacterUnlockedRotation;
        charactersInitialRotations[1] = tosserRefs.characters[1].transform.localRotation;
        if (!isCharacterSelectionOpened)
        {
			GameData.NewCharacterUnlocked = isCharacterUnlocked;
            gamePlayViewController.SetNewCharacterUnlockedState(true);
        }
        else
        {
            GameData.NewCharacterUnlocked = false;
        }
        UnlockedCharacter();
        gamePlayViewController.SetCharacterStates(characterSelectionState[currentCharacterSelectionIndex - 1], currentCharacterSelectionIndex == GameData.CurrentCharacter);
    }

    /// <summary>
    /// The countdown is the unlock time minus the elapsed time. For example, 60 min with 45 elapsed
    /// leaves 15. If the clock reads earlier than the saved start, the start resets to now and the
    /// full time remains.
    /// </summary>
    private TimeSpan GetRemainingTime()
    {
        var diff = DateTime.Now.Subtract(startTime);
        if (diff.TotalSeconds < 0)
        {
            startTime = DateTime.Now;
            GameData.StartTime = startTime;
            diff = DateTime.Now.Subtract(startTime);
        }
        return TimeSpan.FromMinutes(GameConstants.girlUnlockTimeInMinutes).Subtract(diff);
    }

    /// <summary>
    /// Puts the chosen character centered on the scroll, using the spacing rule from
    /// scrollCharacterDistance.
    /// </summary>
    private void SetCharacterPosition()
    {
        tosserRefs.CharacterScroll.localPosition = new Vector3(-scrollCharacterDistance * (GameData.CurrentCharacter - 1), 0, 0);
    }

    /// <summary>
    /// Opens selection with all characters shown. For a pending unlock, the scroll snaps to slot 1
    /// and slides to slot 2 (x = -15) with scrolling blocked during the slide. The selection index
    /// becomes 2 and the marker is cleared.
    /// </summary>
    public void EnableCharacterSelection()
    {
        isCharacterSelectionOpened = true;
        SetCharactersState(true);
        if (GameData.NewCharacterUnlocked)
        {
            currentCharacterSelectionIndex = 2;
            GameData.NewCharacterUnlocked = false;
            gamePlayViewController.SetNewCharacterUnlockedState(false);
            SetScrollBlockState(true);
            tosserRefs.CharacterScroll.DOLocalMoveX(0, 0);
            tosserRefs.CharacterScroll.DOLocalMoveX(tosserRefs.CharacterScroll.localPosition.x - scrollCharacterDistance, 0.3f).OnComplete( () => 
            { 
                SetScrollBlockState(false); 
            }
            );
        }
        SetArrowsState();
        gamePlayViewController.CameraZoomIn();
        EventManager.DoFireCloseViewEvent();
        gamePlayViewController.SetCharacterStates(characterSelectionState[currentCharacterSelectionIndex - 1], currentCharacterSelectionIndex == GameData.CurrentCharacter);
    }

    /// <summary>
    /// The current character stays active; only the others are shown or hidden.
    /// </summary>
    private void SetCharactersState(bool state)
    {
        for (int i = 0; i < tosserRefs.characters.Length; i++)
        {
            if(i != GameData.CurrentCharacter - 1)
                tosserRefs.characters[i].SetActive(state);
        }
    }

    /// <summary>
    /// Moves one slot left with the same 0.3 s blocked tween. The lower bound is enforced only by
    /// SetArrowsState hiding this arrow at index 1.
    /// </summary>
    void LeftArrowClicked()
    {
        if (scrollBlock)
            return;
        SetScrollBlockState(true);
        tosserRefs.CharacterScroll.DOLocalMoveX(tosserRefs.CharacterScroll.localPosition.x + scrollCharacterDistance, 0.3f).OnComplete(() =>
        {
            SetScrollBlockState(false);
        }
        );
        currentCharacterSelectionIndex--;
        SetArrowsState();
        gamePlayViewController.SetCharacterStates(characterSelectionState[currentCharacterSelectionIndex-1], currentCharacterSelectionIndex == GameData.CurrentCharacter);
    }

    /// <summary>
    /// Mirror of LeftArrowClicked. Its upper bound comes from SetArrowsState hiding this arrow at
    /// characters.Length.
    /// </summary>
    void RightArrowClicked()
    {
        if (scrollBlock)
            return;
        SetScrollBlockState(true);
        tosserRefs.CharacterScroll.DOLocalMoveX(tosserRefs.CharacterScroll.localPosition.x - scrollCharacterDistance, 0.3f).OnComplete(() =>
        {
            SetScrollBlockState(false);
        }
        );

        currentCharacterSelectionIndex ++;
        SetArrowsState();
        gamePlayViewController.SetCharacterStates(characterSelectionState[currentCharacterSelectionIndex-1], currentCharacterSelectionIndex == GameData.CurrentCharacter);
    }

    void SetScrollBlockState(bool state)
    {
        scrollBlock = state;
    }

    private void UnlockedCharacter()
    {
        characterSelectionState[1] = CharacterSelectionState.unlocked;
    }

    /// <summary>
    /// Index 1 hides the left arrow, an index at or past the character count hides the right one,
    /// and any index in between shows both.
    /// </summary>
    void SetArrowsState()
    {
        if (currentCharacterSelectionIndex <= 1)
        {
            gamePlayViewController.SetLeftArrowState(false);
            gamePlayViewController.SetRightArrowState(true);
        }
        else if(currentCharacterSelectionIndex >= tosserRefs.characters.Length)
        {
            gamePlayViewController.SetRightArrowState(false);
            gamePlayViewController.SetLeftArrowState(true);
        }
        else
        {
            gamePlayViewController.SetRightArrowState(true);
            gamePlayViewController.SetLeftArrowState(true);
        }
    }

    void GirlCharacterPurchased()
    {
        CharacterUnlocked();
    }

    /// <summary>
    /// Commits the browsed index as the saved character; the Character enum is cast from the same
    /// one-based number.
    /// </summary>
    void CharacterSelected()
    {
        GameData.CurrentCharacter = currentCharacterSelectionIndex;
        character = (Character)currentCharacterSelectionIndex;       
        CharacterSelectionCloseClicked();
    }

    /// <summary>
    /// Discards any browsing by snapping back to the saved character, then leaves selection.
    /// </summary>
    void CharacterSelectionCloseClicked()
    {
        currentCharacterSelectionIndex = GameData.CurrentCharacter;
        SetCharacterPosition();
        DisableCharacterSelection();
    }

    /// <summary>
    /// Hides the other characters, zooms the camera out and reopens the main menu.
    /// </summary>
    private void DisableCharacterSelection()
    {
        isCharacterSelectionOpened = false;
        SetCharactersState(false);
        SetArrowsState();
        gamePlayViewController.CameraZoomOut();
        SetCharacterPosition();
        EventManager.OnOpenView(Views.MainMenu, null);
    }
    #endregion
    /// <summary>
    /// Vibration only runs when it is turned on in GameData; the duration is in milliseconds.
    /// </summary>
    private void Vibrate(long milliseconds)
    {
        if (GameData.IsVibrationOn)
        {
            Vibration.Vibrate(milliseconds);
        }
    }
}
