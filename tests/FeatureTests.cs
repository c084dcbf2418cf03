/*
 * Exercises each feature through the running scene. GameHost loads the scene, Press calls a
 * handler method and then runs one frame, and Wait or WaitUntil advance game time in 1/30 s
 * frames. Pause, resume and quit go through EngineHost. Anything that must outlast a launch is
 * checked with GameHost.Restart, which resets the engine and event wiring but keeps the data
 * folder: settings, character choice, launch count, the rate-us answer and cloud data. Outside
 * services keep lists of what they received, and the tests assert on those lists: Facebook calls,
 * analytics events, scheduled notifications, the last opened URL, and whether the store approves a
 * purchase.
 */
using System;
using System.IO;
using DG.Tweening;
using LocalNotifications;
using UnityEngine;
using Xunit;

/// <summary>
/// Offline earnings, settings, character selection, purchases, rate us, pause, cloud save,
/// notifications, analytics, the tosser prototype and the confirmation dialog, each played through
/// the scene's own handlers and events.
/// </summary>
public class FeatureTests
{
	/// <summary>
	/// activeInHierarchy is true only when the object and all of its parents are active. Where a
	/// test needs only an object's own flag, it reads activeSelf directly.
	/// </summary>
	static bool Active(GameObject obj) => obj.activeInHierarchy;

	[Fact]
	public void OfflineEarningsPopupAfterTimeAway()
	{
		using (var game = new GameHost().ToMenu())
		{
			// Level 2 of the offline upgrade earns 20 a minute instead of 10.
			game.Press<MainMenuEventHandler>(h => h.UpgradeItemSelected(2));
			game.Press<MainMenuEventHandler>(h => h.UpgradeClicked());
			// The stored pause time is backdated between the pause and the resume, so the resume
			// handler reads a time 3.1 minutes in the past.
			EngineHost.SendApplicationPause(true);
			DatabaseManager.SetTime("ApplicationPauseTime", DateTime.Now.AddMinutes(-3.1));
			EngineHost.SendApplicationPause(false);
			game.Wait(0.5f);
			Assert.True(Active(GameHost.Reward.gameObject));
			Assert.Equal("OFFLINE EARNINGS", GameHost.Reward.rewardHeaderText.text);
			// The 3.1 minutes count as 3 whole minutes: 3 × 20 = 60.
			Assert.Equal("60", GameHost.Reward.rewardValueText.text);
			// The offer to double shows a rich-text color tag with six or eight hex digits.
			Assert.Matches("<color=#([0-9A-F]{6}|[0-9A-F]{8})>", GameHost.Reward.doubleText.text);

			// Whole days away count too: 20 a minute for a day and 3 minutes.
			game.Press<RewardEventHandler>(h => h.Claim());
			// Three seconds let the claimed coins finish flying and the reward view close before
			// the next pause.
			game.Wait(3f);
			EngineHost.SendApplicationPause(true);
			DatabaseManager.SetTime("ApplicationPauseTime", DateTime.Now.AddDays(-1).AddMinutes(-3.1));
			EngineHost.SendApplicationPause(false);
			game.Wait(0.5f);
			// A day and 3.1 minutes is 1440 + 3 = 1443 whole minutes, and 1443 × 20 = 28860.
			Assert.Equal("28860", GameHost.Reward.rewardValueText.text);
		}
	}

