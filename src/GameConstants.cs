/*
 * Gathers the game's fixed settings in one class: application identity strings, analytics event
 * names, storage key texts and the encryption integer, and many tuning numbers for distances,
 * timings, scoring, effects, colors and rewards. Members declared const are fixed at compile time,
 * while the many static fields are shared mutable values that other code reads and may reassign
 * while the game runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A const value is copied into each calling assembly when it is compiled, so changing it requires
/// those callers to be rebuilt; a static field is read at run time, and any reassignment is seen by
/// every reader for the rest of the session.
/// </summary>
public class GameConstants
{
    #region Application Constants

    public const string BundleIdentifier = "com.velvomexstudios.superjumpstar";
    public const string CompanyName = "Velvomex Studios";
    public const string ProductName = "Super Jump Star";
    public const string GameSceneName = "BuddyToss";

    public const int localNotificationTimeInHours = 24;

    #endregion

    #region Analytics

    public const string ButtonPress = "ButtonPress";
    public const string GoalCompleteEvent = "Level";

    #endregion

    #region Database Constants

    public const string kUserStateSaveKey = "USERSTATE";

    /// <summary>
    /// DatabaseManager passes this integer to Utility.Encrypt for every key and value, so changing
    /// it leaves all previously saved entries unreachable, because lookups would encrypt the key to
    /// different text.
    /// </summary>
    public const int kEncyptionStringKey = 910867680;

    /// <summary>
    /// When these keys are passed to DatabaseManager, it is the string text, not the field name,
    /// that gets encrypted and stored, so editing a text loses the data saved under it.
    /// </summary>
    public const string IsUpgradeTutorialCompleted = "IsUpgradeTutorialCompleted";
    public const string RateUsSession = "RateUsSession";
    public const string RateUsCount = "RateUsCount";

    public const string isVibrationOn = "isVibrationOn";
    public const string isQualityOn = "isQualityOn";
    public const string isNotificationsOn = "isNotificationsOn";

    public const string IsRateUsClicked = "IsRateUsClicked";

    public const string noAdsPurchased = "noAdsPurchased";

    public const string isTutorialWatched = "isTutorialWatched";

    public const string CurrentGoal = "CurrentGoal";
    public const string CurrentCharacter = "CurrentCharacter";
    public const string CharacterStartTime = "CharacterStartTime";

    public const string IsCharacterUnlocked = "IsCharacterUnlocked";
    public const string NewCharacterUnlocked = "NewCharacterUnlocked";
    public const string Sessions = "Sessions";

    public const string playerCash = "playerCash";
    /// <summary>
    /// Some keys store under text that differs from the field name, such as playerStrength using
    /// playerGemCount and FirstThrowUpgradeIndex using currentDepthUpgradeIndex.
    /// </summary>
    public const string playerStrength = "playerGemCount";
    public const string playerOfflineEarning = "playerOfflineEarning";
    public const string playerDistance = "playerDistance";

    public const string FirstThrowUpgradeIndex = "currentDepthUpgradeIndex";
    public const string currentStrengthUpgradeIndex = "currentGemCountIndex";
    public const string currentOfflineEarningUpgradeIndex = "currentOfflineEarningUpgradeIndex";

    public const string UserState = "UserState";
    public const string HighScore = "HighScore";
    public const string MusicState = "MusicState";
    public const string SoundState = "SoundState";
    public const string ApplicationPauseTime = "ApplicationPauseTime";

    #endregion

    #region Game Constants

    public const string TutorialText = "Tap in this area to Jump";
    /// <summary>
    /// These two counts are static rather than const, so code can change them at run time.
    /// </summary>
    public static int RateUsInitialSession = 5;
    public static int InterstitialSession = 3;
    public const int canvasWidth = 640;
    /// <summary>
    /// The float literal converts to double without loss: 5200000000 is 10156250 times 512, and 512
    /// is the float step at this size.
    /// </summary>
    public const double initialPlayerCash = 5200000000.0f;
    public static float groundDistance = 0.0f;
    public static float maxDistanceMultiplier = 1.0f;
    public static float tossorStrength = 0.2f;

    public static float tossorArmsPosition = 0f;
    public static float tutorialStopPosition = 8f;
    public static float scalingPosition = 10f;

    #endregion

    #region Distances and Factors

    /// <summary>
    /// The base of the logarithm that turns a throw's height above ground into its flight time.
    /// </summary>
    public static float timeLogBase = 10f;
    public static float firstTimeMaxDistanceFactor = 1.5f;

    public static float environmentMaxDistanceLimit = 5000.0f;
    public static float buddyMaxDistanceLimit = 100.0f;
    public static float environmentMinScaleLimit = 0.0f;
    public static float environmentMaxScaleLimit = 10.0f;
    public static float buddyMinScaleLimit = 2.0f;
    public static float buddyMaxScaleLimit = 10.0f;
    public static float buddyStartPosition = 5.0f;
    public static float buddyMinPositionLimit = -5.0f;
    public static float buddyMaxPositionLimit = 80.0f;

    public static float minTapRangePercentage = 0.2f;
    public static float maxTapRangePercentage = 0.7f;

    public static float maxTapAccuracy = 2f;
    public static float minTapAccuracy = 1f;
    public static float tapRangeLimit = 1000f;
    public static float playerPositionFactor = 1.5f;


    /// <summary>
    /// Space starts at 1000 and completes at 15000, a span of 14000; the sky start uses the same
    /// 1000.
    /// </summary>
    public static float spaceStartDistance = 1000f;
    public static float spaceCompleteDistance = 15000f;

    public static float skyStartDistance = 1000f;
    public static float spaceFadeInMaxTime = 3.0f;
    public static float spaceFadeInMinTime = 0.1f;
    public static float spaceFadeOutTimeOffset = 0.2f;


    /// <summary>
    /// The galaxy fade runs from 8,000,000 to 10,000,000 and scaling from 11,000,000 to
    /// 100,000,000, so the fade ends before scaling starts; the shooting-star distance of 4,000,000
    /// comes before both.
    /// </summary>
    public static float galaxyFadeStartDistance = 8000000f;
    public static float galaxyFadeCompleteDistance = 10000000f;

    public static float galaxyScaleStartDistance = 11000000f;
    public static float galaxyScaleCompleteDistance = 100000000f;
    public static float shootingStarsAppearanceDistance = 4000000f;


    /// <summary>
    /// Each of these is a maximum and minimum pair with the maximum larger, for example 3.0 and 0.5
    /// for the fade.
    /// </summary>
    public static float galaxyFadeMaxTime = 3.0f;
    public static float galaxyFadeMinTime = 0.5f;
    public static float galaxyScaleMaxTime = 5.0f;
    public static float galaxyScaleMinTime = 1.5f;
    public static float galaxyMinScaleLimit = 20.0f;
    public static float galaxyMaxScaleLimit = 70.0f;

    public static float skyBlendTime = 0.1f;

    public static float galaxyRotateTime = 50f;
    public static float galaxyFadeOutTimeOffset = 10f;

    public static float galaxyScaleSlowFactor = 1.0f;
    /// <summary>
    /// The slow factors span several orders of magnitude, from 0.0002 for stars to 7.0 for the
    /// world.
    /// </summary>
    public static float starsSlowFactor = 0.0002f;
    public static float planetSlowFactor = 0.00035f;
    public static float worldSlowFactor = 7.0f;
    public static float skySlowFactor = 0.01f;

    public static float starsMaxDistance = -2000.0f;
    public static float planetInitialPositionFactor = 0.000001f;

    public static float planetsRotationTime = 100.0f;

    public static float shootingStarsCoroutineTime = 1.0f;
    public static Vector3 shootingStarsStartPos = new Vector3(10.0f, 15.0f, 0.0f);

    public static int autoplay = 0; //1 = autoplay, 0 = manual mode

    #endregion

    #region for fire curve

    public static float currentDistanceMaxPos = 180f;
    public static float perfectHitMaxPos = 415f;
    public static float onFireParticlesMaxPosY = 46.629f;
    public static float onFireParticlesMaxPosZ = 111.235f;
    public static float minLinePosition = 175f;
    public static float maxLinePosition = 400f;


    #endregion

    #region HELPERS

    public static float TapDelay = 1f;
    /// <summary>
    /// These are double fields given float literals; 5 and 10 convert exactly.
    /// </summary>
    public static double ScreamThreshold01 = 5f;
    public static double ScreamThreshold02 = 10f;

    public static float BGFadeDistance = 2500f;
    public static float DownwardsTimePercentage = 0.75f;
    public static float ScoringOffset = 0.1f;
    public static float curveDistance01 = 10000f;

    public static long jumpVibration = 50L;
    public static long deathVibration = 100L;

    public static float camJumpShakeDuration = 0.25f;
    public static float camDeathShakeDuration = 0.75f;

    public static float trampolineSoundVolume = 1.0f;

    public static float startAirEffectDistance = 2500f;

    public static int flipAnimationStartDistance = 1000;
    public static int JazzAnimationStartDistance = 2000;

    #endregion

    #region Scoring Constants

    public static float mediumTapPercentage = 0.4f; // if tappingRange is less than 40% 
    public static float perfectTapPercentage = 0.15f; //Perfect tap withing 15% of the range

    /// <summary>
    /// The three accuracy multipliers rise from 0.35 through 1 to 2.
    /// </summary>
    public static float lowAccuracyMultiplier = 0.35f;
    public static float mediumAccuracyMultiplier = 1f;
    public static float highAccuracyMultiplier = 2f;

    public static int maxNumberOfStreaks = 10;
    public static float minPerfectMultiplier = 2f;
    public static float maxPerfectMultiplier = 3f;

    public static float minPerfectTapRange = 0.2f;
    public static float maxPerfectTapRange = 0.5f;

    public static float perfectTapLimit = 50f;

    #endregion

    #region Flips
    public static Vector3 headAirPos = new Vector3(-0.34f, -0.48f, 1.00f);
    public static Vector3 handAirPos = new Vector3(0.1f, 1.00f, 1.00f);

    #endregion

    #region Planets
    /// <summary>
    /// Each launch distance sits below its paired animation limit: plane 3000 and 7000, satellite
    /// 32000 and 150000, rocket 200000 and 400000.
    /// </summary>
    public static float rocketLaunchDistance = 200000f;
    public static float rocketAnimationLimit = 400000f;
    public static float satelliteLaunchDistance = 32000f;
    public static float satelliteAnimationLimit = 150000f;
    public static float planeLaunchDistance = 3000f;
    public static float planeAnimationLimit = 7000f;
    #endregion

    #region Effects

    public static float waveImpactDuration = 1.0f;
    /// <summary>
    /// Color32 channels are bytes from 0 to 255, and an alpha of 255 makes these wave colors fully
    /// opaque.
    /// </summary>
    public static Color32 perfectWaveColor = new Color32(119, 222, 255, 255);
    public static Color32 goodWaveColor = new Color32(164, 255, 111, 255);
    public static Color32 earlyWaveColor = new Color32(247, 255, 109, 255);
    public static Color32 fallingWaveColor = new Color32(196, 51, 51, 255);
    public static Color32 fireWaveColor = new Color32(255, 174, 0, 255);

    #endregion

    /// <summary>
    /// Unlocked turns the character half a turn about the vertical axis; locked is the identity
    /// rotation.
    /// </summary>
    public static Quaternion CharacterUnlockedRotation = Quaternion.Euler(0.0f, -180.0f, 0.0f);
    public static Quaternion CharacterLockedRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);

    /// <summary>
    /// Both sky colors have alpha 0, so they are fully transparent unless the alpha is replaced
    /// where they are used.
    /// </summary>
    public static Color32 skyInitialColor = new Color32(135, 199, 225, 0);
    public static Color32 skyChangeColor = new Color32(56, 83, 94, 0);

    public static float highscoreDistance = 50f;
    public static Color32 bestFlashColor = new Color32(255, 255, 0, 255);

    //EARNINGS
    public static int offlineEarningRewardMulitplier = 2;
    /// <summary>
    /// The multipliers 2, 4 and 6 match the 2x, 4x and 6x labels in TextConstants, so changing a
    /// multiplier means editing the matching label as well.
    /// </summary>
    public static int inGameEarningRewardMulitplier = 4;
    public static int inGameEarningSpecialRewardMulitplier = 6;
    public static int SpecialRewardProbability = 20;


    #region Colors

    /// <summary>
    /// Dividing each byte value by 255 maps it into Unity's 0 to 1 Color range; the three-argument
    /// constructor leaves alpha at 1.
    /// </summary>
    public static Color GreenColor = new Color(1.0f / 255.0f, 143.0f / 255.0f, 83.0f / 255.0f);
    public static Color RedColor = new Color(251.0f / 255.0f, 89.0f / 255.0f, 94.0f / 255.0f);
    public static Color PurpleColor = new Color(218.0f / 255.0f, 98.0f / 255.0f, 225.0f / 255.0f);

    #endregion

    /// <summary>
    /// The three percentages add up to 100: 60 + 20 + 20.
    /// </summary>
    public static int throwAnimationPercentage = 60; //60% of throw animations
    public static int tornAnimationPercentage = 20;
    public static int fallDownAnimationPercentage = 20;

    //NEW BUDDIES UNLOCK TIME
    public static int girlUnlockTimeInMinutes = 1440; // 24*60 = 1440
    public static int iphoneXTopMargin = 80;

    public static int iphoneXBottomMargin = 18;
    public static int iphoneXMinLinePositionMargin = 7;
}
