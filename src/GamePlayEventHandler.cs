/*
 * Groups public parameterless handlers that mostly play a click sound at volume 0.4 and then hand
 * the work off, either to singleton controllers (settings, purchases, rating) or by firing
 * EventManager events for other listeners. No state is kept here, so each call stands on its own.
 */
using UnityEngine;
using UnityEngine.Events;

public class GamePlayEventHandler : MonoBehaviour {
  /// <summary>
  /// Unlike most handlers here, this plays no click sound; it asks GamePlayController to open
  /// settings first, then announces the Settings view with a null argument.
  /// </summary>
  public void ShowSettings() {
    Singleton<GamePlayController>.Instance.OpenSettings();
    EventManager.DoFireOpenViewEvent(Views.Settings, null);
  }

  public void BuyNoAds() {
    Singleton<SoundController>.Instance.PlaySfx(Sfx.ButtonClick, 0.4f);
    // Index 0 of the non-consumable list is the item bought here, and PurchaseGirl uses index 1,
    // so reordering that list changes what each button buys.
    Singleton<ThirdPartyController>.Instance.iAppController.PurchaseItem(ThirdPartyConstants.NonConsumableIApps[0]);
  }

  public void RateUsClicked() {
    Singleton<SoundController>.Instance.PlaySfx(Sfx.ButtonClick, 0.4f);
    Singleton<ThirdPartyController>.Instance.supportController.RateApplication();
    GameData.RatUsClicked();
  }

  public void UpdateSoundSettings() {
    Singleton<SoundController>.Instance.PlaySfx(Sfx.ButtonClick, 0.4f);
    EventManager.DoFireChangeSoundEvent();
  }

  public void UpdateMusicSettings() {
    Singleton<SoundController>.Instance.PlaySfx(Sfx.ButtonClick, 0.4f);
    EventManager.DoFireChangeMusicEvent();
  }

  public void UpdateVibrationSettings() {
    Singleton<SoundController>.Instance.PlaySfx(Sfx.ButtonClick, 0.4f);
    EventManager.DoFireChangeVibrationEvent();
  }

  public void UpdateQualitySettings() {
    Singleton<SoundController>.Instance.PlaySfx(Sfx.ButtonClick, 0.4f);
    EventManager.DoFireChangeQualityEvent();
  }





  /* CHARACTER SELECTION ******************************************************************************************************************/
  public void CharacterSelectionLeftArrowClicked() {
    Singleton<SoundController>.Instance.PlaySfx(Sfx.ButtonClick, 0.4f);
    // The left and right arrows invoke EventManager's event fields directly rather than going
    // through a DoFire method.
    EventManager.OnCharacterSelectionLeftArrowClicked.Invoke();
  }
    
  public void CharacterSelectionRightArrowClicked() {
    Singleton<SoundController>.Instance.PlaySfx(Sfx.ButtonClick, 0.4f);
    EventManager.OnCharacterSelectionRightArrowClicked.Invoke();
  }

  public void CharacterSelectionClosedClicked() {
    Singleton<SoundController>.Instance.PlaySfx(Sfx.ButtonClick, 0.4f);
    EventManager.DoFireCharacterSelectionCloseClickedEvent();
  }

  public void CharacterSelectedClicked() {
    Singleton<SoundController>.Instance.PlaySfx(Sfx.ButtonClick, 0.4f);
    EventManager.DoFireCharacterSelectedClickedEvent();
  }

  public void OpenCharacterSelection() {
    Singleton<SoundController>.Instance.PlaySfx(Sfx.ButtonClick, 0.4f);
    EventManager.DoFireCharacterSelectionEvent();
  }

  public void PurchaseGirl() {
    // Unlike BuyNoAds, no click sound is played before this purchase.
    Singleton<ThirdPartyController>.Instance.iAppController.PurchaseItem(ThirdPartyConstants.NonConsumableIApps[1]);
  }
}
