/*
 * Shows and hides the reward dialog. It reads the dialog's references from the object passed to
 * the first Open and keeps them. Open re-enables both close buttons, plays the open sound and
 * punch, and activates the dialog. Close disables the buttons during its punch and deactivates the
 * object only when that punch completes. The setters write model values to labels and uppercase
 * all of them except the double-reward button text.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RewardViewController
{
    private RewardRefs refs;

    public void Open(GameObject obj)
    {
        // refs is cached from the first object, so later calls ignore obj, and SetTexts runs only
        // once.
        if (refs == null)
        {
            refs = obj.GetComponent<RewardRefs>();
            SetTexts();
        }

        refs.closeButton.interactable = true;
        refs.closeButtonWithAd.interactable = true;

        Singleton<SoundController>.Instance.PlaySfx(Sfx.MenuOpen, 0.4f);
        AnimationHandler.PlayPunchAnimation(refs.dialogContainer, 0.15f, 0.075f, PopInComplete);
        // PopInComplete is empty, so activation happens here as the punch starts rather than when
        // it ends.
        SetState(true);
	
    }

    public void Close()
    {
        refs.closeButton.interactable = false;
        refs.closeButtonWithAd.interactable = false;

        Singleton<SoundController>.Instance.PlaySfx(Sfx.MenuClose, 0.4f);
        // The object stays active until PopOutComplete runs at the end of this punch.
        AnimationHandler.PlayPunchAnimation(refs.dialogContainer, 0.15f, 0.075f, PopOutComplete);
    }

    void SetState(bool state)
    {
        refs.gameObject.SetActive(state);
    }

    void SetTexts()
    {
        refs.singleClaimText.text = TextConstants.Claim.ToUpper();
        refs.claimText.text = TextConstants.Claim.ToUpper();
    }

    public void SetRewardButtonText(string reward)
    {
        refs.doubleText.text = reward;
    }

    public void SetRewardValueText(string reward)
    {
        refs.rewardValueText.text = reward.ToUpper();
    }

    public void SetRewardDescText(string desc)
    {
        refs.descText.text = desc.ToUpper();
    }

    public void SetRewardHeaderText(string header)
    {
        refs.rewardHeaderText.text = header.ToUpper();
    }

    void PopOutComplete()
    {
        SetState(false);
    }

    void PopInComplete()
    {

    }

    public void SetDoubleRewardContainer(bool state)
    {
        refs.doubleRewardContainer.SetActive(state);
    }

    public void SetSingleRewardContainer(bool state)
    {
        refs.signleClaimContainer.SetActive(state);
    }

    public void SetRewardButtonColor(Color buttonColor)
    {
        refs.doubleRewardButtonImage.color = buttonColor;
    }

    public void PlayButtonAnimation(bool isSpecialReward)
    {
        // Special rewards shake the double-reward object with 0.15 passed; other rewards scale it
        // with 0.3.
        if (isSpecialReward)
        {
            AnimationHandler.PlayShakeAnim(refs.doubleRewardObj, 0.15f);
        }
        else
        {
            AnimationHandler.PlayScaleAnim(refs.doubleRewardObj, 0.3f);
        }
    }
}
