/*
 * Button callbacks for the main menu; most play a click sound and raise an EventManager event that
 * MainMenuController handles.
 */
using UnityEngine;

public class MainMenuEventHandler : MonoBehaviour {

	public void Play () {
		Singleton<GameController>.Instance.StartGame();
	}
	public void UpgradeItemSelected (int type) {
		Singleton<SoundController>.Instance.PlaySfx(Sfx.ButtonClick, 0.4f);
		// The button's int argument is cast to UpgradeType, so it must follow the enum's order.
		EventManager.DoFireUpgradeSelectedEvent((UpgradeType)type);
	}
	public void UpgradeClicked () {
		EventManager.DoFireUpgradeClickedEvent();
	}
	public void ShowSettings () {
		EventManager.DoFireOpenViewEvent(Views.Settings, null);
	}
	public void BuyNoAds() {
		Singleton<SoundController>.Instance.PlaySfx(Sfx.ButtonClick, 0.4f);
		// Entry 0 is the no-ads id matched in OnPurchaseSuccessfull.
		Singleton<ThirdPartyController>.Instance.iAppController.PurchaseItem(ThirdPartyConstants.NonConsumableIApps[0]);
	}
	public void SetCustomVariables () {
		Singleton<SoundController>.Instance.PlaySfx(Sfx.ButtonClick, 0.4f);
		EventManager.DoFireCustimVariablesSaved();
	}
}