	[Fact]
	public void SettingsTogglesAreShownAndSaved()
	{
		using (var game = new GameHost().ToMenu())
		{
			GamePlayRefs play = GameHost.Play;
			game.Press<GamePlayEventHandler>(h => h.ShowSettings());
			Assert.True(Active(play.settingsOutline));
			Assert.True(GameHost.Shows(TextConstants.SettingsHeader));
			// On a fresh data folder, all four settings start switched on.
			Assert.False(play.soundOffObj.activeSelf || play.musicOffObj.activeSelf || play.vibrationOffObj.activeSelf || play.qualityOffObj.activeSelf);
			game.Press<GamePlayEventHandler>(h => h.UpdateSoundSettings());
			game.Press<GamePlayEventHandler>(h => h.UpdateMusicSettings());
			game.Press<GamePlayEventHandler>(h => h.UpdateVibrationSettings());
			game.Press<GamePlayEventHandler>(h => h.UpdateQualitySettings());
			// Pressing each toggle once turns every setting off. Quality also hides its on marker,
			// as the next line checks.
			Assert.True(play.soundOffObj.activeSelf && play.musicOffObj.activeSelf && play.vibrationOffObj.activeSelf && play.qualityOffObj.activeSelf);
			Assert.False(play.qualityOnObj.activeSelf);

			// The data folder survives the restart, so the toggles that now show off prove the
			// settings were saved.
			game.Restart();
			game.ToMenu();
			play = GameHost.Play;
			game.Press<GamePlayEventHandler>(h => h.ShowSettings());
			Assert.True(play.soundOffObj.activeSelf && play.musicOffObj.activeSelf && play.vibrationOffObj.activeSelf && play.qualityOffObj.activeSelf);
			// The sound controller and the vibration flag read the restored values as well, not
			// only the UI.
			Assert.False(Singleton<SoundController>.Instance.SoundState || GameData.IsVibrationOn);
		}
	}

	[Fact]
	public void CharacterSelectionCountdownUnlockAndChoice()
	{
		using (var game = new GameHost().ToMenu())
		{
			GamePlayRefs play = GameHost.Play;
			// Closed before the zoom-in ends, the camera still zooms back out to 60.
			game.Press<GamePlayEventHandler>(h => h.OpenCharacterSelection());
			// Closing only one frame after opening interrupts the zoom-in.
			game.Press<GamePlayEventHandler>(h => h.CharacterSelectionClosedClicked());
			game.Wait(0.5f);
			// By 0.5 s the field of view has returned to 60.
			Assert.Equal(60f, play.cam.fieldOfView);
			game.Press<GamePlayEventHandler>(h => h.OpenCharacterSelection());
			Assert.True(Active(play.characterSelection) && Active(play.selectedState));
			Assert.False(Active(GameHost.Menu.gameObject) || Active(play.leftButton));
			// The right arrow moves to a character that is not yet available, so the timer view
			// appears and the left arrow becomes usable.
			game.Press<GamePlayEventHandler>(h => h.CharacterSelectionRightArrowClicked());
			game.Wait(0.5f);
			Assert.True(Active(play.timerState) && Active(play.leftButton));
			// The countdown starts just under a day, so it reads 23:59 followed by seconds.
			Assert.StartsWith("23:59:", play.availableTimer.text);
			game.Press<GamePlayEventHandler>(h => h.CharacterSelectionClosedClicked());
			Assert.True(Active(GameHost.Menu.gameObject));
			Assert.False(Active(play.characterSelection));

			// A day later the character is free; the menu marks it and selection opens on it.
			GameData.StartTime = DateTime.Now.AddDays(-1);
			// One frame after StartTime is moved a day back is enough for the menu to raise its
			// notice.
			game.Wait(0.1f);
			Assert.True(play.notificationObj.activeSelf);
			game.Press<GamePlayEventHandler>(h => h.OpenCharacterSelection());
			Assert.True(Active(play.selectState));
			game.Press<GamePlayEventHandler>(h => h.CharacterSelectedClicked());
			Assert.True(Active(GameHost.Menu.gameObject));

			game.Restart();
			game.ToMenu();
			// After restart, the chosen character is reloaded as index 2, and the character scroll
			// is placed at x = -15 to match.
			Assert.Equal(2, GameData.CurrentCharacter);
			Assert.Equal(-15f, GameHost.Refs.tosserRefs.CharacterScroll.localPosition.x);
		}
	}

