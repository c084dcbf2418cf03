/*
 * Plays the game loop through the scene: loading into the menu, buying upgrades, playing rounds by
 * tapping inside the tap window, claiming rewards, and restarting to check what was saved. Rounds
 * go through GameHost.PlayRound or step-by-step waits on the GamePlayController state: the game
 * state, the fall direction, whether a tap is allowed, and the next distance. Each persistence
 * test changes something, calls Restart, waits for the menu, and reads the same values back from
 * the reloaded scene.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Velvomex.Utils;
using Xunit;

/// <summary>
/// One test each for loading, the upgrade panel, a round, rewards, the
/// tuning fields, tutorials, autoplay and saved progress, all through the example's scene.
/// </summary>
public class RoundTests
{
	/// <summary>
	/// The property is re-read on every call, so after a restart it returns the new scene's menu.
	/// </summary>
	static MainMenuRefs M => GameHost.Menu;

	[Fact]
	public void LoadingShowsHintAndBarThenMenuWithSavedCash()
	{
		// The scene is not loaded yet, so the saved cash can be written before startup reads it.
		using (var game = new GameHost(start: false))
		{
			DatabaseManager.SetDouble(GameConstants.playerCash, 7e9);
			EngineHost.LoadScene(0);
			LoadingRefs loading = GameHost.Refs.loadingRefs;
			var shown = new List<int>();
			// The condition records each loading percentage seen, once per frame, until the
			// loading view closes.
			game.WaitUntil(() =>
			{
				if (loading.gameObject.activeInHierarchy && loading.progressText.text != "")
					shown.Add(int.Parse(loading.progressText.text.TrimEnd('%')));
				return !loading.gameObject.activeInHierarchy;
			});
			Assert.Contains(loading.hintText.text, TextConstants.hintTexts);
			// Loading must start below 5% and end at or above 100%. The next assertion requires
			// the values never to go down.
			Assert.True(shown.First() < 5 && shown.Last() >= 100);
			Assert.Equal(shown.OrderBy(v => v), shown);
			game.ToMenu();
			// Bundled meta data: the first strength tier costs 1B and goal 1 is at 25 m.
			Assert.Equal("1B", M.costText.text);
			Assert.Equal("25m", GameHost.Play.distanceToReach.text);
			// The seeded 7e9 in cash is shown in short form as 7B.
			Assert.Equal("7B", GameHost.Play.cash.text);
			Assert.Empty(EngineHost.Errors);
		}
	}

	[Fact]
	public void UpgradePanelShowsEachUpgrade()
	{
		using (var game = new GameHost().ToMenu())
		{
			var expected = new[]
			{
				new[] { "Bounciness", "1B", "Increase to 100%" },
				new[] { "First Jump", "1.5B", "Increase to 20M" },
				new[] { "Away Earnings", "2B", "Increase to $10/Min" },
			};
			for (int i = 0; i < 3; i++)
			{
				// The loop index selects each of the three upgrades in panel order.
				game.Press<MainMenuEventHandler>(h => h.UpgradeItemSelected(i));
				Assert.Equal(expected[i], new[] { M.titleText.text, M.costText.text, M.levelText.text });
			}
			// 5.2B covers the strength upgrade, the first one in order, so only its notice shows.
			Assert.True(M.strengthNotification.activeSelf);
			Assert.False(M.firstThrowNotification.activeSelf);
		}
	}

	[Fact]
	public void BuyUpgradeUntilNoCashThenMax()
	{
		using (var game = new GameHost().ToMenu())
		{
			game.Press<MainMenuEventHandler>(h => h.UpgradeItemSelected(0));
			game.Press<MainMenuEventHandler>(h => h.UpgradeClicked());
			game.Press<MainMenuEventHandler>(h => h.UpgradeClicked());
			// Two purchases leave 1.7B, which is below the 6B cost of the next tier.
			Assert.Equal("1.7B", GameHost.Play.cash.text);
			Assert.Equal("Increase to 150%", M.levelText.text);
			Assert.Equal("6B", M.costText.text);
			game.Press<MainMenuEventHandler>(h => h.UpgradeClicked());
			Assert.True(GameHost.Shows(TextConstants.NotEnoughCash.ToUpper()));
			// The failed third press shows the notice and leaves cash unchanged.
			Assert.Equal(1.7e9, PlayerData.Cash);

			// The restart confirms the bought level was saved.
			game.Restart();
			game.ToMenu();
			Assert.Equal("Increase to 150%", M.levelText.text);
			PlayerData.Cash = 1e12;
			for (int i = 0; i < 3; i++)
				game.Press<MainMenuEventHandler>(h => h.UpgradeClicked());
			// Three more tiers reach the top: the max label replaces the upgrade button.
			Assert.True(M.maxText.gameObject.activeInHierarchy);
			Assert.False(M.upgradeButtonObj.activeInHierarchy);
		}
	}

	[Fact]
	public void RoundTapThrowsHigherThenRewardForApex()
	{
		using (var game = new GameHost().ToMenu())
		{
			var gp = GameHost.GamePlay;
			game.Press<MainMenuEventHandler>(h => h.Play());
			Assert.False(M.gameObject.activeInHierarchy);
			game.WaitUntil(() => gp.GetGameState() == GameState.Start);
			// The distance is read before any tap; the value after the tap must be larger.
			double first = gp.GetNextDistance();
			game.WaitUntil(() => gp.direction == Direction.Down);
			game.WaitUntil(() => gp.IsAllowToTap);
			game.Tap();
			game.WaitUntil(() => gp.direction == Direction.Up);
			double apex = gp.GetNextDistance();
			Assert.True(apex > first);
			game.WaitUntil(() => M.gameObject.activeInHierarchy, 120f);
			game.Wait(0.5f);
			// The distance stays at the apex after game over, so the reward can be computed from
			// it.
			Assert.Equal(apex, gp.GetNextDistance());
			Assert.True(GameHost.Reward.gameObject.activeInHierarchy);
			// The reward is the apex distance × ScoringOffset, in currency notation.
			Assert.Equal(Utility.ConvertToCurrencyNotation(apex * GameConstants.ScoringOffset), GameHost.Reward.rewardValueText.text);
		}
	}

	[Fact]
	public void RoundAdvancesGoalBestLineBadgeAndVibrates()
	{
		using (var game = new GameHost().ToMenu())
		{
			// The first jump upgrade throws past goal 1 and badge 1 (25 m).
			game.Press<MainMenuEventHandler>(h => h.UpgradeItemSelected(1));
			game.Press<MainMenuEventHandler>(h => h.UpgradeClicked());
			game.PlayRound(2);
			GamePlayRefs play = GameHost.Play;
			// The first jump upgrade plus two taps reaches goal 2, so the level label reads Level
			// 2.
			Assert.Equal("Level 2", play.levelText.text);
			Assert.Equal(PlayerData.HighScore.ToString("F0") + "m", play.bestLineText.text);
			Assert.Equal("25M", play.badgeText.text);
			// Vibration.Count is reset to zero for every host, so any vibration counted here
			// happened during this round.
			Assert.True(Vibration.Count > 0);

			// Shooting stars show in every round thrown past their distance, not just the first.
			PlayerData.UpdateFirstThrow(5e6f);
			// A first throw of 5e6 carries every round past the star's distance.
			Transform star = GameHost.Refs.planetsRefs.shootingStar;
			for (int round = 0; round < 2; round++)
			{
				game.Press<RewardEventHandler>(h => h.Claim());
				game.Wait(3f);
				game.Press<MainMenuEventHandler>(h => h.Play());
				game.WaitUntil(() => GameHost.GamePlay.IsAllowToTap);
				game.Tap();
				// The loop passes only if the star appears in both rounds.
				game.WaitUntil(() => star.gameObject.activeSelf);
				game.WaitUntil(() => M.gameObject.activeInHierarchy && !Singleton<GameController>.Instance.IsGameStarted, 120f);
			}
		}
	}

	[Fact]
	public void ClaimCreditsRewardThroughCoinsAndSavesIt()
	{
		using (var game = new GameHost().ToMenu())
		{
			game.PlayRound(1);
			double before = PlayerData.Cash;
			// The reward uses the same formula as the reward view: distance × ScoringOffset.
			double reward = GameHost.GamePlay.GetNextDistance() * GameConstants.ScoringOffset;
			game.Press<RewardEventHandler>(h => h.Claim());
			// The coins still fly: the reward is not all credited yet.
			Assert.True(PlayerData.Cash < before + reward);
			// After 3 s all coins have landed and the full reward has been credited.
			game.Wait(3f);
			Assert.Equal(before + reward, PlayerData.Cash);
			Assert.False(GameHost.Reward.gameObject.activeInHierarchy);
			game.Restart();
			game.ToMenu();
			// The credited cash is still there after a restart.
			Assert.Equal(before + reward, PlayerData.Cash);
		}
	}

	[Fact]
	public void TuningFieldsGoToGameplayAndComeBack()
	{
		using (var game = new GameHost().ToMenu())
		{
			var fields = new[] { M.minTapRange, M.maxTapRange, M.tapRangeLimit, M.minPerfectRange, M.maxPerfectRange, M.perfectRangeLimit };
			for (int i = 0; i < 6; i++)
				fields[i].text = (11 * (i + 1)).ToString();
			game.Press<MainMenuEventHandler>(h => h.SetCustomVariables());
			// The values are checked only after a restart, which proves they were saved as well as
			// applied.
			game.Restart();
			game.ToMenu();
			var gp = GameHost.GamePlay;
			Assert.Equal(new float[] { 11, 22, 33, 44, 55, 66 },
				new[] { gp.MinTapRangeCV, gp.MaxTapRangeCV, gp.TapRangeLimitCV, gp.MinPerfectRangeCV, gp.MaxPerfectRangeCV, gp.PerfectRangeLimitCV });
			// The field text is refilled from the saved value after the restart.
			Assert.Equal("66", GameHost.Menu.perfectRangeLimit.text);
		}
	}

	[Fact]
	public void TapTutorialThenUpgradeTutorial()
	{
		using (var game = new GameHost().ToMenu())
		{
			var gp = GameHost.GamePlay;
			game.Press<MainMenuEventHandler>(h => h.Play());
			game.WaitUntil(() => gp.IsAllowToTap);
			// The first fall through the tap window is slowed, with the prompt shown.
			game.Wait(1f);
			// A full second after the window opens, the buddy is still falling inside it, which
			// shows the first fall is slowed.
			Assert.True(gp.IsAllowToTap && gp.direction == Direction.Down);
			Assert.True(GameHost.Play.TutorialHand.activeInHierarchy && GameHost.Play.TapText.activeInHierarchy);
			for (int i = 0; i < 5; i++)
			{
				game.WaitUntil(() => gp.IsAllowToTap);
				Assert.True(GameHost.Play.TutorialHand.activeInHierarchy);
				game.Tap();
				// The tap tutorial is marked as watched only on the fifth tap, when i is 4.
				Assert.Equal(i == 4, GameData.IsTutorialWatched);
				game.WaitUntil(() => gp.direction == Direction.Up);
			}
			game.WaitUntil(() => GameHost.Reward.gameObject.activeInHierarchy, 120f);
			Assert.False(M.TutorialHand.activeInHierarchy);
			game.Press<RewardEventHandler>(h => h.Claim());
			// The upgrade tutorial begins only after the claim, not while the reward view is open.
			Assert.True(M.TutorialBG.activeInHierarchy && M.TutorialHand.activeInHierarchy);
			game.Press<MainMenuEventHandler>(h => h.UpgradeClicked());
			Assert.False(M.TutorialHand.activeInHierarchy);
			Assert.True(GameData.IsUpgradeTutorialCompleted);
		}
	}

	[Fact]
	public void AutoplayKeepsThrowing()
	{
		using (var game = new GameHost().ToMenu())
		{
			// Press accepts any component type, so it can call SetAutoPlay directly on the refs.
			game.Press<GamePlayRefs>(r => r.SetAutoPlay());
			Assert.False(GameHost.Play.autoPlayOffObj.activeSelf);
			game.Press<MainMenuEventHandler>(h => h.Play());
			// Four jumps pass without any tap, and the game must still be running.
			game.WaitUntil(() => GameHost.GamePlay.GetJumpCount() >= 4, 120f);
			Assert.True(Singleton<GameController>.Instance.IsGameStarted);
		}
	}

	[Fact]
	public void ProgressSurvivesRestartEncrypted()
	{
		using (var game = new GameHost().ToMenu())
		{
			game.Press<MainMenuEventHandler>(h => h.UpgradeItemSelected(1));
			game.Press<MainMenuEventHandler>(h => h.UpgradeClicked());
			game.PlayRound(1);
			double high = PlayerData.HighScore;
			game.Restart();
			game.ToMenu();
			Assert.Equal(high, PlayerData.HighScore);
			Assert.Equal("Level 2", GameHost.Play.levelText.text);
			Assert.Equal(high.ToString("F0") + "m", GameHost.Play.highestDistanceSliderText.text);
			// 3.7B is the starting cash minus the 1.5B First Jump cost. The round's reward was
			// never claimed, so it is not included.
			Assert.Equal("3.7B", GameHost.Play.cash.text);
			game.Press<MainMenuEventHandler>(h => h.UpgradeItemSelected(1));
			// After one purchase, the panel offers the next First Jump tier, 30M.
			Assert.Equal("Increase to 30M", M.levelText.text);
			string file = File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerprefs.txt"));
			// None of these key names may appear as plain text in the saved preferences file.
			foreach (string key in new[] { GameConstants.playerCash, GameConstants.HighScore, GameConstants.CurrentGoal, "currentGemCountIndex" })
				Assert.DoesNotContain(key, file);
		}
	}
}
