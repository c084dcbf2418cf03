/*
 * Drives the main menu screen through the component references found on its root object. Open
 * caches those references on its first call, does one-time layout and text setup, and shows the
 * menu; the public setters then update labels, warnings, notification badges, tutorial hints and
 * the upgrade selection. Selecting an upgrade drops every upgrade button to a resting height, then
 * raises the chosen one and tints the footer to match it. Tap and perfect range values are kept as
 * text in fields and parsed back to floats on request. Most members read refs, which only Open
 * assigns, so Open must run before them.
 */
using Velvomex.Utils;
using UnityEngine;

public class MainMenuViewController : BaseController
{
	/// <summary>
	/// Cached on the first Open and reused afterwards; null until then.
	/// </summary>
	private MainMenuRefs refs;
	private vHUDRewardAnimation rewardAnimation;
	/// <summary>
	/// World-space y of a selected (raised) upgrade button, read from upgradesTransform[0] on the
	/// first Open.
	/// </summary>
	private float upYPosition;
	/// <summary>
	/// World-space y of an unselected button, read from upgradesTransform[1] on the first Open.
	/// </summary>
	private float downYPosition;

	public MainMenuViewController()
	{
		this.rewardAnimation = new vHUDRewardAnimation();
	}

	public void Open(GameObject obj, object viewModel = null)
	{
		// Setup runs only once, so the iPhone X offset is added a single time and the captured
		// heights are those of the first open.
		if (this.refs == null)
		{
			this.refs = obj.GetComponent<MainMenuRefs>();

			if (Utility.IsiPhoneX())
			{
				this.refs.bottomContainer.localPosition += new Vector3(0f, GameConstants.iphoneXBottomMargin, 0f);
			}

			// Assumes that at first open element 1 sits at the resting height and element 0 at the
			// raised one, so both elements must exist.
			this.downYPosition = this.refs.upgradesTransform[1].position.y;
			this.upYPosition = this.refs.upgradesTransform[0].position.y;
			this.rewardAnimation.Open(this.refs);
			this.SetInitialTexts();
		}

		// Runs on every open, and SetState also hides any warning left from before.
		this.SetState(true);
		AnimationHandler.PlayScalePunchAnim(this.refs.playText.transform, 0.5f);
	}

	public void Close()
	{
		this.SetState(false);
	}

	/// <summary>
	/// Warning text and background are hidden on both open and close, so each ShowWarning starts
	/// from a hidden state.
	/// </summary>
	private void SetState(bool state)
	{
		this.refs.gameObject.SetActive(state);
		this.refs.warningText.gameObject.SetActive(false);
		this.refs.warningBGImage.gameObject.SetActive(false);
	}

	public void SetNoAdsButton(bool state)
	{
		this.refs.noAdsObj.SetActive(state);
	}

	private void SetInitialTexts()
	{
		this.refs.playText.text = TextConstants.Play.ToUpper();
		this.refs.maxText.text = TextConstants.Max;
		this.refs.upgradeText.text = TextConstants.Upgrade;
		this.refs.disabledUpgradeText.text = TextConstants.Upgrade;
	}

	public void SetUpgradeTitleText(string value)
	{
		this.refs.titleText.text = value;
	}

	public void SetUpgradeCostText(string cost)
	{
		this.refs.costText.text = cost;
		// The enabled and disabled button variants show the same cost, so switching between them
		// needs no text update.
		this.refs.disabledCostText.text = cost;
	}

	public void SetUpgradeLevelText(string level)
	{
		this.refs.levelText.text = level;
	}

	public void SetCashText(string cash)
	{
		this.refs.cash.text = cash.ToUpper();
	}

	public void ShowWarning(WarningType type)
	{
		// The text is set before the animation reveals the warning objects.
		this.refs.warningText.text = this.GetWarningText(type).ToUpper();
		AnimationHandler.PlayWarningAnimation(this.refs.warningBGImage, this.refs.warningText, 0.25f, 0.75f);
	}

