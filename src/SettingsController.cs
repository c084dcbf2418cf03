using UnityEngine;

/// <summary>
/// The settings panel is the one GamePlayController.OpenSettings slides out of the HUD menu (the
/// handler opens it before firing the open-view event); this controller labels SettingsRefs, shows
/// each toggle's state there and flips the settings. It listens to the toggles for its whole life.
/// </summary>
public class SettingsController : BaseController
{
	private SettingsRefs refs;

	public SettingsController()
	{
		InitializeEvents();
	}

	#region _CORE_METHODS_INHERITED_...
	public void Open(GameObject obj, object viewModel = null)
	{
		if (refs == null)
		{
			refs = obj.GetComponent<SettingsRefs>();
			SetTexts();
		}
		UpdateViews();
	}

	public void Close()
	{
		Singleton<GamePlayController>.Instance.CloseSettings();
	}
	#endregion

	#region _INIT_...
	private void InitializeEvents()
	{
		EventManager.OnChangeSound += ChangeSound;
		EventManager.OnChangeMusic += ChangeMusic;
		EventManager.OnChangeVibration += ChangeVibration;
		EventManager.OnChangeQuality += ChangeQuality;
	}

	private void SetTexts()
	{
		refs.headerText.text = TextConstants.SettingsHeader;
		refs.restoreText.text = TextConstants.Restore;
		refs.rateUsText.text = TextConstants.RateUs;
		refs.soundText.text = TextConstants.Sound;
		refs.musicText.text = TextConstants.Music;
		refs.notificationsText.text = TextConstants.Notifications;
		refs.vibrationText.text = TextConstants.Vibration;
		refs.supportText.text = TextConstants.Support;
		refs.soundOnText.text = TextConstants.On;
		refs.musicOnText.text = TextConstants.On;
		refs.notificationsOnText.text = TextConstants.On;
		refs.vibrationOnText.text = TextConstants.On;
		refs.soundOffText.text = TextConstants.Off;
		refs.musicOffText.text = TextConstants.Off;
		refs.notificationsOffText.text = TextConstants.Off;
		refs.vibrationOffText.text = TextConstants.Off;
	}
	#endregion

	#region _EVENT_HANDLERS_...
	// Each setter saves the new value. The views take true for "off".
	private void ChangeSound()
	{
		SoundController sound = Singleton<SoundController>.Instance;
		sound.SoundState = !sound.SoundState;
		Singleton<GamePlayController>.Instance.UpdateSoundView(!sound.SoundState);
	}

	private void ChangeMusic()
	{
		SoundController sound = Singleton<SoundController>.Instance;
		sound.MusicState = !sound.MusicState;
		Singleton<GamePlayController>.Instance.UpdateMusicView(!sound.MusicState);
	}

	private void ChangeVibration()
	{
		GameData.IsVibrationOn = !GameData.IsVibrationOn;
		Singleton<GamePlayController>.Instance.UpdateVibrationView(!GameData.IsVibrationOn);
	}

	private void ChangeQuality()
	{
		GameData.IsQualityOn = !GameData.IsQualityOn;
		Singleton<GamePlayController>.Instance.UpdateQualityView(!GameData.IsQualityOn);
	}

	private void UpdateViews()
	{
		GamePlayController gamePlay = Singleton<GamePlayController>.Instance;
		gamePlay.UpdateSoundView(!Singleton<SoundController>.Instance.SoundState);
		gamePlay.UpdateMusicView(!Singleton<SoundController>.Instance.MusicState);
		gamePlay.UpdateVibrationView(!GameData.IsVibrationOn);
		gamePlay.UpdateQualityView(!GameData.IsQualityOn);
	}
	#endregion
}
