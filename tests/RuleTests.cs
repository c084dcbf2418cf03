/*
 * Runs the game through a GameHost harness and checks its rules from the outside. Each test either
 * starts the host and waits for the menu, or builds one unstarted and drives controllers directly.
 * It then sets persisted state through PlayerData, GameData or DatabaseManager, raises game events
 * or taps, and asserts on the shown UI or on event callbacks. Each host sits in a using block, so
 * it is disposed when its test ends. EngineHost.Errors collects logged errors for the tests that
 * require none.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using Velvomex.Utils;
using Xunit;

/// <summary>
/// The rules, branches and error paths the game's features rest on, one group of cases per test.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// Expression-bodied, so every access fetches the singleton again and sees the controller of
	/// the host that is running at that moment.
	/// </summary>
	static GameController Game => Singleton<GameController>.Instance;

	#region UPGRADES
	[Theory]
	[InlineData(UpgradeType.Strength)]
	[InlineData(UpgradeType.FirstThrow)]
	[InlineData(UpgradeType.OfflineEarning)]
	public void Upgrade_IsBoughtOnlyWithTheCashAndBelowTheLastTier(UpgradeType type)
	{
		using (var game = new GameHost().ToMenu())
		{
			// Picks this type's buy, max check and level reader as delegates. All three are bound
			// to the controller that exists here.
			Func<bool> buy = type == UpgradeType.Strength ? Game.UpgradStrength : type == UpgradeType.FirstThrow ? Game.UpgradeFirstThrow : Game.UpgradeOfflineEarning;
			Func<bool> atMax = type == UpgradeType.Strength ? Game.IsStrengthAtMax : type == UpgradeType.FirstThrow ? Game.IsFirstThrowAtMax : Game.IsOfflineEarningAtMax;
			Func<double> level = type == UpgradeType.Strength ? Game.GetStrengthCurrentLevel : type == UpgradeType.FirstThrow ? Game.GetFirstThrowCurrentLevel : Game.GetOfflineEarningCurrentLevel;
			// Read while the upgrade is still at level 1, so this is the cost of the first
			// purchase.
			double cost = Game.GetUpgradeCost(type);

			// One unit short: the purchase is refused, and both cash and level stay as they were.
			PlayerData.Cash = cost - 1;
			Assert.False(buy());
			Assert.Equal(cost - 1, PlayerData.Cash);
			Assert.Equal(1, level());

			// Exactly the cost is enough. Cash drops to 0, the level goes from 1 to 2, and the
			// next tier costs more.
			PlayerData.Cash = cost;
			Assert.True(buy());
			Assert.Equal(0, PlayerData.Cash);
			Assert.Equal(2, level());
			Assert.True(Game.GetUpgradeCost(type) > cost);

			// The loop stops after ten buys. A type that never reaches its last tier then fails at
			// the atMax assert instead of looping forever.
			PlayerData.Cash = 1e15;
			for (int tier = 0; tier < 10 && !atMax(); tier++)
				Assert.True(buy());
			// Recorded after the last tier, so the refused buy below can be shown to leave cash
			// untouched.
			double cash = PlayerData.Cash;
			Assert.True(atMax());
			Assert.Equal(0, Game.GetUpgradeCost(type));
			Assert.False(buy());
			Assert.Equal(cash, PlayerData.Cash);
		}
	}
	#endregion

	#region TAP WINDOW
	/// <summary>
	/// Drops the trailing 'm' from the distance label and parses with the invariant culture, so a
	/// '.' decimal point parses under any locale.
	/// </summary>
	static double ShownDistance() => double.Parse(GameHost.Play.currentDistanceText.text.TrimEnd('m'), CultureInfo.InvariantCulture);

	/// <summary>
	/// Taps once the falling buddy is at the given fraction of the tap window (1: as it opens),
	/// then returns the hit image shown when he is thrown.
	/// </summary>
	static Sprite TapAt(GameHost game, double fraction)
	{
		// The distance shown as taps become allowed marks the top of the window. With a top of 100
		// and a fraction of 0.15, the tap comes once 15 or less is shown.
		game.WaitUntil(() => GameHost.GamePlay.IsAllowToTap);
		double windowTop = ShownDistance();
		game.WaitUntil(() => ShownDistance() <= windowTop * fraction);
		game.Tap();
		// Waits until the buddy is moving up, after he is thrown, before reading the hit image.
		game.WaitUntil(() => GameHost.GamePlay.direction == Direction.Up);
		return GameHost.Play.perfectHitImage.sprite;
	}

	[Fact]
	public void Tap_HitTypeByPlaceInTheWindow_PerfectStreakGrowsAndANonPerfectHitResetsIt()
	{
		using (var game = new GameHost().ToMenu())
		{
			UIIconsData icons = UIIconsData.Instance;
			GamePlayRefs play = GameHost.Play;
			game.Press<MainMenuEventHandler>(h => h.Play());

			// A single perfect hit shows no combo image. The second one turns it on with the
			// sprite at index 2.
			Assert.Same(icons.perfectHitImg, TapAt(game, 0.15));
			Assert.False(play.perfectComboHitImg.gameObject.activeSelf);
			Assert.Same(icons.perfectHitImg, TapAt(game, 0.15));
			Assert.True(play.perfectComboHitImg.gameObject.activeSelf);
			Assert.Same(icons.perfectHitComboImg[2], play.perfectComboHitImg.sprite);

			// 0.45 of the window gives a medium hit, and tapping as the window opens gives a low
			// one. Both end the perfect streak.
			Assert.Contains(TapAt(game, 0.45), icons.mediumHitImgs);
			Assert.Contains(TapAt(game, 1), icons.lowHitImgs);

			// The streak starts again: a single perfect, then two, then on fire at the third.
			Assert.Same(icons.perfectHitImg, TapAt(game, 0.15));
			Assert.False(play.perfectComboHitImg.gameObject.activeSelf);
			Assert.False(play.fireHitObj.activeSelf);
			TapAt(game, 0.15);
			Assert.Same(icons.perfectHitComboImg[2], play.perfectComboHitImg.sprite);
			TapAt(game, 0.15);
			Assert.True(play.fireHitObj.activeSelf);
			// No errors may be logged during the whole run.
			Assert.Empty(EngineHost.Errors);
		}
	}
	#endregion

	#region GOALS AND BADGES
	static BadgeModel Badge(int id, double distance) => new BadgeModel { badgeId = id, distance = distance };

	[Fact]
	public void Badges_EachFiresOncePerRoundInOrder_ANewRoundStartsFromTheFirst()
	{
		// Unstarted host: the controllers below are created and called directly.
		using (new GameHost(start: false))
		{
			var badges = new BadgesController();
			badges.AddBadgesData(Badge(1, 25));
			badges.AddBadgesData(Badge(2, 50));
			badges.AddBadgesData(Badge(3, 100));
			var fired = new List<int>();
			// Records badge ids in the order the event fires them.
			EventManager.OnBadgeDistanceReached += b => fired.Add(b.badgeId);

			badges.StartGame();
			// 24 is below the first badge's 25. 25 reaches it, so the threshold counts as reached
			// at equality. 30 does not fire it again. 120 then fires badges 2 and 3 in one call,
			// in order.
			badges.CheckBadgeArea(24);
			Assert.Empty(fired);
			badges.CheckBadgeArea(25);
			badges.CheckBadgeArea(30);
			Assert.Equal(new[] { 1 }, fired);
			badges.CheckBadgeArea(120);
			Assert.Equal(new[] { 1, 2, 3 }, fired);

			// A new round re-arms every badge, so 60 fires 1 and 2 again but not 3.
			badges.StartGame();
			badges.CheckBadgeArea(60);
			Assert.Equal(new[] { 1, 2, 3, 1, 2 }, fired);
		}
	}

	[Fact]
	public void Goals_ACompletedGoalMovesCurrentGoalOn_PastTheLastTheLastStays()
	{
		using (new GameHost(start: false))
		{
			Singleton<ThirdPartyController>.Instance.Initialize();
			var goals = new GoalsController();
			// Goals 1, 2 and 3 at distances 25, 50 and 75.
			for (int id = 1; id <= 3; id++)
				goals.AddGoalsData(new GoalsModel { goalId = id, distance = 25 * id });
			var next = new List<int>();
			EventManager.OnGoalCompleted += g => next.Add(g.goalId);
			GameData.CurrentGoal = 1;

			Assert.Equal(1, goals.GetCurrentGoal().goalId);
			goals.CheckGoal(24);
			Assert.Equal(1, GameData.CurrentGoal);
			// The first 30 completes goal 1 and moves CurrentGoal to 2. The second 30 is checked
			// against goal 2 at 50, so nothing more completes. The event carries goal 2.
			goals.CheckGoal(30);
			goals.CheckGoal(30);
			Assert.Equal(2, GameData.CurrentGoal);
			Assert.Equal(new[] { 2 }, next);

			// 7 is past the last of the three goals, and GetCurrentGoal falls back to goal 3.
			GameData.CurrentGoal = 7;
			Assert.Equal(3, goals.GetCurrentGoal().goalId);
		}
	}
	#endregion

	#region OFFLINE EARNINGS
	[Fact]
	public void OfflineEarnings_CountEveryMinuteAwayDaysIncluded_UnderAMinuteShowsNoPopup()
	{
		using (var game = new GameHost().ToMenu())
		{
			// Left 50 seconds ago, under a minute. Resuming shows no reward popup.
			DatabaseManager.SetTime("ApplicationPauseTime", DateTime.Now.AddSeconds(-50));
			EngineHost.SendApplicationPause(false);
			game.Wait(1);
			Assert.False(GameHost.Reward.gameObject.activeInHierarchy);

			// 1 day, 2 hours and 30 seconds is 1440 + 120 = 1560 whole minutes, with the 30
			// seconds dropped. The reward is 1560 times the per-minute earning.
			DatabaseManager.SetTime("ApplicationPauseTime", DateTime.Now.AddDays(-1).AddHours(-2).AddSeconds(-30));
			EngineHost.SendApplicationPause(false);
			game.Wait(1);
			Assert.True(GameHost.Reward.gameObject.activeInHierarchy);
			double perMinute = Game.GetCurrentOfflineEarningModel().offlineEarning;
			Assert.Equal(Utility.ConvertToCurrencyNotation(1560 * perMinute), GameHost.Reward.rewardValueText.text);
		}
	}
	#endregion

	#region CHARACTER UNLOCK
	[Fact]
	public void CharacterUnlock_StaysLockedWhileAnyTimeRemains_UnlocksAtZero()
	{
		using (var game = new GameHost().ToMenu())
		{
			// waitStart lies exactly the unlock time in the past. Starting 30 seconds later leaves
			// 30 seconds to go, so the character stays locked. Starting at waitStart leaves zero,
			// so it unlocks.
			DateTime waitStart = DateTime.Now.AddMinutes(-GameConstants.girlUnlockTimeInMinutes);
			GameData.StartTime = waitStart.AddSeconds(30);
			game.Wait(0.1f);
			Assert.False(GameData.IsCharacterUnlocked);
			GameData.StartTime = waitStart;
			game.Wait(0.1f);
			Assert.True(GameData.IsCharacterUnlocked);
		}
	}
	#endregion

	#region META DATA
	static void WriteDownload(string text)
	{
		// Stores the text as Base64 of its UTF-8 bytes at the download path, the form these tests
		// hand to MetaLoader.
		File.WriteAllText(MetaLoader.GetPathForDownloadMeta(), Convert.ToBase64String(Encoding.UTF8.GetBytes(text)));
	}

	[Fact]
	public void MetaLoader_NoOrUndecodableDownloadUsesTheBundledData_AnIncompleteOneIsDeleted()
	{
		using (new GameHost().ToMenu())
		{
			string path = MetaLoader.GetPathForDownloadMeta();
			Assert.True(MetaLoader.LoadData(true));

			// Text that is not Base64 still lets loading succeed.
			File.WriteAllText(path, "not the download format");
			Assert.True(MetaLoader.LoadData(true));

			// A download that decodes but holds only a strength section is rejected, and its file
			// is removed.
			WriteDownload("[STRENGTH UPGRADES]\nUPGRADE COST,STRENGTH\n0,0.2\n[END]\n");
			Assert.False(MetaLoader.LoadData(false));
			Assert.False(File.Exists(path));
		}
	}

	[Fact]
	public void MetaLoader_AValidDownloadIsUsedAtStart()
	{
		using (var game = new GameHost(start: false))
		{
			// Carriage returns are stripped so that the replace below can match rows split on '\n'
			// alone.
			string bundled = ((TextAsset)Resources.Load("Files/metaData")).text.Replace("\r", "");
			string changed = bundled.Replace("\n1000000000,0.25\n", "\n3000000,0.25\n");
			// Proves that the row costing 1000000000 exists and was changed to 3000000.
			Assert.NotEqual(bundled, changed);
			// As the server sends it: one quoted line with escaped line breaks.
			WriteDownload("\"" + changed.Replace("\n", "\\r\\n") + "\"");
			// Reloading scene 0 makes startup read the download. Its 3000000 appears on the menu
			// as "3M".
			EngineHost.LoadScene(0);
			game.ToMenu();
			Assert.True(GameHost.Shows("3M"));
			Assert.Empty(EngineHost.Errors);
		}
	}
	#endregion

	#region SAVED DATA
	[Fact]
	public void DatabaseManager_ValuesRoundTripThroughTheFileEncrypted_MissingKeysGiveTheDefault()
	{
		using (new GameHost(start: false))
		{
			DateTime time = DateTime.Now;
			// One key for each stored type. Save and then EngineHost.Reset make the reads below
			// come from the file, not from memory.
			DatabaseManager.SetInt("rule int", -42);
			DatabaseManager.SetFloat("rule float", 2.5f);
			DatabaseManager.SetDouble("rule double", 5200000000.75);
			DatabaseManager.SetString("rule string", "Hello, world");
			DatabaseManager.SetBool("rule on", true);
			DatabaseManager.SetBool("rule off", false);
			DatabaseManager.SetTime("rule time", time);
			DatabaseManager.Save();
			EngineHost.Reset();

			Assert.Equal(-42, DatabaseManager.GetInt("rule int"));
			Assert.Equal(2.5f, DatabaseManager.GetFloat("rule float"));
			Assert.Equal(5200000000.75, DatabaseManager.GetDouble("rule double"));
			Assert.Equal("Hello, world", DatabaseManager.GetString("rule string"));
			Assert.True(DatabaseManager.GetBool("rule on"));
			// The default of true is overridden by the stored false.
			Assert.False(DatabaseManager.GetBool("rule off", true));
			Assert.Equal(time, DatabaseManager.GetTime("rule time", DateTime.MinValue));

			// Joins the text of every file in the persistent data path. Neither the keys nor these
			// values may appear there in plain form.
			string saved = string.Concat(Directory.GetFiles(Application.persistentDataPath).Select(File.ReadAllText));
			foreach (string plain in new[] { "rule ", "Hello, world", "5200000000.75", "2.5" })
				Assert.DoesNotContain(plain, saved);

			// For a key that was never set, each getter returns the default passed in.
			Assert.Equal(7, DatabaseManager.GetInt("missing", 7));
			Assert.Equal(1.5f, DatabaseManager.GetFloat("missing", 1.5f));
			Assert.Equal(3.5, DatabaseManager.GetDouble("missing", 3.5));
			Assert.Equal("none", DatabaseManager.GetString("missing", "none"));
			Assert.True(DatabaseManager.GetBool("missing", true));
			Assert.Equal(time, DatabaseManager.GetTime("missing", time));
		}
	}

	[Fact]
	public void CloudSaveText_DictionaryRoundTrips()
	{
		// An '=' inside a value and an empty value check that separators and empty strings survive
		// the round trip.
		var state = new Dictionary<string, string> { { "HighScore", "120.5" }, { "note", "a=b" }, { "empty", "" } };
		Assert.Equal(state, Utility.StringToDictionary(Utility.DictionaryToString(state)));
		Assert.Empty(Utility.StringToDictionary(Utility.DictionaryToString(new Dictionary<string, string>())));
	}
	#endregion

	#region CURRENCY
	/// <summary>
	/// Below a million the value is cut to a whole number (999999.99 gives 999999). Above it, two
	/// decimals are cut, not rounded (1239999 gives 1.23M), and trailing zeros are dropped (1.5M,
	/// 1B).
	/// </summary>
	[Theory]
	[InlineData(999999.99, "999999")]
	[InlineData(1500000, "1.5M")]
	[InlineData(1239999, "1.23M")]
	[InlineData(1000000000, "1B")]
	[InlineData(2345678901, "2.34B")]
	public void CurrencyNotation_WholeBelowAMillionThenTwoDecimalsCutWithSuffix(double value, string shown)
	{
		Assert.Equal(shown, Utility.ConvertToCurrencyNotation(value));
	}
	#endregion

	#region VIEWS
	[Fact]
	public void Views_CloseClosesOnlyTheTop_ShowMainMenuClosesAll()
	{
		using (var game = new GameHost().ToMenu())
		{
			GameObject menu = GameHost.Menu.gameObject, reward = GameHost.Reward.gameObject, pause = GameHost.Refs.viewRefs.pause;
			var model = new RewardModel { rewardAmount = 100, rewardHeading = "H", rewardDesc = "D", multiplyRewardText = "x2" };

			// The reward view opens on top of the menu. Closing removes only the reward and leaves
			// the menu active.
			EventManager.DoFireOpenViewEvent(Views.Reward, model);
			game.Wait(1);
			Assert.True(reward.activeInHierarchy && menu.activeInHierarchy);
			EventManager.DoFireCloseViewEvent();
			game.Wait(1);
			Assert.False(reward.activeInHierarchy);
			Assert.True(menu.activeInHierarchy);

			// With pause and reward both open, ShowMainMenu closes both and leaves only the menu.
			EventManager.DoFireOpenViewEvent(Views.Pause, null);
			EventManager.DoFireOpenViewEvent(Views.Reward, model);
			game.Wait(1);
			Game.ShowMainMenu();
			game.Wait(1);
			Assert.False(reward.activeInHierarchy || pause.activeInHierarchy);
			Assert.True(menu.activeInHierarchy);
			Assert.Empty(EngineHost.Errors);
		}
	}
	#endregion

	#region STORE
	[Fact]
	public void Store_UnpaidPurchaseFailsWithAReason_NothingUnlocked()
	{
		using (var game = new GameHost().ToMenu())
		{
			var failed = new List<string>();
			bool paid = false;
			// Each failure is recorded as its product id plus the reason.
			ThirdPartyEventManager.OnPurchaseFail += (id, reason) => failed.Add(id + " " + reason);
			ThirdPartyEventManager.OnPurchaseSuccessfull += id => paid = true;

			foreach (string id in ThirdPartyConstants.NonConsumableIApps)
				Singleton<ThirdPartyController>.Instance.iAppController.PurchaseItem(id);
			game.Wait(0.2f);

			// Exactly one failure per non-consumable, in list order, each with PaymentDeclined.
			Assert.Equal(ThirdPartyConstants.NonConsumableIApps.Select(id => id + " " + PurchaseFailureReason.PaymentDeclined), failed);
			Assert.False(paid);
			// After the failures nothing is unlocked, the no-ads button stays visible, and the
			// failure warning is shown in upper case.
			Assert.False(GameData.IsNoAdsPurchased);
			Assert.False(GameData.IsCharacterUnlocked);
			Assert.True(GameHost.Play.noAdsButtonObj.activeSelf);
			Assert.True(GameHost.Shows(TextConstants.iAppFailedWarning.ToUpper()));
		}
	}
	#endregion
}