	[Fact]
	public void PurchasesFailUnpaidAndApplyWhenApproved()
	{
		using (var game = new GameHost().ToMenu())
		{
			game.Press<GamePlayEventHandler>(h => h.BuyNoAds());
			// ResetWorld sets ApproveForTests to false, so this first purchase fails and both
			// no-ads buttons stay visible.
			Assert.True(GameHost.Shows("SORRY! TRY AGAIN LATER"));
			Assert.True(GameHost.Play.noAdsButtonObj.activeSelf && GameHost.Menu.noAdsObj.activeSelf);

			UnityEngine.Purchasing.Store.ApproveForTests = true;
			game.Press<GamePlayEventHandler>(h => h.BuyNoAds());
			// Once the store approves, the no-ads buttons in both the settings view and the menu
			// are hidden.
			Assert.False(GameHost.Play.noAdsButtonObj.activeSelf || GameHost.Menu.noAdsObj.activeSelf);
			game.Press<GamePlayEventHandler>(h => h.PurchaseGirl());
			Assert.True(GameData.IsCharacterUnlocked);
			// Buying the character unlocks it right away and shows the same menu notice as the
			// timed unlock.
			Assert.True(GameHost.Play.notificationObj.activeSelf);
		}
	}

	/// <summary>A round with no tap, then Claim: whether the rate-us view opens after it.</summary>
	static bool RateUsOpensAfterClaim(GameHost game)
	{
		// With zero taps, only the opening jump is played before game over.
		game.PlayRound(0);
		// The rate-us view is only checked after the claim and a 3 s wait, once the reward view
		// has closed.
		game.Press<RewardEventHandler>(h => h.Claim());
		game.Wait(3f);
		return Active(GameHost.Refs.viewRefs.rateUs);
	}

	[Fact]
	public void RateUsFromTheFifthLaunchOnceALaunchUntilRated()
	{
		using (var game = new GameHost().ToMenu())
		{
			string page = ThirdPartyConstants.StorePageUrl + GameConstants.BundleIdentifier;
			// The GameHost constructor counts as launch 1, so this loop brings the count to launch
			// 4.
			for (int launch = 2; launch <= 4; launch++)
			{
				game.Restart();
				game.ToMenu();
			}
			// On launch 4 the prompt does not appear yet.
			Assert.False(RateUsOpensAfterClaim(game));

			game.Restart();
			game.ToMenu();
			// Launch 5 is the first launch that shows the prompt.
			Assert.True(RateUsOpensAfterClaim(game));
			Assert.True(GameHost.Shows(TextConstants.RateUsDesc) && GameHost.Shows(TextConstants.FiveStars));
			game.Press<RateUsEventHandler>(h => h.RateUsLater());
			game.Wait(0.3f);
			Assert.False(Active(GameHost.Refs.viewRefs.rateUs));
			// "Later" closes the view without opening the store page.
			Assert.Null(Application.LastOpenedURL);
			// Within the same launch the prompt is not shown a second time.
			Assert.False(RateUsOpensAfterClaim(game));

			game.Restart();
			game.ToMenu();
			// After "Later", the next launch asks again.
			Assert.True(RateUsOpensAfterClaim(game));
			game.Press<RateUsEventHandler>(h => h.RateUsNow());
			Assert.Equal(page, Application.LastOpenedURL);
			game.Restart();
			game.ToMenu();
			// Once "Rate now" has opened the store page, later launches never show the prompt.
			Assert.False(RateUsOpensAfterClaim(game));

			// The settings' own button opens the store page too.
			Application.LastOpenedURL = null;
			// The settings button opens the store page whether or not the player has already
			// rated.
			game.Press<GamePlayEventHandler>(h => h.RateUsClicked());
			Assert.Equal(page, Application.LastOpenedURL);
		}
	}

