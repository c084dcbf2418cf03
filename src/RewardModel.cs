/*
 * Plain data passed to RewardController.Open as the view model. rewardAmount is changed in place
 * when the reward is doubled.
 */
using UnityEngine;

public class RewardModel
{
    public RewardType type;
    public double rewardAmount;
    public string rewardHeading;
    public string rewardDesc;
    public string multiplyRewardText;
    public int doubleRewardMultiplierValue;
    public Color buttonColor;
    public bool isSpecialReward;
}