	/// <summary>
	/// Any value without its own case falls back to the not-enough-cash text.
	/// </summary>
	private string GetWarningText(WarningType type)
	{
		switch (type)
		{
			case WarningType.NoVideoAvailable:
			{
				return TextConstants.noVideoWarningText;
			}
			case WarningType.InAppPurchaseFailed:
			{
				return TextConstants.iAppFailedWarning;
			}
			case WarningType.NotEnoughCash:
			{
				return TextConstants.NotEnoughCash;
			}
			default:
			{
				return TextConstants.NotEnoughCash;
			}
		}
	}

	/// <summary>
	/// index must be valid for upgradesTransform, buttonOutlines, footerColors and levelTextColors.
	/// The order matters: ResetButtons lowers every button and moves the footer to the end of its
	/// sibling list, then the chosen button is raised and moved after it, so it draws over the
	/// footer.
	/// </summary>
	public void PlaySelectionAnim(int index, string upgradeTitle, string cost, string level)
	{
		this.ResetButtons();
		this.PopSelectedUpgrade(index, this.upYPosition, true);
		this.refs.upgradesTransform[index].SetAsLastSibling();
		this.SetUpgradeCostText(cost);
		this.SetUpgradeLevelText(level);
		this.SetUpgradeTitleText(upgradeTitle);
		this.refs.footerImage.color = this.refs.footerColors[index];
		this.refs.levelText.color = this.refs.levelTextColors[index];
	}

	/// <summary>
	/// Keeps x, replaces y and forces z to 0.
	/// </summary>
	private void PopSelectedUpgrade(int index, float yValue, bool outlineState)
	{
		this.refs.upgradesTransform[index].position = new Vector3(this.refs.upgradesTransform[index].position.x,
			yValue,
			0f);
		this.refs.buttonOutlines[index].SetActive(outlineState);
	}

	private void ResetButtons()
	{
		// Loops over buttonOutlines.Length, so upgradesTransform must be at least that long.
		for (int i = 0; i < this.refs.buttonOutlines.Length; i++)
		{
			this.PopSelectedUpgrade(i, this.downYPosition, false);
		}

		this.refs.footerTransform.SetAsLastSibling();
	}

	/// <summary>
	/// The upgrade button and the max label never show together: true shows the button, false shows
	/// the max label.
	/// </summary>
	public void SetUpgradeButtonState(bool state)
	{
		this.refs.upgradeButtonObj.SetActive(state);
		this.refs.maxText.gameObject.SetActive(!state);
	}

	public void SetUpgradeButtonInteractability(bool state)
	{
		// true activates the disabled-button object.
		this.refs.disabledButton.SetActive(state);
	}

	public void SetUpgradeNotificationState(bool state, UpgradeType type)
	{
		// Types without a case here are ignored.
		switch (type)
		{
			case UpgradeType.Strength:
			{
				this.refs.strengthNotification.SetActive(state);
				break;
			}
			case UpgradeType.FirstThrow:
			{
				this.refs.firstThrowNotification.SetActive(state);
				break;
			}
			case UpgradeType.OfflineEarning:
			{
				this.refs.offlineEarningsNotification.SetActive(state);
				break;
			}
		}
	}

	public void StartUpgradeNotificationAnimation(UpgradeType type)
	{
		// The animator bool names must match parameters in each animator; types without a case do
		// nothing.
		switch (type)
		{
			case UpgradeType.Strength:
			{
				this.refs.strengthNotify.SetBool("NotifyStrength", true);
				break;
			}
			case UpgradeType.FirstThrow:
			{
				this.refs.throwNotify.SetBool("NotifyThrow", true);
				break;
			}
			case UpgradeType.OfflineEarning:
			{
				this.refs.offlineNotify.SetBool("NotifyOffline", true);
				break;
			}
		}
	}