	[Fact]
	public void PauseViewResumesOrGoesHome()
	{
		using (var game = new GameHost().ToMenu())
		{
			GameObject view = GameHost.Refs.viewRefs.pause;
			game.Press<MainMenuEventHandler>(h => h.Play());
			// The pause view is opened directly through the event, with no model.
			EventManager.DoFireOpenViewEvent(Views.Pause, null);
			game.Wait(0.3f);
			Assert.True(GameHost.Shows(TextConstants.GamePauseHeading));
			game.Press<GamePauseEventHandler>(h => h.ResumeGame());
			game.Wait(0.3f);
			Assert.False(Active(view) || Active(GameHost.Menu.gameObject));
			// Resuming closes the view and keeps the round running without returning to the menu.
			Assert.True(Singleton<GameController>.Instance.IsGameStarted);

			EventManager.DoFireOpenViewEvent(Views.Pause, null);
			game.Wait(0.3f);
			game.Press<GamePauseEventHandler>(h => h.BackToHome());
			game.Wait(0.3f);
			// Going home ends the round and closes the pause view.
			Assert.False(Active(view) || Singleton<GameController>.Instance.IsGameStarted);
			Assert.True(Active(GameHost.Menu.gameObject));
		}
	}

	[Fact]
	public void HigherCloudHighScoreIsAdoptedAndPauseWritesCloud()
	{
		// The scene is not loaded yet, so the cloud file can be written before startup reads it.
		using (var game = new GameHost(start: false))
		{
			string cloud = Path.Combine(Application.persistentDataPath, "cloud", "UserState.txt");
			Directory.CreateDirectory(Path.GetDirectoryName(cloud));
			// The cloud file is a list of key=value pairs separated by "|".
			File.WriteAllText(cloud, "HighScore=1234|playerCash=777");
			EngineHost.LoadScene(0);
			game.ToMenu();
			Assert.Equal(1234, PlayerData.HighScore);
			Assert.Equal(777, PlayerData.Cash);
			Assert.True(GameHost.Shows("1234m"));
			// The higher cloud score is also written to local storage, not only shown.
			Assert.Equal(1234, DatabaseManager.GetDouble(GameConstants.HighScore));

			File.Delete(cloud);
			EngineHost.SendApplicationPause(true);
			// The pause writes a new cloud file that contains only the high score.
			Assert.Equal("HighScore=1234", File.ReadAllText(cloud));
		}
	}

	[Fact]
	public void PauseSchedulesDailyNotificationResumeCancels()
	{
		using (var game = new GameHost().ToMenu())
		{
			EngineHost.SendApplicationPause(true);
			// Exactly one notification is scheduled on pause.
			ScheduledNotification daily = Assert.Single(NotificationCenter.Scheduled);
			Assert.Equal(GameConstants.ProductName, daily.title);
			Assert.Contains(daily.text, TextConstants.localNotificationText);
			Assert.Equal(TimeSpan.FromDays(1), daily.repeatInterval);
			// Time passes between scheduling and this check, so the fire time is accepted within a
			// window just under 24 hours from now.
			Assert.InRange(daily.fireTime, DateTime.Now.AddHours(23.9), DateTime.Now.AddHours(24));
			EngineHost.SendApplicationPause(false);
			// Resuming cancels every scheduled notification.
			Assert.Empty(NotificationCenter.Scheduled);
		}
	}

	[Fact]
	public void GoalReportsOnceToBothAnalyticsAndResumeActivatesSdk()
	{
		using (var game = new GameHost().ToMenu())
		{
			// The Facebook SDK was already activated during startup.
			Assert.Contains("ActivateApp", Facebook.Unity.FB.Calls);
			// A first jump of 30 m passes goal 1 (25 m) and not goal 2 (50 m).
			game.Press<MainMenuEventHandler>(h => h.UpgradeItemSelected(1));
			game.Press<MainMenuEventHandler>(h => h.UpgradeClicked());
			// With no taps, the round's distance is the first jump alone, which passes only the
			// first goal.
			game.PlayRound(0);
			var level = Assert.Single(UnityEngine.Analytics.Analytics.Recorded);
			Assert.Equal("Level", level.Key);
			Assert.Equal("Achievement 1", level.Value["Level Achieved"]);
			// Facebook receives the same goal once, encoded as a single string.
			Assert.Single(Facebook.Unity.FB.Calls, "LogAppEvent Level Level Achieved=Achievement 1");

			// The call list is cleared so the resume can be checked on its own.
			Facebook.Unity.FB.Calls.Clear();
			EngineHost.SendApplicationPause(true);
			EngineHost.SendApplicationPause(false);
			// Pause and resume together add only an activation, and no extra event.
			Assert.Equal(new[] { "ActivateApp" }, Facebook.Unity.FB.Calls);
		}
	}

