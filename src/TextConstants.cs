/*
 * Holds the game's display strings as public static fields and arrays: notification and hint
 * messages; ad, settings, pause, reward, upgrade and rate-us labels; and currency suffixes. Some
 * are format patterns with a {0} placeholder, and some carry Unity rich-text tags. Because they
 * are static rather than const, any of them can be reassigned at run time.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextConstants
{
    #region LOCAL_NOTIFICATION_TEXT
    /// <summary>
    /// These six notification messages repeat the six hint texts below, but the two are separate
    /// arrays, so editing one leaves the other unchanged.
    /// </summary>
    public static string[] localNotificationText = new string[]
    {
         "Tap As Close To The Trampoline As Possible!",
		 "Don't Forget To Upgrade Bounciness Of Your Trampoline!",
		 "Don't Forget To Upgrade Your First Jump!",
		 "Perfect Hit Gives You A Huge Boost!",
		 "Don't Lose Your Perfect Streak!",
		 "Unlock New Character!"
    };
    #endregion

    #region AD_TEXT

    public static string iAppFailedWarning = "Sorry! Try Again Later";
    public static string noVideoWarningText = "Sorry! No Video Available";

    #endregion

    #region SETTINGS

    public static string SettingsHeader = "Settings";
    public static string Sound = "Sound";
    public static string Music = "Music";
    public static string RateUs = "Rate Us";
    public static string Restore = "Restore";
    public static string Notifications = "Notifications";
    public static string Support = "Support";
    public static string Vibration = "Vibration";
    public static string On = "On";
    public static string Off = "Off";

    #endregion


    #region GAME_SCENE
    public static string GamePauseHeading = "Game Paused";
    public static string Resume = "Resume";
    public static string Home = "Home";
    public static string GameReviveHeading = "Game Revive";
    public static string Cancel = "Cancel";
    public static string WatchVideoToRevive = "Watch Video To Revive";
    #endregion

    #region HOME_SCREEN
    public static string OfflineEarningsHeading = "Offline Earnings";
    public static string OfflineEarningsDesc = "Offline Earnings";
    public static string RewardHeading = "You Earned";
    public static string RewardDesc = "You Earned";
    public static string Claim = "Collect";
    /// <summary>
    /// Unity rich-text tags shrink the WATCH AD line to size 9 and color the reward line white, and
    /// the \n splits them onto two lines. The 2x, 4x and 6x values echo the reward multipliers in
    /// GameConstants.
    /// </summary>
    public static string DoubleReward = "<size=9>  WATCH AD\n </size> <color=#FFFFFF>2x REWARD</color>";
    public static string FourTimesReward = "<size=9>  WATCH AD\n </size> <color=#FFFFFF>4x REWARD</color>";
    public static string SixTimesReward = "<size=9>  WATCH AD\n </size> <color=#FFFFFF>6x REWARD</color>";

    #endregion

    #region UPGRADE_SCREEN
    public static string GameQuitHeading = "Leaving so soon!";
    public static string GameQuitDesc = "Are you sure you want to quit?";

    public static string Yes = "Yes";
    public static string No = "No";
    public static string Upgrade = "Upgrade";
    public static string Max = "Max";
    public static string MaxLevel = "Max Level";
    /// <summary>
    /// This is a pattern for string.Format: {0} is replaced by the first argument, so passing 3
    /// gives Level 3.
    /// </summary>
    public static string Level = "Level {0}";

    public static string StrengthUpgradeTitle = "Bounciness";
    public static string FirstThrowUpgradeTitle = "First Jump";
    public static string OfflineEarningsUpgradeTitle = "Away Earnings";
    public static string Power = " Pow";
    public static string Meter = "M";
    public static string PerMinute = "/Min";

    #endregion

    #region GOAL


    #endregion

    #region BONUS

    public static string Play = "Tap To Throw";

    #endregion

    #region UPGRADE_TUTORIAL

    public static string IncreasedToPercent = "Increase to {0}%";
    public static string IncreasedToMeter = "Increase to {0}M";
    /// <summary>
    /// The $ is literal text here because the string is not interpolated; {0} still takes the
    /// format argument.
    /// </summary>
    public static string IncreasedToPerMinute = "Increase to ${0}/Min";

    #endregion

    #region IN_GAME
    public static string[] hintTexts =
    {
         "Tap As Close To The Trampoline As Possible!",
		 "Don't Forget To Upgrade Bounciness Of Your Trampoline!",
		 "Don't Forget To Upgrade Your First Jump!",
		 "Perfect Hit Gives You A Huge Boost!",
		 "Don't Lose Your Perfect Streak!",
		 "Unlock New Character!"
    };

    #endregion

    #region HELPERS

    /// <summary>
    /// There are nineteen suffixes starting with M, so any code indexing this array must stay
    /// within 0 to 18.
    /// </summary>
    public static string[] CurrencyShortNotations = { "M", "B", "T", "Qd", "Qn", "Sx", "Sp", "O", "N", "D", "U", "DU", "R", "QtD", "QnD", "SxD", "SpD", "OtD", "NvD" };
    public static string NotEnoughCash = "Need more cash";
    #endregion

    #region Rateus
    public static string RateUsHeading = "Rate Us";
    public static string RateUsDesc = "MORE STARS GIVEs ME MORE STAR POWER";
    public static string FiveStars = "Five Stars";
    public static string NoThanks = "Later";


    #endregion
}