	public void StopUpgradeNotificationAnimation(UpgradeType type)
	{
		switch (type)
		{
			case UpgradeType.Strength:
			{
				this.refs.strengthNotify.SetBool("NotifyStrength", false);
				break;
			}
			case UpgradeType.FirstThrow:
			{
				this.refs.throwNotify.SetBool("NotifyThrow", false);
				break;
			}
			case UpgradeType.OfflineEarning:
			{
				this.refs.offlineNotify.SetBool("NotifyOffline", false);
				break;
			}
		}
	}

	public void StopAllUpgradeNotificationAnimation()
	{
		// Clears all three animator flags at once, whatever their current state.
		this.refs.strengthNotify.SetBool("NotifyStrength", false);
		this.refs.throwNotify.SetBool("NotifyThrow", false);
		this.refs.offlineNotify.SetBool("NotifyOffline", false);
	}

	public void SetAllUpgradeNotificationState(bool state)
	{
		this.refs.strengthNotification.SetActive(state);
		this.refs.firstThrowNotification.SetActive(state);
		this.refs.offlineEarningsNotification.SetActive(state);
	}

	public void PlayRewardAnimation(double rewardQuantity, CurrencyType rewardType)
	{
		// The reward animation flies toward the cash transform supplied by GamePlayController.
		this.rewardAnimation.AnimateReward(rewardQuantity,
			rewardType,
			Singleton<GamePlayController>.Instance.GetCashTransform(),
			24f);
	}

	public void SetTutorialObj(bool state)
	{
		this.refs.TutorialBG.SetActive(state);
		this.refs.TutorialHand.SetActive(state);
		// Places the background third from last among its parent's children, then moves the hand
		// to the end, so the hand draws over the background.
		this.refs.TutorialBG.transform.SetSiblingIndex(this.refs.TutorialBG.transform.parent.childCount - 3);
		this.refs.TutorialHand.transform.SetAsLastSibling();
	}

	public void SetTapToJumpObj(bool state)
	{
		this.refs.tapToJumpHand.SetActive(state);
	}

	public void SetTapToJumpTextObj(bool state)
	{
		this.refs.tapToJumpText.SetActive(state);
	}

	public void PlayButtonAnimation()
	{
		AnimationHandler.PlayButtonPunchAnimation(this.refs.upgradeButtonContainer, 0.1f);
	}

	public void SetUpgradeBtnAnimation(bool state)
	{
		this.refs.upgradeBtnAnimation.SetBool("isUpgradable", state);
	}

	public float GetMinTapRange()
	{
		// float.Parse uses the current culture and throws FormatException on text that is not a
		// number, such as an empty field.
		return float.Parse(this.refs.minTapRange.text);
	}

	public float GetMaxTapRange()
	{
		return float.Parse(this.refs.maxTapRange.text);
	}

	public float GetTapRangeLimit()
	{
		return float.Parse(this.refs.tapRangeLimit.text);
	}

	public float GetMinPerfectRange()
	{
		return float.Parse(this.refs.minPerfectRange.text);
	}

	public float GetMaxPerfectRange()
	{
		return float.Parse(this.refs.maxPerfectRange.text);
	}

	public float GetPerfectRangeLimit()
	{
		return float.Parse(this.refs.perfectRangeLimit.text);
	}

	public void SetMinTapRange(float value)
	{
		// Written with the current culture, the same culture the getters parse with.
		this.refs.minTapRange.text = value.ToString();
	}

	public void SetMaxTapRange(float value)
	{
		this.refs.maxTapRange.text = value.ToString();
	}

	public void SetTapRangeLimit(float value)
	{
		this.refs.tapRangeLimit.text = value.ToString();
	}

	public void SetMinPerfectRange(float value)
	{
		this.refs.minPerfectRange.text = value.ToString();
	}

	public void SetMaxPerfectRange(float value)
	{
		this.refs.maxPerfectRange.text = value.ToString();
	}

	public void SetPerfectRangeLimit(float value)
	{
		this.refs.perfectRangeLimit.text = value.ToString();
	}
}