	[Fact]
	public void TosserTapThenSpaceTossesHigher()
	{
		// Scene 1 holds the tosser prototype on its own.
		using (var game = new GameHost(scene: 1))
		{
			TosserController tosser = GameHost.Find<TosserController>();
			game.Tap();
			game.WaitUntil(() => tosser.currentDistanceText.text == "7.50m", 2f);
			game.WaitUntil(() => tosser.allowedToTap, 2f);
			// The second toss is triggered with the space key instead of a tap.
			EngineHost.PressKey(KeyCode.Space);
			// The second toss multiplies the height by 1.5: 7.50 × 1.5 = 11.25.
			game.WaitUntil(() => tosser.currentDistanceText.text == "11.25m", 2f);
			// The scene shrinks with the height: 10 / 11.25.
			Assert.Equal(10f / 11.25f, tosser.tosserTransform.localScale.x, 3);
		}
	}

	[Fact]
	public void TosserViewScalesReturnToStartValues()
	{
		using (var game = new GameHost().ToMenu())
		{
			TosserRefs refs = GameHost.Refs.tosserRefs;
			float environment = refs.tosserTransform.localScale.x, buddy = refs.scalingContainer.localScale.x;
			// The view controller is built directly, with no scene object, and works on the
			// transforms of the running scene.
			var view = new TosserViewController();
			view.SetStartValue(environment, buddy);
			// Scaling up takes 0.5 s and scaling down takes 1 s, both linear.
			view.SetUpValues(0.5f, Ease.Linear, 0.5f, Ease.Linear);
			view.SetDownValues(1f, Ease.Linear, 1f, Ease.Linear);
			view.EnvironmentScaleUp(environment * 2f);
			view.BuddyScaleDown(buddy / 2f);
			game.Wait(0.5f);
			// After the 0.5 s up tweens, the frame steps leave the scales near double and near
			// half, not exact, hence the ranges.
			Assert.InRange(refs.tosserTransform.localScale.x, environment * 1.9f, environment * 2f);
			Assert.InRange(refs.scalingContainer.localScale.x, buddy / 2f, buddy * 0.55f);
			game.Wait(1.1f);
			// After another 1.1 s, the 1 s down tweens have returned both scales to their starting
			// values within 4 decimals.
			Assert.Equal(environment, refs.tosserTransform.localScale.x, 4);
			Assert.Equal(buddy, refs.scalingContainer.localScale.x, 4);
		}
	}

	[Fact]
	public void ConfirmationDialogShowsModelTextsAndCloses()
	{
		using (var game = new GameHost().ToMenu())
		{
			GameObject view = GameHost.Refs.viewRefs.confirmationDialog;
			// The model supplies every text the dialog shows.
			var model = new ConfirmationDialogModel { headerText = TextConstants.GameQuitHeading, descriptionText = TextConstants.GameQuitDesc, noText = TextConstants.No, yesText = TextConstants.Yes };
			EventManager.DoFireOpenViewEvent(Views.ConfirmationDialog, model);
			game.Wait(0.6f);
			Assert.True(GameHost.Shows(TextConstants.GameQuitHeading) && GameHost.Shows(TextConstants.GameQuitDesc));
			ConfirmationDialogRefs refs = view.GetComponent<ConfirmationDialogRefs>();
			// The model's No and Yes texts go to button 1 and button 2, in that order.
			Assert.Equal(new[] { "No", "Yes" }, new[] { refs.button1Text.text, refs.button2Text.text });
			// Closing the current view brings the main menu back.
			EventManager.DoFireCloseViewEvent();
			game.Wait(0.3f);
			Assert.False(Active(view));
			Assert.True(Active(GameHost.Menu.gameObject));
		}
	}
}
