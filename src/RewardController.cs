/*
 * Drives the reward dialog from a RewardModel. Open subscribes to the rewarded-video and
 * double-reward events, shows the view and writes the model fields into it. Close unsubscribes,
 * credits the reward through the reward animation event, and hides the view. It then hands control
 * back to the game session and the tutorial check. DoubleReward multiplies the shared model's
 * amount in place, so a doubling that happens before Close raises what AddReward pays.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RewardController : BaseController
{
    private RewardViewController rewardViewController;
    private RewardModel rewardModel;

    public RewardController()
    {
        rewardViewController = new RewardViewController();
    }

    public void Open(GameObject obj, object viewModel = null)
    {
        // Close removes these subscriptions, so Open and Close must be paired to keep one handler
        // per event.
        InitializeEvents();
        // A view model of another type makes this cast throw. The steps below all read the model,
        // so it must be set first.
        rewardModel = (RewardModel)viewModel;
        rewardViewController.Open(obj);
        SetRewardMulitplier();
        SetRewardValue();
        SetRewardHeader();
        SetRewardDesc();
        // Passes false, so the double-reward container is hidden and the single claim container is
        // shown.
        CheckForDoubleReward();
        SetRewardButtonColor();
        PlayButtonAnimation();
    }

    public void Close()
    {
        UnInitializeEvents();
        // Runs before the view closes and reads rewardModel.rewardAmount, so a doubling applied
        // while the dialog was open is paid here.
        AddReward();
        rewardViewController.Close();
        Singleton<GameController>.Instance.ManageCurrentSession();
		EventManager.DoFireCheckTutorialEvent ();
    }

    private void InitializeEvents()
    {
        ThirdPartyEventManager.OnRewardBaseVideoClosed += OnRewardBaseVideoClosed;
        EventManager.OnDoubleReward += DoubleReward;
    }

    private void UnInitializeEvents()
    {
        ThirdPartyEventManager.OnRewardBaseVideoClosed -= OnRewardBaseVideoClosed;
        EventManager.OnDoubleReward -= DoubleReward;
    }

    void SetRewardButtonColor()
    {
        rewardViewController.SetRewardButtonColor(rewardModel.buttonColor);
    }

    void SetRewardMulitplier()
    {
        rewardViewController.SetRewardButtonText(rewardModel.multiplyRewardText);
    }

    void SetRewardValue()
    {
        string value = Velvomex.Utils.Utility.ConvertToCurrencyNotation(rewardModel.rewardAmount);
        rewardViewController.SetRewardValueText(value);
    }

    void SetRewardHeader()
    {
        rewardViewController.SetRewardHeaderText(rewardModel.rewardHeading);
    }

    void SetRewardDesc()
    {
        rewardViewController.SetRewardDescText(rewardModel.rewardDesc);
    }

    void AddReward()
    {
        EventManager.DoFireRewardAnimationEvent(rewardModel.rewardAmount, CurrencyType.Coin);
    }

    void PlayButtonAnimation()
    {
        rewardViewController.PlayButtonAnimation(rewardModel.isSpecialReward);
    }

    /// <summary>
    /// A finished video sets GamePlayController's GiveReward flag to true. Otherwise the dialog
    /// falls back to the single claim layout.
    /// </summary>
    void OnRewardBaseVideoClosed(bool giveReward)
    {
        if (giveReward)
        {
            Singleton<GamePlayController>.Instance.GiveReward = giveReward;
        }
        else
        {
            ShowClaimButton(false);
        }
    }

    void DoubleReward()
    {
        // For example, an amount of 150 with a multiplier of 2 becomes 300, and the label is
        // refreshed. The int multiplier is widened to double.
        rewardModel.rewardAmount *= rewardModel.doubleRewardMultiplierValue;
        SetRewardValue();
    }

    void CheckForDoubleReward()
    {
        bool isVideoAvailable = false;
        ShowClaimButton(isVideoAvailable);
    }

    void ShowClaimButton(bool isVideoAvailable)
    {
        rewardViewController.SetDoubleRewardContainer(isVideoAvailable);
        rewardViewController.SetSingleRewardContainer(!isVideoAvailable);
    }
}
